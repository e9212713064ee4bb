/*
 * A one-time gift button. While free_coins_got is below 2, a click adds freeCoins to the saved
 * coins and raises the counter to 2, so later clicks do nothing. It then refreshes the Stars
 * label, shows storeComingSoon and hides itself.
 */
using UnityEngine;

public class TanksView_BuyCoins_CS : MonoBehaviour {
	
	public Transform storeComingSoon;
	public int freeCoins = 50;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnClick () {
		GA.API.Design.NewEvent("TanksView - Buy Button Click", Time.time);
		const int num_acc = 2;
		int free_coins_got = PlayerPrefs.GetInt("free_coins_got");
		if(free_coins_got < num_acc){
			PlayerPrefs.SetInt("free_coins_got", num_acc);
			int temp_coins = PlayerPrefs.GetInt("coins");
			temp_coins += freeCoins;
			PlayerPrefs.SetInt("coins", temp_coins);
			PlayerPrefs.Save();
			GameObject stars = GameObject.Find("Stars");
			TanksViewCoins_CS starsLabels = stars.GetComponent<TanksViewCoins_CS>();
			starsLabels.UpdateCoins();
			storeComingSoon.gameObject.SetActive(true);
			this.gameObject.SetActive(false);
		}
	}
}
