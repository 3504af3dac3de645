/*
 * Plays musicClip through source, with the pitch set every frame from tapeSpring so starting and
 * stopping sound like a tape spinning up or winding down. If the source is already playing, Play
 * just restarts the spin-up from zero pitch. Otherwise it runs StartPlay, which plays a start
 * sound and begins the clip. Stop only aims the spring at zero, while ForceStop halts the source
 * at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MusicPlayer : MonoBehaviour
{
    public AudioClip musicClip;
    public AudioSource source;
    public AudioLowPassFilter filter;
    public Vector2 filterRange;
    private Transform _listenerTransform;

    public AudioClip startPlayClip;
    public SpringFloat tapeSpring;

    private Coroutine startPlayCoroutine;

    // Use this for initialization
    void Start ()
    {
        _listenerTransform = FindObjectOfType<AudioListener>().transform;
        filter.enabled = false;
        source.clip = musicClip;
        tapeSpring.TargetValue = 1;
    }

    void Update()
    {
        tapeSpring.Update();
        source.pitch = tapeSpring.CurrentValue;
    }

    public void Play()
    {
        if(source.isPlaying)
        {
            tapeSpring.TargetValue = 1f;
            tapeSpring.CurrentValue = 0.0f;
        }
        else
        {
            if(startPlayCoroutine != null)
                StopCoroutine(startPlayCoroutine);
            startPlayCoroutine = StartCoroutine(StartPlay());
        }
    }

    IEnumerator StartPlay()
    {
        AudioClipUtil.PlayClipAtPoint(startPlayClip, transform.position, 1.45f, false, 0.5f);
        tapeSpring.TargetValue = 1f;
        tapeSpring.CurrentValue = 0.0f;
        source.clip = musicClip;
        source.Play();
        yield return 0;
    }

    public void Stop()
    {
        tapeSpring.TargetValue = 0f;
    }

    public void ForceStop()
    {
        source.Stop();
    }

    /// <summary>
    /// Maps the listener's distance between the source's min and max distance onto a low-pass
    /// cutoff; e.g. halfway gives the midpoint of filterRange.
    /// </summary>
    void UpdateFilter()
    {
        filter.enabled = true;
        float dist = Vector3.Distance(_listenerTransform.position, source.transform.position);
        float ratio = Mathf.InverseLerp(source.minDistance, source.maxDistance, dist);
        filter.cutoffFrequency = Mathf.Lerp(filterRange.x, filterRange.y, ratio);
    }
}
