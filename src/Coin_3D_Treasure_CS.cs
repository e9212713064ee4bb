/*
 * Spinning treasure coin with no trigger of its own. It pays out only when something calls
 * GetCoin. GetCoin spawns the pickup effect, makes CoinsCounter lower its display and destroys the
 * coin. It spins at rotation_speed degrees per second about local Y.
 */
using UnityEngine;

public class Coin_3D_Treasure_CS : MonoBehaviour
{
		// cache my transform for faster performance (recommended by Unity docs)
		Transform _cacheTransform;
		
		Vector3 gearRotation;
		
		public float rotation_speed = 50.0f;
		
		public Transform coinGetPrefab;
		
		public int coin_val = 1;
	// Use this for initialization
	void Start ()
	{
			gearRotation = new Vector3(0.0f,rotation_speed,0.0f);
			_cacheTransform = this.transform;
	}
	
	// Update is called once per frame
	void Update ()
	{
			_cacheTransform.localEulerAngles = _cacheTransform.localEulerAngles + gearRotation * Time.deltaTime;
	}
	
	public void GetCoin()
	{
			Quaternion expl_rot = Quaternion.identity;
			Vector3 expl_position = transform.position;
			
			Transform coin_g = Instantiate(coinGetPrefab, expl_position, expl_rot) as Transform;
			coin_g.gameObject.SetActive(true);
			
			GameObject CoinsCounter = GameObject.Find("CoinsCounter");
			
			CoinsCounter_CS coin_counter = CoinsCounter.GetComponent<CoinsCounter_CS>();
			// Called before Destroy, while this coin is still counted among the children of
			// "Coins".
			coin_counter.GetCoin();
			
			
			GameObject Coins = GameObject.Find("Coins");
			
			
			int children = Coins.transform.childCount;
				
			Destroy(this.gameObject);
	}
}
