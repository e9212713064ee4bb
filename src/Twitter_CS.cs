/*
 * On tap, it logs a GameAnalytics design event and opens the studio's Twitter page.
 */
using UnityEngine;

public class Twitter_CS : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnClick () {
		
		GA.API.Design.NewEvent("Home - Twitter Button Click", Time.time);
		
		Application.OpenURL( "https://twitter.com/wellalin_games" );
	}
}
