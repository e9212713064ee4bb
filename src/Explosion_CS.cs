using UnityEngine;

/// <summary>
/// The script of the explosion prefabs. It keeps the power, physics power and radius it is sent.
/// Exploding, once, it sends ApplyExplosion(power) to every collider within the radius (sparing
/// the Player after SetPlayerBullet(true)) and pushes their rigidbodies away. It explodes on
/// Explode, or at Start when no Explode came, and removes itself 2 s later.
/// </summary>
public class Explosion_CS : MonoBehaviour
{
		public float expl_power = 10.0f;
		public float phys_power = 5.0f;
		public float radius = 1.0f;
		
		private bool player_bullet = false;
		private bool exploded = false;
		private float time_to_destroy = 2.0f;
	// Use this for initialization
	void Start ()
	{
			Explode();
	}
	
	// Update is called once per frame
	void Update ()
	{
			if(exploded)
			{
					time_to_destroy -= Time.deltaTime;
					if(time_to_destroy <= 0.0f)
					{
							Destroy(gameObject);
					}
			}
	}
	
	public void SetPower (float rec_power)
	{
		expl_power = rec_power;
	}
	
	public void SetPhysPower (float rec_power)
	{
		phys_power = rec_power;
	}
	
	public void SetRadius (float rec_radius)
	{
		radius = rec_radius;
	}
	
	public void SetPlayerBullet (bool rec_player_bullet)
	{
		player_bullet = rec_player_bullet;
	}
	
	public void Explode ()
	{
			if(exploded)
			{
					return;
			}
			exploded = true;
			Vector3 pos = transform.position;
			Collider[] colliders = Physics.OverlapSphere(pos, radius);
			foreach (Collider hit in colliders)
			{
					if(player_bullet && hit.CompareTag("Player"))
					{
							continue;
					}
					hit.gameObject.SendMessage("ApplyExplosion", expl_power, SendMessageOptions.DontRequireReceiver);
					if(hit.rigidbody)
					{
							hit.rigidbody.AddExplosionForce(phys_power, pos, radius);
					}
			}
	}
}
