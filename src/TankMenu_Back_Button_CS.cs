using UnityEngine;

public class TankMenu_Back_Button_CS : MonoBehaviour
{
		public int tank = 1;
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
			// Stores the target scene name and saves it before the loading scene opens.
			PlayerPrefs.SetString("loading_scene", "Levels_1_The_Cave");
			PlayerPrefs.Save();
			
			Application.LoadLevel("Load_Scene");
	}
}
