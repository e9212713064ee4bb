using UnityEngine;

public class Stuff_Obj_CS : MonoBehaviour
{
		public AudioClip hit_sound;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	/// <summary>
	/// Accepts explosion messages without reacting.
	/// </summary>
	public void ApplyExplosion(float power)
	{
		
	}
	
	void OnCollisionEnter(Collision collision) {
			if(hit_sound)
			{
					// Adds the absolute force components, so a hit along a negative axis counts too.
					float impact_power = (Mathf.Abs(collision.impactForceSum.x) +Mathf.Abs(collision.impactForceSum.y)+Mathf.Abs(collision.impactForceSum.z) );
					if(impact_power > 0.5f)
					{
							AudioSource.PlayClipAtPoint(hit_sound, transform.position);
					}
			}
    }
	
}
