using UnityEngine;

public class ChangeTank_Button_LevelsView_CS : MonoBehaviour
{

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
			// Opens tank selection by way of the loading scene.
			PlayerPrefs.SetString("loading_scene", "Tanks_View");
			PlayerPrefs.Save();
			
			Application.LoadLevel("Load_Scene");
	}
}
