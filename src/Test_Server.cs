using UnityEngine;

/// <summary>
/// Has no Start or Update logic, so attaching it changes nothing.
/// </summary>
public class Test_Server : MonoBehaviour {
	
	
	// Use this for initialization
	void Start () {
  }
	
	// Update is called once per frame
	void Update () {
		
	}
}
