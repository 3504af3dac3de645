/*
 * Holds an AmplifyColorVolume reference; Start and Update do nothing.
 */
using UnityEngine;

public class Voyeur : MonoBehaviour {

	public AmplifyColorVolume vol;
	
	private void Start () {
		
	}
	
	private void Update () {
	
	}

}
