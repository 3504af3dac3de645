/*
 * Sets up each game scene and offers actions for scene events and flowchart calls. Start registers
 * the first instance in RM.gameManager and runs OnGameStart, which loads the shared scene, puts
 * the player and the robot at their start markers, and either fades in or enters the cutscene
 * state. OnGameComplete fades out and passes onCompleteScene to the loading screen through
 * Globals. Update holds a debug fast-forward key.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Fungus;
using System.Collections.Generic;

public class GameManager : MonoBehaviour {

    public bool dontSpawnBot;

    /// <summary>
    /// Scriptable Scene to load when the game is over
    /// </summary>
    public string onCompleteScene;


    public bool spawnPlayerAutomatically = true;
    public bool sandboxIntroCutscene = true;

    public GameObject[] hideOnError;

    public UnityEvent onPullOutRobot;

    public GameObject[] introObjects;
    public GameObject[] nonIntroObjects;

    public UnityEvent onSceneStart;

    public bool isEngineSandbox;

    public AudioClip defaultCollisionSound;

    bool _hasPulledOutRobot;
    bool _transitioning;

    public AudioClip spawnPlayerClip;

    void Start()
    {
        // A second manager removes only this component, not its GameObject, so the first
        // registered instance keeps running the game.
        if(RM.gameManager != null)
        {
            Destroy(this);
            return;
        }
        RM.gameManager = this;
        StartCoroutine(OnGameStart());
    }

    public IEnumerator ExecuteBlockStep(int blockIndex)
    {
        Flowchart f = FindObjectOfType<Flowchart>();
        // Block names come back in the flowchart's order, so blockIndex must fall inside that
        // list; the first Flowchart found is the one used.
        f.ExecuteBlock(f.GetBlockNames()[blockIndex]);
        yield return 0;
    }
    void OnDrawGizmosSelected()
    {
        if (Application.isPlaying)
            return;
        // Runs only in the editor while the object is selected. It keeps spawnPlayerAutomatically
        // and both object lists in line with sandboxIntroCutscene: turning the intro on disables
        // automatic spawning and hides the non-intro objects.
        spawnPlayerAutomatically = !sandboxIntroCutscene; 
        if(introObjects.Length > 0)
        {
           
            for(int i = 0; i < introObjects.Length; i ++)
            {
                introObjects[i].SetActive(sandboxIntroCutscene);
            }
        }
        if (nonIntroObjects.Length > 0)
        {

            for (int i = 0; i < nonIntroObjects.Length; i++)
            {
                nonIntroObjects[i].SetActive(!sandboxIntroCutscene);
            }
        }
    }
    public void OnPullOutRobot()
    {
        if (!_hasPulledOutRobot)
        {
            onPullOutRobot.Invoke();
            _hasPulledOutRobot = true;
        }
    }

    void Update()
    {
        if (RM.control == null) return;


        // The time scale is left as it is in the pause menu state. Otherwise, holding Z runs the
        // game at 3.5 times speed in the editor or in debug mode, and every other case resets it
        // to 1.
        if (!RM.control.CompareState(ControlManager.State.PauseMenu))
        {
            if (Application.isEditor || Globals.debugMode)
            {
                if (Input.GetKey(KeyCode.Z))
                {
                    Time.timeScale = 3.5f;
                }
                else
                    Time.timeScale = 1.0f;
            }
            else
                Time.timeScale = 1.0f;
        }
        
    }
    public void ShowTutorial(bool state)
    {
        RM.gameMissionUI.SetTutorial(state);
    }
    public void ShowBars(bool state)
    {
        RM.gameMissionUI.SetBars(state);
    }
    public IEnumerator OnGameStart()
    {
        if (!isEngineSandbox)
        {
            SceneManager.LoadScene("EngineClean", LoadSceneMode.Additive);
            // An additive load finishes on the following frame, so waiting one frame lets that
            // scene's objects exist before the setup below searches for them.
            yield return 0;
        }
        onSceneStart.Invoke();

        //Bot spawning at first
        if (!sandboxIntroCutscene)
        {
            RM.robot.startFrozenInPlace = false;
            RM.robot.GetComponent<Rigidbody>().isKinematic = false;
           
        }

        //Player start
        Transform player = GameObject.FindGameObjectWithTag("Player").transform;
        GameObject playerStartObj = GameObject.FindGameObjectWithTag("PlayerStart");
        Transform playerStart = playerStartObj ? playerStartObj.transform : null;
        // Without a PlayerStart object, the player stays where it was placed in the scene.
        if (!playerStart)
            Debug.LogWarning("Couldn't find a Player Start!!");
        else
        {
            player.position = playerStart.position;
            player.rotation = playerStart.rotation;
        }

        //Cutscene adding
        if (spawnPlayerAutomatically)
        {
            // Fades in from black over five seconds. Otherwise the game stays in the cutscene
            // state, and SpawnPlayer is the method that switches to player control with a
            // two-second fade.
            CameraFade.StartAlphaFade(Color.black, true, 5.0f);
        }
        else
            RM.control.SetState(ControlManager.State.Cutscene);

        //Verify Bot Start
        GameObject bot = GameObject.Find("Robot");

        if (dontSpawnBot && bot != null)
            bot.SetActive(false);

        // With dontSpawnBot set, the marker lookup is skipped, so the warning below is logged and
        // the disabled robot is not moved.
        Transform botStart = dontSpawnBot ? null : GameObject.FindGameObjectWithTag("BotStart") ? GameObject.FindGameObjectWithTag("BotStart").transform : null;
        if (botStart == null)
            Debug.LogWarning("Couldn't find a Bot Start!!");
        else
        {
            bot.transform.position = botStart.position;
            bot.transform.rotation = botStart.rotation;
        }

       

        //remove template
        Destroy(GameObject.FindGameObjectWithTag("Template"));

        Debug.Log("Game Started");
      
        yield return null;
    }
    public void SpawnPlayer()
    {
        if(spawnPlayerClip != null)
            AudioClipUtil.PlayClip(spawnPlayerClip,1);
        RM.control.SetState(ControlManager.State.PlayerControl);
        CameraFade.StartAlphaFade(Color.gray, true, 2.0f);
    }

    public void TeleportPlayer(Transform teleportLocation)
    {
        Transform player = GameObject.FindGameObjectWithTag("Player").transform;

        player.position = teleportLocation.position;
    }

    public void OnGameComplete()
    {
        // The flag stops repeated calls from starting several fades; OnFadeOutComplete clears it.
        if (!_transitioning)
        {
            _transitioning = true;
            CameraFade.StartAlphaFade(Color.black, false, 2.0f, 0, OnFadeOutComplete);
        }
    }
    void OnFadeOutComplete()
    {
        Debug.Log("FadeOutComplete");
        _transitioning = false;
        // The target scene is stored in a static field before the loading screen loads, and static
        // fields keep their values across the scene change.
        Globals.sceneToLoad = onCompleteScene;
        SceneManager.LoadScene("LoadingScreen");
    }

    public void PlayChapterTitle(string text)
    {
        RM.gameMissionUI.PlayChapterTitle(text, 4.0f);
    }
    public void ForceConsoleError(string line)
    {
        RM.consoleController.ForceNewLine(line, true);
        // Prints the line through the console controller and hides every object in hideOnError;
        // the NoObjectSwap variant below only prints.
        for(int i = 0; i < hideOnError.Length; i ++)
        {
            hideOnError[i].SetActive(false);
        }
    }
    public void ForceConsoleErrorNoObjectSwap(string line)
    {
        RM.consoleController.ForceNewLine(line, true);
    }
    public void ForceEquipWeapon()
    {
        RM.weaponManager.SetEquip(true);
    }
    public void ForceStopRobotMusic()
    {
        FindObjectOfType<MusicPlayer>().Stop();
    }
    public void OpenURL(string url)
    {
        Application.OpenURL(url);
    }

    public void ForcePlaySound(AudioClip clip)
    {
        AudioClipUtil.PlayClip(clip, 1,false, 1,0);
    }

    public void SetCutsceneColorCorrection(Texture2D tex)
    {
        RM.cutsceneCam.GetComponent<AmplifyColorEffect>().LutTexture = tex;
    }
}
