using UnityEngine;

public class Strips_PlayButton_CS : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// These are the same writes as the Strip_CS auto-confirm: tank 1 and Level_1_1 are fixed.
	/// </summary>
	void OnClick(){
		PlayerPrefs.SetInt("strips_played", 1);
		PlayerPrefs.SetInt("tank_selected", 1);
		PlayerPrefs.SetString("loading_scene", "Level_" + 1 + "_" + 1);
		PlayerPrefs.SetString("level_selected", "Level_" + 1 + "_" + 1);
		PlayerPrefs.Save();
		Application.LoadLevel("Load_Scene");
	}
}
