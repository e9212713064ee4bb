/*
 * Stationary turret that fires bullet_1 from its Base/Cannon_Start child every two seconds until
 * ApplyDamage or ApplyExplosion use up its 100 health. Broke then spawns an explosion, removes its
 * collider, releases its Turret_Sub_CS parts and stops its Gears_3D_CS and Chimney_3D_CS children.
 * Update destroys the whole turret two seconds later. Each hit shows the remaining health as a
 * percentage through ScoreFlash.
 */
using UnityEngine;

public class Turret_CS : MonoBehaviour
{
	private bool broken = false;
	private float health = 100.0f;
	private float time_to_destroy = 2.0f;
	
	public Rigidbody bullet_1;
	
	private Transform cannon_start;
	private float fire_time = 2.0f;
	private float timer = 0.0f;
	
	public Transform explosion;
	
		// Use this for initialization
	void Start ()
	{
			// Requires a Base child holding a Cannon_Start child; without Base this line throws.
			Transform with_base = transform.FindChild("Base");
			cannon_start = with_base.FindChild("Cannon_Start");
	}
	
	// Update is called once per frame
	void Update ()
	{
			if(broken)
			{
					time_to_destroy -= Time.deltaTime;
					if(time_to_destroy <= 0.0f)
					{
							Destroy(gameObject);
					}
					
			}
			else
			{
			timer += Time.deltaTime;
			if(timer >= fire_time)
			{
					Fire_1();
					timer = 0.0f;
			}
			}
	}
	
	public void ApplyExplosion(float power)
	{
			//HACK
			power *= 15.0f;
			// Explosion power was first scaled by 15, so a power of 3 removes 45 health. Once
			// health is 0, further hits are ignored.
			if(health > 0)
			{
			health -= power;
					if(health <= 0)
					{
							Broke();
							// Clamped so that the label reads 0% instead of a negative number.
							health = 0;
					}
					ScoreFlashFollow3D scoring = GetComponent<ScoreFlashFollow3D>();
					ScoreFlash.Instance.PushWorld (scoring, string.Empty+health+"%");
			}
	}
	
	public void ApplyDamage(float damage)
	{
			if(health > 0)
			{
			health -= damage;
					if(health <= 0)
					{
							Broke();
							health = 0;
					}
					ScoreFlashFollow3D scoring = GetComponent<ScoreFlashFollow3D>();
					ScoreFlash.Instance.PushWorld (scoring, string.Empty+health+"%");
			}
	}
	
	
	
	
	
	public void Fire_1()
	{
			Rigidbody bullet_1_temp = Instantiate(bullet_1, cannon_start.position, cannon_start.rotation) as Rigidbody;
			if(bullet_1_temp)
			{
					// If the prefab carries Bullet_1_Enemy_3D_CS, this raises its explosion power
					// from 5 to 10.
					bullet_1_temp.SendMessage("SetPower", 10.0f,SendMessageOptions.DontRequireReceiver);
			}
	}
	
	
	private void Broke()
	{
			broken = true;
			Instantiate(explosion, transform.position, transform.rotation);
			Destroy(collider);
			Turret_Sub_CS[] childs = gameObject.GetComponentsInChildren<Turret_Sub_CS>();
			foreach (Turret_Sub_CS child in childs)
			{
					child.Broke();
			}
			Gears_3D_CS[] gears_childs = gameObject.GetComponentsInChildren<Gears_3D_CS>();
			foreach (Gears_3D_CS child in gears_childs)
			{
					child.Stop();
			}
			Chimney_3D_CS[] chimneys_childs = gameObject.GetComponentsInChildren<Chimney_3D_CS>();
			foreach (Chimney_3D_CS child in chimneys_childs)
			{
					child.Broke();
			}
	}
	
	
	void OnCollisionEnter(Collision collision) {
			 // Ignores collisions with anything sharing this turret's tag.
			 if(collision.collider.CompareTag(gameObject.tag))
		         Physics.IgnoreCollision(collider, collision.collider);
				 }
	
}
