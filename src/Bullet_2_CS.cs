/*
 * A slow projectile that, on hitting anything but the Player, drops its Rigidbody, parents itself
 * to what it hit and shows its Gravity_Ring child; then, every frame for five seconds, it sends
 * InvertGravity to nearby rigidbodies and destroys itself.
 */
using UnityEngine;

public class Bullet_2_CS : MonoBehaviour
{		
		private Transform gravityRing;
		
		private bool collided = false;
		private float radius = 1f;
		private float timer = 5f;
		// Use this for initialization
		void Start ()
		{
				GetComponent<Rigidbody>().AddRelativeForce (0.25f, 0f, 0f);
				
				gravityRing = transform.FindChild ("Gravity_Ring");
				if (gravityRing) {
						gravityRing.gameObject.SetActive (false);
				}
		
		}
	
		// Update is called once per frame
		void Update ()
		{
				if (collided == true) {
						UpdateCollided ();
						
						// The countdown runs only after a collision, so the bullet lives 5 seconds
						// once stuck.
						timer -= Time.deltaTime;
						if (timer <= 0f) {
								Destroy (gameObject);
						}
				}
				
		}
		
		void UpdateCollided ()
		{
				Vector3 center = transform.position;
				Collider[] hitColliders = Physics.OverlapSphere (center, radius);
				foreach (Collider hitCollider in hitColliders) {
						// This runs every frame, so a body inside the radius gets InvertGravity
						// repeatedly; objects tagged Player_Bullet are skipped.
						if (hitCollider && hitCollider.GetComponent<Rigidbody>() && hitCollider.tag != "Player_Bullet") {
								hitCollider.gameObject.SendMessage ("InvertGravity", SendMessageOptions.DontRequireReceiver);
						}
				}
		}
		
		void OnCollisionEnter (Collision collision)
		{
				if (collision.gameObject.CompareTag ("Player")) {
						Physics.IgnoreCollision (collider, collision.collider);
				} else {
						ContactPoint contact = collision.contacts [0];
						Quaternion rotation = Quaternion.FromToRotation (Vector3.up, contact.normal);
						Vector3 position = new Vector3 (contact.point.x, contact.point.y, 0);
						
						collided = true;
			
						// Removing the Rigidbody and reparenting makes the bullet ride along with
						// the object it hit.
						Destroy (transform.GetComponent<Rigidbody>());
						
						gameObject.transform.parent = collision.gameObject.transform;
			
						if (gravityRing) {
								gravityRing.gameObject.SetActive (true);
						}
				}
		}
}
