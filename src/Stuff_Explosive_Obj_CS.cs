/*
 * Explosive prop that blows up when a collision's impact force, or the power passed to
 * ApplyExplosion, exceeds health. The death flag keeps it from exploding twice.
 */
using UnityEngine;

public class Stuff_Explosive_Obj_CS : MonoBehaviour
{
	public float health = 2.0f;
	
	public Transform explosionPrefab;
	
	public float expl_power = 70.0f;
	public float expl_radius = 2.5f;
	
	private bool death = false;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	void Explode()
	{
			// Set first, so an ApplyExplosion arriving before Destroy takes effect is ignored.
			death = true;
			Quaternion expl_rot = Quaternion.identity;
			
			// Uses a fixed z of -2 rather than the object's own depth.
			Vector3 expl_position = new Vector3(transform.position.x, transform.position.y,-2.0f);
			Transform expl = Instantiate(explosionPrefab, expl_position, expl_rot) as Transform;
		
			// Damage power is 30% of the blast: 70 * 0.3 = 21. The physics push gets the full 70.
			expl.SendMessage("SetPower", expl_power*0.3f, SendMessageOptions.DontRequireReceiver);
			expl.SendMessage("SetPhysPower", expl_power, SendMessageOptions.DontRequireReceiver);
			expl.SendMessage("SetRadius", expl_radius, SendMessageOptions.DontRequireReceiver);
			expl.SendMessage("Explode",SendMessageOptions.DontRequireReceiver);
			
			Destroy(this.gameObject);
	}
	
	
	
	public void ApplyExplosion(float power)
	{
			if(power > health && !death)
			{
					Explode();
			}
	}
	
	void OnCollisionEnter(Collision collision) {
            // Sums the absolute force components: (-3, 1, 0) gives 4, which beats the default
            // health of 2.
            float impact_power = Mathf.Abs(collision.impactForceSum.x)+Mathf.Abs(collision.impactForceSum.y)+Mathf.Abs(collision.impactForceSum.z);
            if(impact_power > health && !death)
			{
					Explode();
			}

    }
	
	
}
