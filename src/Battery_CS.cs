/*
 * Shows exactly one of two assigned objects, the full or the empty battery, switching both
 * together; Start begins on full.
 */
using UnityEngine;

public class Battery_CS : MonoBehaviour {
	
	public Transform battery_Full;
	public Transform battery_Empty;

	// Use this for initialization
	void Start () {
		SetFull();
	}
	
	public void SetFull(){
		battery_Full.gameObject.SetActive(true);
		battery_Empty.gameObject.SetActive(false);
	}

	public void SetEmpty(){
		battery_Full.gameObject.SetActive(false);
		battery_Empty.gameObject.SetActive(true);
	}
}
