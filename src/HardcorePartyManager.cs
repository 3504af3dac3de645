/*
 * Runs a party light show. SetParty switches the default party objects on or off, and while the
 * party is on, Update cycles a timer that lights random flashers and then turns all of them off.
 */
using UnityEngine;

public class HardcorePartyManager : MonoBehaviour {

    public GameObject[] partyDefaults;
    public GameObject[] flashers;

    public float partySpeed = 0.4f;

    int flasherIndex;

    bool partyOn;
    float partyVibe;

    public float strobeRarity = 0.35f;
	void Start () {
        RM.hardcoreParty = this;
        SetParty(false);
	}

	void Update () {
        if (partyOn)
        {
            partyVibe += 1 * Time.deltaTime;
            // With partySpeed 0.4, each 0.4-second cycle re-rolls every flasher with a 35% chance
            // of lighting it, keeps that pattern until 0.3 seconds, then keeps all flashers dark
            // for the last 0.1 seconds.
            if(partyVibe > partySpeed)
            {
                for(int i = 0; i < flashers.Length; i ++)
                {
                    flashers[i].SetActive(Random.Range(0,1f) < strobeRarity);
                }
                partyVibe = 0;
            }
            else if(partyVibe > (partySpeed * 0.75f))
            {
                for (int i = 0; i < flashers.Length; i++)
                {
                    flashers[i].SetActive(false);
                }
            }
        }
	
	}
    public void SetParty(bool setOn)
    {
        foreach(GameObject g in partyDefaults)
        {
            g.SetActive(setOn);
        }
        flasherIndex = 0;
        partyOn = setOn;
    }
}
