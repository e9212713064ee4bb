/*
 * Gravity button with no cooldown: each press down ends any jump animation through Button_Jumping
 * on this object, then sends Gravity_Reverse to the object named Player.
 */
using UnityEngine;

public class Button_Gravity_CS : MonoBehaviour
{		
		
		private bool is_down = false;
		
		private bool jumping = false;
		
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
		
		/// <summary>
		/// Jumping and EndJumping need a Button_Jumping component on the same object.
		/// </summary>
		public void Jumping ()
		{
				jumping = true;
				Button_Jumping jumping_CS = transform.GetComponent<Button_Jumping>();
				jumping_CS.JumpStart ();
		}
		
		public void EndJumping ()
		{
				jumping = false;
				Button_Jumping jumping_CS = transform.GetComponent<Button_Jumping>();
				jumping_CS.JumpStop ();
		}
		
		void OnPress (bool isDown)
		{
				if (isDown) {
			
						if (jumping == true) {
								EndJumping ();
						}
			
						GameObject target_object = GameObject.Find ("Player");
						// With DontRequireReceiver, nothing happens if Player lacks a
						// Gravity_Reverse handler.
						target_object.SendMessage ("Gravity_Reverse", SendMessageOptions.DontRequireReceiver);
				}	
		}
}
