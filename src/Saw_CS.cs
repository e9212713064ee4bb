/*
 * Saw that damages whatever it touches. On each collision enter and stay, it sends ApplyDamage to
 * the other object, moves the sparks to the contacts and raises the audio pitch from 1.5 to 2.5. A
 * 0.5-second countdown in Update, refilled by each contact, restores the idle state once contacts
 * stop arriving. OnCollisionExit restores it at once.
 */
using UnityEngine;

public class Saw_CS : MonoBehaviour
{
		public GameObject sparks;
		private bool on_collision = false;
		private float on_collision_counter = 0.5f;
		public float damage = 0.2f;
	// Use this for initialization
	void Start ()
	{
			sparks.SetActive(false);
			transform.audio.pitch = 1.5f;
	}
	
	// Update is called once per frame
	void Update ()
	{
			if(on_collision)
			{
					on_collision_counter -= Time.deltaTime;
					if(on_collision_counter <= 0.0f)
					{
							on_collision_counter = 0.5f;
							on_collision = false;
							sparks.SetActive(false);
							transform.audio.pitch = 1.5f;
					}
			}
	}
	
	void SetOnCollision()
	{
			on_collision_counter = 0.5f;
			on_collision = true;
			sparks.SetActive(true);
			transform.audio.pitch = 2.5f;
	}
	
	void OnCollisionEnter(Collision collision) {
			 SetOnCollision();
			foreach (ContactPoint contact in collision.contacts) {
					Debug.DrawRay(contact.point, contact.normal, Color.white);
					sparks.SetActive(true);
					transform.audio.pitch = 2.5f;
					// With several contacts, the sparks end up at the last one listed.
					sparks.transform.position = contact.point;
			}
			collision.collider.gameObject.SendMessage("ApplyDamage",damage,SendMessageOptions.DontRequireReceiver);

				 }
	
	void OnCollisionStay(Collision collision) {
			 SetOnCollision();
			foreach (ContactPoint contact in collision.contacts) {
					Debug.DrawRay(contact.point, contact.normal, Color.white);
					sparks.SetActive(true);
					transform.audio.pitch = 2.5f;
					sparks.transform.position = contact.point;
			}
			// Stay fires every physics step while touching, so damage adds up per step: 0.2 over
			// 50 steps is 10.
			collision.collider.gameObject.SendMessage("ApplyDamage",damage,SendMessageOptions.DontRequireReceiver);

				 }
	
	void OnCollisionExit(Collision collisionInfo) {
			on_collision = false;
			on_collision_counter = 0.5f;
			sparks.SetActive(false);
			transform.audio.pitch = 1.5f;
				 }
	
}
