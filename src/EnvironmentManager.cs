/*
 * Switches the scene's skybox and looping ambient sound between configured environments and can
 * refresh Unity's environment lighting afterwards. Start applies the configured starting entry.
 * Both setters run the same steps and differ only in whether DynamicGI.UpdateEnvironment runs.
 */
using UnityEngine;

[System.Serializable]
public class EnvironmentArt
{

    public Material skybox;
    public AudioClip ambientClip;

}
public class EnvironmentManager : MonoBehaviour {

    public EnvironmentArt[] enviros;

    int currentEnviroIndex;
    public int startAtEnviroIndex;

    public AudioSource ambientSource;

    public bool dontUpdateGIOnAwake = true;

	void Start () {
        ambientSource.loop = true;
        SetEnviro(startAtEnviroIndex, dontUpdateGIOnAwake);
	}

    public void SetEnviro(int newIndex, bool dontUpdateGI = false)
    {
        // An index at or past the end logs a warning and leaves the current skybox, sound and
        // index unchanged.
        if(newIndex >= enviros.Length)
        {
            Debug.LogWarning("Enviro Index Out of range");
            return;
        }
        ambientSource.Stop();
        ambientSource.clip = enviros[newIndex].ambientClip;
        // An entry without an ambient clip leaves the source stopped, so that environment is
        // silent.
        if (ambientSource.clip != null)
            ambientSource.Play();

        RenderSettings.skybox = enviros[newIndex].skybox;

        currentEnviroIndex = newIndex;
        if(!dontUpdateGI)
            DynamicGI.UpdateEnvironment();
    }

    public void SetEnviroForceGI(int newIndex)
    {
        if (newIndex >= enviros.Length)
        {
            Debug.LogWarning("Enviro Index Out of range");
            return;
        }
        ambientSource.Stop();
        ambientSource.clip = enviros[newIndex].ambientClip;
        if (ambientSource.clip != null)
            ambientSource.Play();

        RenderSettings.skybox = enviros[newIndex].skybox;
        
        currentEnviroIndex = newIndex;
        DynamicGI.UpdateEnvironment();
    }
}
