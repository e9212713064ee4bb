/*
 * While jumping, plays the attached animation and holds local y at the start y plus posj_y;
 * JumpStop stops the animation and restores the start position.
 */
using UnityEngine;

public class Button_Jumping : MonoBehaviour
{
	
		private Vector3 start_pos;
		private float start_pos_y;

		private bool jump = false;

		public float posj_y;

		// Use this for initialization
		void Start ()
		{
				// Captured once in Start, so JumpStop returns the object to where it was at that
				// moment.
				start_pos = transform.localPosition;
				start_pos_y = transform.localPosition.y;
		}
	
		// Update is called once per frame
		void Update ()
		{
				if (jump) {
						transform.localPosition = new Vector3 (transform.localPosition.x, start_pos_y + posj_y, transform.localPosition.z);
				}
		}
		
		public void JumpStart(){
				animation.Play ();
				jump = true;
		}
		
		public void JumpStop(){
				animation.Stop();
				jump = false;
				transform.localPosition = start_pos;
		}
		
}
