/*
 * Player bullet. On hitting anything not tagged "Player", it spawns explosionPrefab at the contact
 * point with z forced to 0. It passes its power, physics power and radius to that explosion by
 * SendMessage, triggers it, and destroys itself. SetPower and SetPhysPower let the firing code
 * override those values before impact.
 */
using UnityEngine;

public class Bullet_1_3D_CS : MonoBehaviour
{
		
		public float expl_power = 10.0f;
		public float phys_power = 5.0f;
		public float radius = 1.0f;
		
	public Transform explosionPrefab;

// Use this for initialization
	void Start ()
	{
		// Apply a force in the forward direction of the bullet
		rigidbody.AddRelativeForce(150, 0, 0);
	}

// Update is called once per frame
	void Update ()
	{
	}
	
	void OnCollisionEnter(Collision collision) {
			if(collision.gameObject.CompareTag("Player"))
			{
					// Ignores collisions with the player from now on, so the bullet passes through
					// its shooter.
					Physics.IgnoreCollision(collider, collision.collider);
			}
			else
			{
					ContactPoint contact = collision.contacts[0];
					// Turns the explosion so its up axis lies along the surface normal.
					Quaternion expl_rot = Quaternion.FromToRotation(Vector3.up, contact.normal);
					Vector3 expl_position = new Vector3(contact.point.x,contact.point.y,0.0f);
					Transform expl = Instantiate(explosionPrefab, expl_position, expl_rot) as Transform;
					
					expl.SendMessage("SetPlayerBullet", true, SendMessageOptions.DontRequireReceiver);
					expl.SendMessage("SetPower", expl_power, SendMessageOptions.DontRequireReceiver);
					expl.SendMessage("SetPhysPower", phys_power, SendMessageOptions.DontRequireReceiver);
					expl.SendMessage("SetRadius", radius, SendMessageOptions.DontRequireReceiver);
					// Sent last so that the values above are already delivered when it goes off;
					// DontRequireReceiver stops errors if the prefab lacks these methods.
					expl.SendMessage("Explode",SendMessageOptions.DontRequireReceiver);
					Destroy(this.gameObject);
					
			}
			 
				 }
	
	public void SetPower (float rec_power)
	{
		expl_power = rec_power;
	}
	
	public void SetPhysPower (float rec_power)
	{
		phys_power = rec_power;
	}
}
