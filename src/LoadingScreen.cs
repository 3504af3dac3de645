using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
public class LoadingScreen : MonoBehaviour {

	string _sceneToLoad;

	void Start () {
		// Reads the scene name Loader stored before switching here.
		_sceneToLoad = Globals.sceneToLoad;
		StartCoroutine (Load ());
	
	}
	
	IEnumerator Load() {
		// Single mode unloads this loading screen once the level is in.
		AsyncOperation asyncLoad = SceneManager.LoadSceneAsync (_sceneToLoad, LoadSceneMode.Single); //Load the level in place of the loading screen

		while (!asyncLoad.isDone) //While the level isn't done loading, don't do anything (wait)
			yield return 0;

	
	}
}
