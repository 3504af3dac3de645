/*
 * Plays a clip on a new temporary GameObject with an AudioSource, optionally delayed or placed at
 * a point. A coroutine on that same object destroys it once the source stops playing.
 */
using System.Collections;
using UnityEngine;

public static class AudioClipUtil
{
    /// <summary>
    /// Empty component that only hosts the cleanup coroutine, since a static class cannot start
    /// coroutines itself.
    /// </summary>
    class ClipCleanup : MonoBehaviour { }

    public static AudioSource PlayClipAtPoint(AudioClip clip, Vector3 point, float pitch = 1, bool looping = false, float volume = 1)
    {
        if(!clip)
            return null;
        AudioSource source = PlayClip(clip, pitch, looping, volume);

        source.transform.position = point;
        return source;
    }

    public static AudioSource  PlayClip(AudioClip clip, float pitch = 1, bool looping = false, float volume = 1, float delay = 0)
    {
        if (clip == null)
            return null;

        AudioSource source = new GameObject("Audio").AddComponent<AudioSource>();
        source.clip = clip;
        source.pitch = pitch;
        source.volume = volume;
        source.loop = looping;
        if(!Mathf.Approximately(delay, 0))
            source.PlayDelayed(delay);
        else
            source.Play();
        // Because the coroutine runs on the audio object itself, it ends with that object.
        source.gameObject.AddComponent<ClipCleanup>().StartCoroutine(Co_DestroyWhenStopped(source));
        return source;
    }

    static IEnumerator Co_DestroyWhenStopped(AudioSource source)
    {
        while (source.isPlaying)
        {
            yield return null;
        }
        Object.Destroy(source.gameObject);
    }

    
}
