/*
 * An explosive prop that blows up once. It explodes when an explosion's power or a collision's
 * total force exceeds health, when a Player-tagged collider hits it, or when a PlayerShield
 * trigger touches it. Explode spawns explosionPrefab at z 0, sends it this prop's power and radius
 * by message, and destroys the prop.
 */
using UnityEngine;

public class Stuff_Explosive_Obj_3D_CS : MonoBehaviour {
public Transform explosionPrefab;

private bool death = false;

/// <summary>
/// Never reduced; it acts only as a threshold. With 2, a blast of 3 explodes the prop and a blast
/// of 2 does not.
/// </summary>
public float health = 2;
public float expl_power = 10;
public float expl_radius = 2;
	
	// Use this for initialization
	void Start () {
	
	}

void Explode(){
	death = true;
	Quaternion explRot = Quaternion.identity;
	Vector3 explPos = new Vector3(transform.position.x,transform.position.y,0);
	Transform explPref = (Transform)Instantiate(explosionPrefab,explPos, explRot);
	explPref.SendMessage("SetPower", expl_power, SendMessageOptions.DontRequireReceiver);
	explPref.SendMessage("SetPhysPower", expl_power, SendMessageOptions.DontRequireReceiver);
	explPref.SendMessage("SetRadius", expl_radius, SendMessageOptions.DontRequireReceiver);
	Destroy(gameObject);
}
	
	
	public void ApplyExplosion(float power){
		if(power > health && !death){
			Explode();
		}
	}
	
	void OnCollisionEnter(Collision collision) {
		float impact = Mathf.Abs(collision.impactForceSum.x) + Mathf.Abs(collision.impactForceSum.y) + Mathf.Abs(collision.impactForceSum.z);
		if(impact > health && !death){
			Explode();
		}else if(collision.collider.tag == "Player" && !death){
			Explode();
		}
	}
	
	void OnTriggerEnter(Collider other) {
		if (other.gameObject.CompareTag ("PlayerShield") && !death) {
			Explode();
		}
	}
}
