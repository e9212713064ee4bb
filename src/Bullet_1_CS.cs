/*
 * Pushes the bullet forward once at spawn and, on its first contact, spawns an explosion at the
 * hit point, passes it the stored powers and destroys itself.
 */
using UnityEngine;

public class Bullet_1_CS : MonoBehaviour
{		
		
		public Transform explosionPrefab;
		
		
		private float expl_power = 10f;
		private float phys_power = 5f;
	
		// Use this for initialization
		void Start ()
		{
				// A one-time force along local x; after this the bullet moves under physics alone.
				GetComponent<Rigidbody>().AddRelativeForce (150f, 0f, 0f);
		}
	
		// Update is called once per frame
		void Update ()
		{
		}
		
		
		void OnCollisionEnter (Collision collision)
		{
				ContactPoint contact = collision.contacts [0];
				Quaternion rotation = Quaternion.FromToRotation (Vector3.up, contact.normal);
				// Z is forced to 0 so the explosion always lands on the z = 0 plane.
				Vector3 position = new Vector3 (contact.point.x, contact.point.y, 0);
				
				Transform exp = (Transform)Instantiate (explosionPrefab, position, rotation);
				// Both powers are sent before Explode, so the explosion has them when it goes off.
				exp.SendMessage ("SetPower", expl_power, SendMessageOptions.DontRequireReceiver);
				exp.SendMessage ("SetPhysPower", phys_power, SendMessageOptions.DontRequireReceiver);
				exp.SendMessage ("Explode", SendMessageOptions.DontRequireReceiver);
				Destroy (gameObject);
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
