/*
 * Shield pickup: it spins its child Shield around y at 50 degrees per second and flickers its
 * light. When the player touches it, it sends AddShield to the object named Player, spawns a
 * pickup effect, and destroys itself.
 */
using UnityEngine;

public class Shidel_Item_3D_CS : MonoBehaviour {

	Transform _cacheTransform;
	Vector3 gearRotation;
	
	public Transform shieldGetPrefab;
	
	float light_val;
	public Light a_light;
	float light_timer;
	float light_timestep = 0.05f;
	
	Transform shield;
	
	// Use this for initialization
	void Start () {
		
		gearRotation = new Vector3(0, 50f, 0);
		
		light_val = a_light.intensity;
		
		shield = transform.FindChild("Shield");
		
		_cacheTransform = shield;
	}
	
	// Update is called once per frame
	void Update () {
		
		_cacheTransform.localEulerAngles += gearRotation * Time.deltaTime;
		
		light_timer += Time.deltaTime;
		
		if(light_timer >= light_timestep){
			
			light_timer = 0;
			
			// Every 0.05 s it picks a random whole intensity from 60% of the original up to just
			// below it; 5 gives Range(3,5), so 3 or 4.
			int val = Random.Range((int)(light_val*0.6f), (int)light_val);
			
			a_light.intensity = val;
		}
	}
	
	void OnTriggerEnter(Collider other) {
        if(other.gameObject.CompareTag("Player")){
			
			GameObject player = GameObject.Find("Player");
			player.SendMessage("AddShield", 1, SendMessageOptions.DontRequireReceiver);
			
			Quaternion rot = Quaternion.identity;
			Vector3 pos = transform.position;
			
			Transform expl = (Transform)Instantiate(shieldGetPrefab, pos, rot);
			expl.gameObject.SetActive(true);
			
			Destroy(gameObject);
		}
    }
	
}
