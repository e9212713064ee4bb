using UnityEngine;

public class Turret_Sub_CS : MonoBehaviour
{
		private bool broke = false;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	void OnCollisionEnter(Collision collision) {
			 // After the first contact, bodies with the same tag pass through each other.
			 if(collision.collider.CompareTag(gameObject.tag))
		         Physics.IgnoreCollision(collider, collision.collider);
				 }
	
	
	public void Broke()
	{
			// Guarded so repeated calls turn physics on only once. The part falls loose from then
			// on.
			if(!broke)
			{
			broke = true;
			rigidbody.isKinematic = false;
			}
	}
}
