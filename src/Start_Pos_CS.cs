/*
 * Spawns the selected tank prefab at this point one second after start, then removes the spawn
 * point after three seconds.
 */
using UnityEngine;

public class Start_Pos_CS : MonoBehaviour
{
	public Transform[] players;
	
	private float time_to_player = 1.0f;
	
	
	private bool player_ready = false;
	
	private int player_selected;
	
	private float time_to_destroy = 3.0f;
	// Use this for initialization
	void Start ()
	{
			// The saved value is offset by one: a saved 2 picks players[1]. An unset key reads 0,
			// which gives -1 and is clamped to the first prefab.
			player_selected = PlayerPrefs.GetInt("tank_selected")-1;
			if(player_selected <0)
			{
					player_selected = 0;
			}
		Debug.Log("Tank: "+player_selected);
	}
	
	// Update is called once per frame
	void Update ()
	{
			if(!player_ready)
			{
					time_to_player -= Time.deltaTime;
					if(time_to_player < 0.0f)
					{
							player_ready = true;
							Instantiate(players[player_selected],transform.position, transform.rotation);
					}
			}
			
			time_to_destroy -= Time.deltaTime;
			if(time_to_destroy < 0.0f)
			{
					Destroy(this.gameObject);
			}
	}
}
