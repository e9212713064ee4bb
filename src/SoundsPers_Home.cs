/*
 * Starts the persistent music when this scene opens; a SoundsPers_CS must already exist, or
 * Instance is null.
 */
using UnityEngine;

public class SoundsPers_Home : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
		SoundsPers_CS sp = SoundsPers_CS.Instance;
		
		sp.Play();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
