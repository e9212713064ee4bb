/*
 * Spinning coin that can be collected two ways. Touching a "Player"-tagged object credits coin_val
 * to the "Player" object's Player_3D_3_CS, spawns the pickup effect, updates CoinsCounter and
 * destroys the coin. GetCoin does the same steps without the player credit. The got flag keeps one
 * coin from being counted twice.
 */
using UnityEngine;

public class Coin_3D_CS : MonoBehaviour
{
		// cache my transform for faster performance (recommended by Unity docs)
		Transform _cacheTransform;
		
		Vector3 gearRotation;
		
		public float rotation_speed = 50.0f;
		
		public Transform coinGetPrefab;
		
		public int coin_val = 1;
		
		/// <summary>
		/// Needed because Destroy only takes effect at frame end, so a second Player collider
		/// entering in the same frame would otherwise collect again.
		/// </summary>
		private bool got = false;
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
			// The coin is still a child of "Coins" during this call, which is why CoinsCounter
			// subtracts one itself.
			coin_counter.GetCoin();
			
			
			GameObject Coins = GameObject.Find("Coins");
			
			
			int children = Coins.transform.childCount;
				
			Destroy(this.gameObject);
	}
	
	
	void OnTriggerEnter(Collider other)
	{
			if(other.gameObject.CompareTag("Player") && !got)
			{
					got = true;
					
					// HACK
				
					GameObject PlayerO = GameObject.Find("Player");
					
					// Found by the name "Player" rather than through other, so the credit always
					// goes to that object, whichever Player-tagged collider entered.
					Player_3D_3_CS player  = PlayerO.GetComponent<Player_3D_3_CS>();
					player.AddCoin(coin_val);
					
					
					Quaternion expl_rot = Quaternion.identity;
					Vector3 expl_position = transform.position;
					
					Transform coin_g = Instantiate(coinGetPrefab, expl_position, expl_rot) as Transform;
					coin_g.gameObject.SetActive(true);
					
					GameObject CoinsCounter = GameObject.Find("CoinsCounter");
					
					CoinsCounter_CS coin_counter = CoinsCounter.GetComponent<CoinsCounter_CS>();
					coin_counter.GetCoin();
					
					
					GameObject Coins = GameObject.Find("Coins");
					
					
					int children = Coins.transform.childCount;
    				if (children <= 1)
					{
        				//last coin
					}

					
					
					
					Destroy(this.gameObject);
			}
	}
}
