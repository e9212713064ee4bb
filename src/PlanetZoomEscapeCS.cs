/*
 * A Play Store button that works once. The first click stores a lasting flag, opens the store
 * listing and hides the button, and later loads destroy the button in Start.
 */
using UnityEngine;

public class PlanetZoomEscapeCS : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
		int got_home = PlayerPrefs.GetInt("planet_zoom_escape_got_home");
		
		if(got_home >= 1){
			
			Destroy(gameObject);
		}
	}
	
	void OnClick(){
		
		GA.API.Design.NewEvent("Home - Escape Home Button Click", Time.time);
		
		int got_home = PlayerPrefs.GetInt("planet_zoom_escape_got_home");
		
		if(got_home < 1){
			
			PlayerPrefs.SetInt("planet_zoom_escape_got_home", 1);
			
			PlayerPrefs.Save();
			
			Application.OpenURL( "https://play.google.com/store/apps/details?id=com.nortarenmeldevo.planetzoomescape" );
			
			gameObject.SetActive(false);
		}
	}
}
