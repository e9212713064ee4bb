using UnityEngine;

public class Button_Jump_CS : MonoBehaviour
{		
		
		private bool is_down = false;
		
		// Use this for initialization
		void Start ()
		{
				CheckPlatform ();
		}
		
		// Update is called once per frame
		void Update ()
		{
		
		}
		
		void CheckPlatform ()
		{

		}
		
		void OnPress (bool isDown)
		{
				// Jumps on touch down only; does nothing if Player or its Player_3D_CS is missing.
				if (isDown) {
						GameObject target_object = GameObject.Find ("Player");
						if (target_object) {
								Player_3D_CS play_CS = target_object.GetComponent<Player_3D_CS>();
								if (play_CS) {
										play_CS.Jump ();
								}
						}
				}
		}
}
