/*
 * A destructible tile. A non-explosive tile fades out and is destroyed once a Player-tagged
 * collider enters its trigger. Explosions reduce its damage points, and at zero or below it spawns
 * an explosion and destroys itself. Hard collisions play a hit sound.
 */
using UnityEngine;

public class Tiles_Destructible_CS : MonoBehaviour {
public AudioClip hit_sound;
public bool explosive;
public Transform explosionPrefab;

private bool death = false;
private bool hide = false;

public float damage = 50;
public float expl_power = 0.1f;
public float expl_radius = 0.1f;

public float alpha_time = 1f;

private Renderer rend;
	// Use this for initialization
	void Start () {
		// Takes the first Renderer on this object or its children; the fade in Update relies on
		// one existing.
		rend = gameObject.GetComponentInChildren<Renderer>();
	}
	
	// Update is called once per frame
	void Update () {
		if(hide){
			// Reading material gives this renderer its own copy, so only this tile fades. A fully
			// opaque tile takes alpha_time seconds.
			float alpha = rend.material.color.a;
			// With alpha_time 1 at 60 frames per second, alpha drops about 0.0167 each frame.
			alpha -= Time.deltaTime/alpha_time;
			Debug.Log("ALpha: " + alpha);
			if(alpha <= 0){
				alpha = 0;
				hide = false;
				// Destroy takes effect after this frame, so the colour write below still runs
				// once, with alpha 0.
				Destroy(gameObject);
			}
			
			rend.material.color = new Color( rend.material.color.r, rend.material.color.g, rend.material.color.b, alpha );
		}
	}
	
	void OnCollisionEnter(Collision collision) {
		if (hit_sound) {
			float impact = Mathf.Abs(collision.impactForceSum.x) + Mathf.Abs(collision.impactForceSum.y) + Mathf.Abs(collision.impactForceSum.z);
			if(impact > 0.5f){
				AudioSource.PlayClipAtPoint(hit_sound, transform.position);
			}
		}
		
	}

public void ApplyExplosion(float power){
Debug.Log ("Expl: " + power);
	damage -= power;
	if(damage <= 0 && !death){
		Explode();
	}
}
	
	void OnTriggerEnter(Collider other) {
		// Explosive tiles ignore the player's touch and can only be removed through explosion
		// damage.
		if (other.gameObject.CompareTag ("Player") && !explosive){
			hide = true;
		}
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
}
