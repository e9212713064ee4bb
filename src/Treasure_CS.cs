/*
 * A treasure chest opened when the Player enters its trigger. Open plays the animation and
 * particles. Update then runs three phases: a 0.4 s wait, then 1.2 s of raising the coin 0.45
 * units while it grows from scale 0.3 to 1.5. Finally it calls coin.GetCoin once and destroys the
 * chest 1 s later.
 */
using UnityEngine;

public class Treasure_CS : MonoBehaviour {
public Animation anim;
public Coin_3D_Treasure_CS coin;
public ParticleSystem part;
private bool opened = false;
private bool get_coin = false;
private bool part_play = false;

private float open_timer = 0.4f;
private float coin_timer = 1.2f;
private float destroy_timer = 1f;

private float y_target;
private float y_start;
private float y_move_time = 0.2f;
private float velocity_y;
private float velocity_scale;
	// Use this for initialization
	void Start () {
		GameObject coin_obj = coin.gameObject;
		Transform coin_tr = coin_obj.transform;
		y_start = coin_tr.position.y;
		// The coin's target height is fixed from its world y at Start.
		y_target = y_start + 0.45f;
		coin_tr.localScale = new Vector3(0.3f,0.3f,0.3f);
	}
	
	// Update is called once per frame
	void Update () {
		if(opened){
			if(open_timer > 0f){
				open_timer -= Time.deltaTime;
				// Clamping to 0 makes the else-if move on to the next phase on the following
				// frame.
				if(open_timer < 0f)
					open_timer = 0;
			}else if(coin_timer > 0f){
				// Open has already set part_play, so the particles are not restarted here.
				if(!part_play){
					part_play = true;
					part.Play();
				}
				coin_timer -= Time.deltaTime;
				if(coin_timer < 0f)
					coin_timer = 0;
			//SMOOTH
			Transform coin_tr = coin.gameObject.transform;
			float new_posY = Mathf.SmoothDamp(coin_tr.position.y, y_target ,ref velocity_y, y_move_time);
			coin_tr.position = new Vector3(coin_tr.position.x,new_posY,coin_tr.position.z);
				
			float target_scaleY = 1.5f;
			// Uses x as the current scale for all three axes, since they are always written equal.
			float new_scale = Mathf.SmoothDamp(coin_tr.localScale.x, target_scaleY ,ref velocity_scale, y_move_time);
			coin_tr.localScale = new Vector3(new_scale,new_scale,new_scale);
			}else{
				// The first frame of the final phase collects the coin; the countdown to
				// destruction starts on the next frame.
				if(get_coin){
					if(destroy_timer > 0){
						destroy_timer -= Time.deltaTime;
						if(destroy_timer <= 0){
							Destroy(gameObject);
						}
					}
				}else{
					coin.GetCoin();
					get_coin = true;
				}
				
			}
		}
	}
	
	public void Open(){
		anim.Play();
		if(!part_play){
			part_play = true;
			part.Play();
		}
	}
	
	void OnTriggerEnter(Collider other) {
		if (other.gameObject.CompareTag ("Player") && !opened){
			Open();
			// Set after Open, so every later trigger entry is ignored.
			opened = true;
		}
	}
}
