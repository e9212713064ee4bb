/*
 * Reacts to every OnPress call, down or up: it stores Home under loading_scene in PlayerPrefs,
 * saves, and loads Load_Scene.
 */
using UnityEngine;

public class Button_Home_CS : MonoBehaviour
{		
		
		private bool is_down = false;
		
		// Use this for initialization
		void Start ()
		{
				CheckPlatform ();
		}
		
		void CheckPlatform ()
		{

		}
		

		
		
		void OnPress (bool isDown)
		{
				PlayerPrefs.SetString ("loading_scene", "Home");
				PlayerPrefs.Save ();
				
				Application.LoadLevel ("Load_Scene");
		}
}
