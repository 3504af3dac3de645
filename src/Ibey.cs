/*
 * Runs a barking reaction. The first OnEnterSight starts a coroutine whose barks each shove the
 * body with rockForce, play the bark clip at a slightly varied pitch, pop the speaker's scale,
 * then wait a random interval drawn from timeBetweenBarks. Update drains shutoffTimer only while
 * barking, so barking ends after timeBeforeAutoShutdown seconds. OnCheeseTrigger also ends barking
 * by clearing the flag, and makes the cheese kinematic, moves it to layer 0 and parents it at its
 * landing point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Ibey : MonoBehaviour
{
    bool sawPlayer = false;

    public Vector2 timeBetweenBarks;
    bool barking = false;
    public AudioClip barkClip;

    public Transform cheese;
    public Transform cheeseLandingPosition;
    public Transform speaker;
    public Rigidbody ibeyBody;
    public Vector3 rockForce;
    public float speakerScale;

    public AudioClip cheesedClip;

    public float timeBeforeAutoShutdown = 45.0f;
    private float shutoffTimer = 0f;

    void Start()
    {
        shutoffTimer = timeBeforeAutoShutdown;
    }

    IEnumerator BarkLoop()
    {
        // Conditions are rechecked only after each wait, so a stop takes effect up to
        // timeBetweenBarks.y seconds later.
        while(barking && shutoffTimer > 0f)
        {
            if(shutoffTimer <= 0)
            {
                barking = false;
                break;
            }
            Debug.Log("Ibey Bark");
            ibeyBody.AddForce(rockForce, ForceMode.Impulse);
            AudioClipUtil.PlayClip(barkClip, Random.Range(0.95f, 1.05f));
            // The speaker grows from speakerScale back to its current size over a quarter of the
            // shortest interval.
            iTween.ScaleFrom(speaker.gameObject, iTween.Hash("scale", Vector3.one * speakerScale, "time", timeBetweenBarks.x * 0.25f, "easetype", iTween.EaseType.easeOutBack));
            yield return new WaitForSeconds(Random.Range(timeBetweenBarks.x, timeBetweenBarks.y));
        }
    }

    void Update()
    {
        if(barking)
        {
            shutoffTimer -= 1f * Time.deltaTime;
        }
    }

    public void OnCheeseTrigger()
    {
        AudioClipUtil.PlayClip(cheesedClip, 1f);
        Debug.Log("You Cheesed Ibey. sick");
        barking = false;
        cheese.GetComponent<Rigidbody>().isKinematic = true;
        cheese.transform.position = cheeseLandingPosition.transform.position;
        cheese.transform.rotation = cheeseLandingPosition.transform.rotation;
        cheese.gameObject.layer = 0;
        cheese.transform.SetParent(cheeseLandingPosition);
    }

    public void OnEnterSight()
    {
        // sawPlayer is never cleared, so barking can start only once per instance.
        if(!sawPlayer)
        {
            Debug.Log("Ibey Saw Your ASs");
            barking = true;
            shutoffTimer = timeBeforeAutoShutdown;
            StartCoroutine(BarkLoop());
            sawPlayer = true;
        }
    }
}
