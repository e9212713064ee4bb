/*
 * A turret that fires bullet_1 from Cannon_Start every fire_time seconds, with a muzzle effect
 * parented to Body. Explosions and direct damage lower health from 100. At zero or below, Broke
 * spawns an explosion, removes the collider, breaks the child sub-turrets and chimneys, and stops
 * the gears. The turret is destroyed 2 s after breaking.
 */
using UnityEngine;

public class Turret_3D_CS : MonoBehaviour {
private bool broken = false;

public Rigidbody bullet_1;
private Transform cannon_start;

private float health = 100;
private float timer = 0;
private float time_to_destroy = 2f;
private float fire_time = 2f;

public Transform explosion;
public Transform shot_expl;
	// Use this for initialization
	void Start () {
		// Needs a Cannon child holding Cannon_Start; both are looked up only by name.
		Transform cannon = transform.FindChild("Cannon");
		cannon_start = cannon.FindChild("Cannon_Start");
	}
	
	// Update is called once per frame
	void Update () {
		if(broken){
			time_to_destroy -= Time.deltaTime;
			if(time_to_destroy <= 0){
				Destroy(gameObject);
			}
		} else{		
			timer += Time.deltaTime;
			if(timer >= fire_time){
				Fire_1();
				// Resetting to 0 rather than subtracting drops any overshoot, so the shots drift
				// slightly later than every 2 s.
				timer = 0;
			}
		}
	}
	
	
	public void ApplyExplosion(float power){
		// Explosions hit 15 times harder than direct damage: power 7 deals 105, enough to break a
		// full-health turret in one blast.
		power *= 15;
		if(health > 0){
			health -= power;
			if(health <= 0){
				Broke();				
				// Clamping to 0 makes the health > 0 guard reject every later hit, so Broke runs
				// only once.
				health = 0;
			}
		}
	}
	
	public void ApplyDamage(float damage){
		if(health > 0){
			health -= damage;
			if(health <= 0){
				Broke();
				health = 0;
			}
		}
	}
	
	public void Fire_1(){
		Rigidbody b = (Rigidbody)Instantiate(bullet_1,cannon_start.position,cannon_start.rotation);
		// Unity objects test false when null, so the power message is sent only to a bullet that
		// exists.
		if(b){
			b.SendMessage("SetPower", 10f, SendMessageOptions.DontRequireReceiver);
		}
		ShotExpl();
	}
	
	void ShotExpl(){
		Transform obj = (Transform)Instantiate(shot_expl,cannon_start.position,cannon_start.rotation);
		obj.parent = transform.FindChild("Body");
	}
	
	void Broke(){
		broken = true;
		Instantiate(explosion,transform.position,transform.rotation);
		Destroy(this.collider);
		Turret_Sub_CS[] subTurrets = gameObject.GetComponentsInChildren<Turret_Sub_CS>();
		foreach(Turret_Sub_CS child in subTurrets){
			child.Broke();
		}
		Gears_3D_CS[] gears = gameObject.GetComponentsInChildren<Gears_3D_CS>();
		foreach(Gears_3D_CS gear in gears){
			gear.Stop();
		}
		Chimney_3D_CS[] chimneys = gameObject.GetComponentsInChildren<Chimney_3D_CS>();
		foreach(Chimney_3D_CS chimney in chimneys){
			chimney.Broke();
		}
	}
	
	void OnCollisionEnter(Collision collision) {
		// Stops all future contacts with any collider carrying the same tag as this turret.
		if (collision.collider.CompareTag (gameObject.tag)){
			Physics.IgnoreCollision(this.collider , collision.collider);
		}
	}
}
