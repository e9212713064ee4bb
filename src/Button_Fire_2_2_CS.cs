/*
 * Second fire button with a reload cooldown. An active press calls Fire, which ends any jump,
 * sends Fire_2 to the object named Player and calls SetShot to show the off background and a full
 * load bar and start timer_counter. Update counts the counter down, shrinks the bar to match and,
 * at zero, restores the on background, after which Fire and ExtFire work again.
 */
using UnityEngine;

public class Button_Fire_2_2_CS : MonoBehaviour
{		
		
		private bool is_down = false;
		
		private Vector3 pos;
		
		private bool jumping = false;
		
		// Use this for initialization
		void Start ()
		{
				pos = transform.position;
				// The Label child must exist, because CheckPlatform destroys it.
				CheckPlatform ();
				
				GameObject eTouch = GameObject.Find ("EasyTouch");
				if (eTouch) {
						// pinch is assigned only if an object named EasyTouch is found.
						pinch = eTouch.GetComponent<Pinch_CS>();
				}
				
				bg_on = transform.FindChild ("Background_On");
				bg_off = transform.FindChild ("Background_Off");
				bg_load = transform.FindChild ("Background_Load");
				
				bg_load.localScale = new Vector3 (bg_load.localScale.x, 0f, 0f);
				
				bg_off.gameObject.SetActive (false);
				bg_load.gameObject.SetActive (false);
		}
		
		// Update is called once per frame
		void Update ()
		{
				
				if (timer_counter > 0f) {
						timer_counter -= Time.deltaTime;
						if (timer_counter <= 0f) {
								timer_counter = 0f;
								
								bg_load.gameObject.SetActive (false);
								bg_on.gameObject.SetActive (true);
								bg_off.gameObject.SetActive (false);
								
						} else {
								// The bar shows the share of the reload still left, for example
								// timer 5 with 1 s remaining gives 0.2 × 1 = 0.2.
								float target_scale_y = (1f / timer) * timer_counter;
								bg_load.localScale = new Vector3 (bg_load.localScale.x, target_scale_y, target_scale_y);
						}
				}
		}
		
		void CheckPlatform ()
		{
				Transform target = transform.FindChild ("Label");
				Destroy (target.gameObject);	
		}
		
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
				if (isDown && isActive) {
			
						// A jump in progress is stopped before firing.
						if (jumping == true) {
								EndJumping ();
						}
						
						if (is_down == true) {
								pinch.SetATouch ();
						} else {
								pinch.RemoveATouch ();
						}
						
			
						Fire ();
				}
		}
		private float timer = 5f;
		private bool isActive = true;
		
		public void SetIsActive (bool val)
		{
				isActive = val;
		}
		
		public void SetReloadTimer (float rec_timer)
		{
				// A changed reload time is used by the next SetShot, and a running countdown
				// scales its bar with it from the next frame.
				timer = rec_timer;
		}
		
		public void Fire ()
		{
				if (timer_counter <= 0f) {
						
						if (jumping == true) {
								EndJumping ();
						}
						
						GameObject target_object = GameObject.Find ("Player");
						target_object.SendMessage ("Fire_2", SendMessageOptions.DontRequireReceiver);
			
						SetShot ();
				}
		}
		
		/// <summary>
		/// The same cooldown and visuals as Fire, but no Fire_2 message is sent to Player.
		/// </summary>
		public void ExtFire ()
		{
				if (timer_counter <= 0f) {
						if (jumping == true) {
								EndJumping ();
						}
						SetShot ();
				}
		}
		
		private Transform bg_on;
		private Transform bg_off;
		private Transform bg_load;
		private float timer_counter = 0f;
		
		private Pinch_CS pinch;
		
		public void SetShot ()
		{
				bg_on.gameObject.SetActive (false);
				bg_off.gameObject.SetActive (true);
				bg_load.gameObject.SetActive (true);
		
				bg_load.localScale = new Vector3 (bg_load.localScale.x, 1f, 1f);
		
				// The counter starts at the full reload time, in step with the bar scale of 1
				// above.
				timer_counter = timer;
		}
}
