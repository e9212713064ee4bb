/*
 * A breakable prop. It plays a hit sound on hard collisions, loses damage points to explosions
 * and, once they run out, spawns an explosion and destroys itself.
 */
using UnityEngine;

public class Stuff_Obj_3D_CS : MonoBehaviour {
public AudioClip hit_sound;
public bool explosive;
public Transform explosionPrefab;

private bool death = false;

public float damage = 50;
public float expl_power = 0.1f;
public float expl_radius = 0.1f;
	
	// Use this for initialization
	void Start () {
	
	}
	
	void OnCollisionEnter(Collision collision) {
		if (hit_sound) {
			// The absolute components are added, so forces along negative axes count too. Only a
			// total above 0.5 plays the clip.
			float impact = Mathf.Abs(collision.impactForceSum.x) + Mathf.Abs(collision.impactForceSum.y) + Mathf.Abs(collision.impactForceSum.z);
			if(impact > 0.5f){
				AudioSource.PlayClipAtPoint(hit_sound, transform.position);
			}
		}
		
	}

public void ApplyExplosion(float power){
	// damage works as remaining hit points. From 50, blasts of 20 leave 30, then 10, then -10, and
	// the third blast explodes it.
	damage -= power;
	if(damage <= 0 && !death){
		Explode();
	}
}
	
	void Explode(){
		// Set first so that further ApplyExplosion calls arriving before the deferred Destroy
		// cannot spawn a second explosion.
		death = true;
		Quaternion explRot = Quaternion.identity;
		Vector3 explPos = new Vector3(transform.position.x,transform.position.y,0);
		Transform explPref = (Transform)Instantiate(explosionPrefab,explPos, explRot);
		explPref.SendMessage("SetPower", expl_power, SendMessageOptions.DontRequireReceiver);
		explPref.SendMessage("SetPhysPower", expl_power, SendMessageOptions.DontRequireReceiver);
		explPref.SendMessage("SetRadius", expl_radius, SendMessageOptions.DontRequireReceiver);
		Destroy(gameObject);
	}
}
