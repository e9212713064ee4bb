/*
 * Keeps one music player alive across scene loads, and Play and Stop drive its AudioSource.
 */
using UnityEngine;

public class SoundsPers_CS : MonoBehaviour {
	
	static public SoundsPers_CS Instance{
		get { return instance; }
	}
	
	static SoundsPers_CS instance = null;
	
	void Awake () {
		
		Debug.Log("SoundsPers");
		
		// A copy created by reloading a scene destroys itself, so the first instance stays the
		// only one.
		if( instance != null && instance != this ) {
			Destroy( gameObject );
			return;
		}
		instance = this;
		DontDestroyOnLoad( gameObject );
	}
	
	public void Play(){
		
		Debug.Log("Play");
		
		audio.Play();
	}
	
	public void Stop(){
		
		Debug.Log("Stop");
		
		audio.Stop();
	}
}
