/*
 * Plays an impact sound when a collision is fast enough, and emits one impact particle if one is
 * set. Volume and particle size scale with impact speed. Play sounds a clip without those checks.
 * Both paths pick a clip through GetClipToPlay and share the AudioSource from the Audio property.
 */
using UnityEngine;

public class CollisionSound : MonoBehaviour 
{
    public bool OnlyOnce;
    private bool _played;
    private AudioSource _audio;
    public AudioSource Audio
    {
        get
        {
            // Reuses an existing AudioSource; otherwise adds one with a 2–12 distance range.
            if (_audio == null)
                _audio = GetComponent<AudioSource>();
            if (_audio == null)
            {
                _audio = gameObject.AddComponent<AudioSource>();
                Audio.minDistance = 2.0f;
                Audio.maxDistance = 12.0f;
            }
            return _audio;
        }
    }

    public AudioClip Clip;
    public float MinSelfSpeed;
    public float MinCollisionSpeed;
    public AudioClip[] RandomClips;
    public bool RandomizePitch;

    void Start()
    {
        if (Clip == null && RM.gameManager != null)
            Clip = RM.gameManager.defaultCollisionSound;
    }

	void OnCollisionEnter(Collision collision) 
    {
        if (OnlyOnce && _played)
            return;

        // Set before the busy and speed checks, so with OnlyOnce even a too-slow first collision
        // uses up the one chance.
        _played = true;

        if (Audio.isPlaying)
            return;

        if(collision.relativeVelocity.magnitude >= MinCollisionSpeed)
        {
            // Requires a Rigidbody on this object.
            float selfSpeed = GetComponent<Rigidbody>().velocity.magnitude;
            if (selfSpeed >= MinSelfSpeed)
            {
                Audio.clip = GetClipToPlay();

                // Relative speed maps 2 to 0 and 10 to 1. At speed 6, lerpAmount is 0.5, giving
                // volume 0.75 and particle size 0.85.
                float lerpAmount = Mathf.InverseLerp(2.0f, 10.0f, collision.relativeVelocity.magnitude);

                if(RandomizePitch)
                    Audio.pitch = UnityEngine.Random.Range(.85f, 1.15f);

                Audio.volume = 0.25f + lerpAmount;
                Audio.Play();

                if(RM.impactParticles != null)
                {
                    RM.impactParticles.transform.position = collision.contacts[0].point;
                    RM.impactParticles.startSize = .1f + 1.5f * lerpAmount;
                    RM.impactParticles.Emit(1);
                }
            }
        }
	}

    public void Play()
    {
        Audio.clip = GetClipToPlay();

        if(RandomizePitch)
            Audio.pitch = UnityEngine.Random.Range(.85f, 1.15f);

        Audio.volume = UnityEngine.Random.Range(.5f, 1f);
        Audio.Play();
    }

    AudioClip GetClipToPlay()
    {
        // Integer Random.Range excludes the upper bound, so every array entry can be chosen.
        if (RandomClips.Length > 0)
            return RandomClips[UnityEngine.Random.Range(0, RandomClips.Length)];
        else
            return Clip;
    }
}
