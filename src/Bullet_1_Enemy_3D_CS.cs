/*
 * Enemy bullet. It explodes on any collision, at the first contact point with z forced to 0. When
 * it enters a trigger tagged "PlayerShield", it explodes at its own position and rotation instead.
 * In both cases it hands its power and physics power to the spawned explosion and then triggers
 * it. Unlike the player bullet, it sends no radius and no player-bullet flag.
 */
using UnityEngine;

public class Bullet_1_Enemy_3D_CS : MonoBehaviour
{

	public Transform explosionPrefab;
	/// <summary>
	/// Private, so only SetPower changes it from 5; Turret_CS.Fire_1 sends 10.
	/// </summary>
	private float expl_power = 5.0f;
	private float phys_power = 5.0f;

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
			{
					ContactPoint contact = collision.contacts[0];
					Quaternion expl_rot = Quaternion.FromToRotation(Vector3.up, contact.normal);
					Vector3 expl_position = new Vector3(contact.point.x,contact.point.y,0.0f);
					Transform expl = Instantiate(explosionPrefab, expl_position, expl_rot) as Transform;
					
					expl.SendMessage("SetPower", expl_power, SendMessageOptions.DontRequireReceiver);
					expl.SendMessage("SetPhysPower", phys_power, SendMessageOptions.DontRequireReceiver);
					expl.SendMessage("Explode",SendMessageOptions.DontRequireReceiver);
					Destroy(this.gameObject);
					
			}
			 
				 }
				 
				 void OnTriggerEnter(Collider other) {
			if(other.gameObject.CompareTag("PlayerShield"))
			{
					// A trigger gives no contact points, so the bullet's own pose places the
					// explosion.
					Transform expl = Instantiate(explosionPrefab, transform.position, transform.rotation) as Transform;
					
					expl.SendMessage("SetPower", expl_power, SendMessageOptions.DontRequireReceiver);
					expl.SendMessage("SetPhysPower", phys_power, SendMessageOptions.DontRequireReceiver);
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
