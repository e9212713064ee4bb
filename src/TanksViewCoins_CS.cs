using UnityEngine;

public class TanksViewCoins_CS : MonoBehaviour {
	
	UILabel label;

	// Use this for initialization
	void Start () {
		label = transform.GetComponentInChildren<UILabel>();
		int temp_stars = PlayerPrefs.GetInt("coins");
		label.text = "" + temp_stars;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Rereads the saved balance. Callers must save the new total before calling this.
	/// </summary>
	public void UpdateCoins(){
		int temp_stars = PlayerPrefs.GetInt("coins");
		label.text = "" + temp_stars;
	}
}
