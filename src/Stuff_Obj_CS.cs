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
					// Components keep their signs here, so (1, -1, 0) sums to 0 and plays no
					// sound.
					float impact_power = (collision.impactForceSum.x +collision.impactForceSum.y+collision.impactForceSum.z );
					if(impact_power > 0.5f)
					{
							AudioSource.PlayClipAtPoint(hit_sound, transform.position);
					}
			}
    }
	
}
