/*
 * Controls mission UI elements: a chapter title that fades in, holds and fades out, and on/off
 * switches for the tutorial panel and the bars. Start registers the instance in RM.gameMissionUI.
 * PlayChapterTitle resets the title's alpha and starts the hold timer that Update counts down.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameMissionUI : MonoBehaviour {

    public CanvasGroup mainUIGroup;
    public CanvasGroup chapterTitleGroup;
    public Text chapterTitleText;
    float chapterHoldTimer;
    public float chapterFadeSpeed = 1.0f;
    public AudioClip chapterTitleCueClip;

    public CanvasGroup tutorial;
    public GameObject bars;

    void Start()
    {
        RM.gameMissionUI = this;    
        chapterTitleGroup.alpha = 0;
    }
    void Update()
    {
        if(chapterHoldTimer >= 0)
        {
            // Alpha rises linearly while the timer runs and falls after it runs out. With
            // fadeSpeed 1 and holdTime 4, the title reaches full alpha after about one second,
            // stays until four seconds, then takes about one more second to vanish.
            chapterHoldTimer -= 1 * Time.deltaTime;

            //lerp chapter title to full alpha
            if(chapterTitleGroup.alpha < 1)
            {
                chapterTitleGroup.alpha += chapterFadeSpeed * Time.deltaTime;
            }
        }
        else if(chapterTitleGroup.alpha > 0) //Chpt timer is done, let's lerp back down
        {
            chapterTitleGroup.alpha -= chapterFadeSpeed * Time.deltaTime;
        }
    }

    public void PlayChapterTitle(string chapterText, float holdTime = 4.0f)
    {
        chapterTitleGroup.alpha = 0;
        chapterTitleGroup.blocksRaycasts = false;
        chapterHoldTimer = holdTime;
        chapterTitleText.text = chapterText;
        if (chapterTitleCueClip != null)
            AudioClipUtil.PlayClip(chapterTitleCueClip,1);
    }

    public void SetTutorial(bool tutOn)
    {
        tutorial.gameObject.SetActive(tutOn);
    }
    public void SetBars(bool barsOn)
    {
        bars.gameObject.SetActive(barsOn);
    }
}
