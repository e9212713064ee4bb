using UnityEngine;

public class TankMenu_Tank_Button_CS : MonoBehaviour
{
		
	public int tank;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	void OnClick()
	{
			// Passes on the level picked earlier and stores this button's tank number.
			// Start_Pos_CS reads that number minus one.
			string level =  PlayerPrefs.GetString("level_selected");
			
			PlayerPrefs.SetString("loading_scene", level);
			PlayerPrefs.SetInt("tank_selected", tank);
			PlayerPrefs.Save();
			Application.LoadLevel("Load_Scene");
	}
}
