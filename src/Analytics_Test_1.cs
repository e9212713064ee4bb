using UnityEngine;

public class Analytics_Test_1 : MonoBehaviour {

		float counter  = 0.0f;
		float timeStep = 3;
	// Use this for initialization
	void Start () {
      GA.API.Design.NewEvent("Tester 2", Time.time);
	}
	
	// Update is called once per frame
	void Update () {
			// Sends "Tester 2" at start and again every 3 seconds.
			counter += Time.deltaTime;
			if(counter >=timeStep)
			{
					counter = 0.0f;
					GA.API.Design.NewEvent("Tester 2", Time.time);
					Debug.Log ("Sending");
			}
	}
}
