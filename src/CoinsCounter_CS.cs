/*
 * Shows on a TextMesh how many children the "Coins" object has. It lowers the shown number as
 * coins report collection through GetCoin. Once none remain, it clears the text and plays an
 * effect.
 */
using UnityEngine;

public class CoinsCounter_CS : MonoBehaviour
{
		public TextMesh text;
		GameObject coins;
		public Transform coinGetPrefab;
		private bool exist = true;
		
		public AudioClip hit_sound;
	// Use this for initialization
	void Start ()
	{
		coins = GameObject.Find("Coins");	
		int children = coins.transform.childCount;
	    text.text = string.Empty+children;
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	void AllCoinsEffect()
	{
			Quaternion expl_rot = Quaternion.identity;
			Vector3 expl_position = transform.position;
			
			Transform coin_g = Instantiate(coinGetPrefab, expl_position, expl_rot) as Transform;
			coin_g.gameObject.SetActive(true);
	}
	
	public void GetCoin()
	{
			int children = coins.transform.childCount;
			// The reporting coin is still a child, so one is subtracted: 3 children shows 2, while
			// 1 child clears the text and runs AllCoinsEffect.
			children--;
			if (children <= 0)
			{
					text.text = string.Empty;
					AllCoinsEffect();
			}
			else
			{
			text.text = string.Empty+children;
			}
	}
	
	public void GetLastCoint()
	{
	}
}
