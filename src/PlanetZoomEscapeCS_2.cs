/*
 * Same as the single-use store button, but under its own flag. The first click also adds 50 coins
 * and refreshes the coin display on Stars.
 */
using UnityEngine;

public class PlanetZoomEscapeCS_2 : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
		int got_tanksmenu = PlayerPrefs.GetInt("planet_zoom_escape_got_tanksmenu");
		
		if(got_tanksmenu >= 1){
			
			Destroy(gameObject);
		}
	}
	
	void OnClick(){
		
		GA.API.Design.NewEvent("Home - Escape Button planet_zoom_escape_got_tanksmenu", Time.time);
		
		int got_tanksmenu = PlayerPrefs.GetInt("planet_zoom_escape_got_tanksmenu");
		
		if(got_tanksmenu < 1){
			
			PlayerPrefs.SetInt("planet_zoom_escape_got_tanksmenu", 1);
			
			int coins = PlayerPrefs.GetInt("coins");
			// For example, 120 coins become 170, saved together with the flag by the one Save
			// call.
			coins += 50;
			PlayerPrefs.SetInt("coins", coins);
			
			PlayerPrefs.Save();
			
			GameObject stars = GameObject.Find("Stars");
			// Stars must carry a TanksViewCoins_CS component.
			TanksViewCoins_CS view_coins = stars.GetComponent<TanksViewCoins_CS>();
			view_coins.UpdateCoins();
			
			Application.OpenURL( "https://play.google.com/store/apps/details?id=com.nortarenmeldevo.planetzoomescape" );
			
			gameObject.SetActive(false);
		}
	}
}
