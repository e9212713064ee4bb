using UnityEngine;

public class Analytics_Home : MonoBehaviour {
	
	
	// Use this for initialization
	void Start () {
      // Sends a "Home" design event with the seconds since startup as its value.
      GA.API.Design.NewEvent("Home", Time.time);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
