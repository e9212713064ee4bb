/*
 * Slow bullet that sticks to the first non-player object it hits. It drops its rigidbody, becomes
 * a trigger, parents itself to the target and shows its "Gravity_Ring" child. Each frame after
 * that, it sends InvertGravity to every rigidbody within radius that is not tagged
 * "Player_Bullet". It destroys itself when its 5-second timer runs out.
 */
using UnityEngine;

public class Bullet_2_3D_CS : MonoBehaviour
{
		private bool collided = false;
		private float radius = 1.0f;
		private Transform gravityRing;
		private float timer = 5.0f;
	// Use this for initialization
	void Start ()
	{
		// Apply a force in the forward direction of the bullet
		rigidbody.AddRelativeForce(2, 0, 0);
		
		// The ring is optional; both uses check it for null first.
		gravityRing = transform.FindChild("Gravity_Ring");
		if(gravityRing)
		{
				gravityRing.gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
			if(collided)
			{
					UpdateCollided();
					timer -= Time.deltaTime;
					if(timer <= 0.0f)
					{
							Destroy(this.gameObject);
					}
			}
	}
	
	void UpdateCollided()
	{
			Vector3 pos = transform.position;
    		Collider[] colliders = Physics.OverlapSphere(pos, radius);
			foreach (Collider hit in colliders)
			{
					// Sent every frame a body stays in range, so receivers get repeated calls
					// rather than one.
					if(hit && hit.rigidbody && hit.tag != "Player_Bullet")
					{
							hit.gameObject.SendMessage("InvertGravity",SendMessageOptions.DontRequireReceiver);
					}
			}
	}
	
	void OnCollisionEnter(Collision collision)
	{
		if(collision.gameObject.CompareTag("Player"))
		{
				Physics.IgnoreCollision(collider, collision.collider);
		}
		else
		{
				ContactPoint contact = collision.contacts[0];
				collided = true;
				// Without the rigidbody, and with the collider as a trigger, physics no longer
				// pushes it, so it moves with its new parent.
				Destroy(transform.rigidbody);
				transform.collider.isTrigger = true;
				gameObject.transform.parent = collision.gameObject.transform;
				
				if(gravityRing)
				{
						gravityRing.gameObject.SetActive(true);
				}
				
		}
		 
			 
	}
}
