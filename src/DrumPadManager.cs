/*
 * Plays drum samples from keyboard input while the player is seated, makes the struck pad's object
 * pulse, and turns two hidden scenery objects. Update maps S, A, D, G and F to pads 0 to 4. Each
 * hit goes through OnHitPad, which plays the pad's clip at a random pitch and, for the first four
 * pads, rotates one of the mountains.
 */
using UnityEngine;

[System.Serializable]
public class DrumPad {

    public AudioClip clip;

    /// <summary>
    /// Pitch is drawn uniformly from 1 minus this value to 1 plus this value, so 0.2 gives a pitch
    /// between 0.8 and 1.2.
    /// </summary>
    [Range(0, 1)]
    public float pitchRange;
}
public class DrumPadManager : MonoBehaviour {

    public DrumPad[] pads;
    public GameObject[] padObjs;


    public GameObject secretMountain1;
    public GameObject secretMountain2;

    public bool sittingDown;


    public void ScalePad(GameObject g)
    {
        // The pad starts at three quarters of its size and tweens back to full scale over 0.1
        // seconds, which gives a bounce on each hit.
        g.transform.localScale = Vector3.one * 0.75f;
        iTween.ScaleTo(g, iTween.Hash("time", 0.1f, "scale", Vector3.one, "easetype", iTween.EaseType.easeInBounce));
    }

    public void SetSitDown(bool sit)
    {
        sittingDown = sit;
    }
    void Update()
    {
        // The else-if chain handles only one key per frame, and padObjs needs at least five
        // entries for these indices.
        if (sittingDown)
        {
            if (Input.GetKeyDown(KeyCode.S))
            {
                OnHitPad(0);
                ScalePad(padObjs[0]);
            }
            else if (Input.GetKeyDown(KeyCode.A))
            {
                OnHitPad(1);
                ScalePad(padObjs[1]);
            }
            else if (Input.GetKeyDown(KeyCode.D))
            {
                OnHitPad(2);
                ScalePad(padObjs[2]);
            }
            else if (Input.GetKeyDown(KeyCode.G))
            {
                OnHitPad(3);
                ScalePad(padObjs[3]);
            }
            else if (Input.GetKeyDown(KeyCode.F))
            {
                OnHitPad(4);
                ScalePad(padObjs[4]);
            }
        }
    }
    public void OnHitPad(int index)
    {
        AudioClipUtil.PlayClip(pads[index].clip, UnityEngine.Random.Range(1 - pads[index].pitchRange, 1 + pads[index].pitchRange), false, 1, 0);
        // Pads 0 and 1 turn the first mountain in opposite directions, and pads 2 and 3 do the
        // same for the second; pad 4 only plays its sound.
        if(index == 0)
        {
            SecretRotate(secretMountain1, 1);
        }
        else if (index == 1)
        {
            SecretRotate(secretMountain1, -1);
        }
        else if (index == 2)
        {
            SecretRotate(secretMountain2, 1);
        }
        else if (index == 3)
        {
            SecretRotate(secretMountain2, -1);
        }
    }
    void SecretRotate(GameObject g, float mod)
    {
        // A turn is skipped while the object still carries an iTween component, so hits that
        // arrive during a running turn are ignored rather than stacked.
        if (!g.GetComponent<iTween>())
            iTween.RotateAdd(g, iTween.Hash("y", 90 * mod, "time", 0.4f, "easetype", iTween.EaseType.easeInOutCirc));
    }
}
