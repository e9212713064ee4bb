/*
 * On tap, it logs a GameAnalytics design event and opens the studio's Facebook page.
 */
using UnityEngine;

public class Facebook_CS : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnClick () {
		GA.API.Design.NewEvent("Home - Facebook Button Click", Time.time);
		
		Application.OpenURL( "https://it-it.facebook.com/lookygames" );
	}
}
