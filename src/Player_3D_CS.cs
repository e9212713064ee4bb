/*
 * Drives the player tank. UI buttons call the public input methods, which only set flags or push
 * torque, and Update turns those flags into wheel motors, jump forces and a smoothed follow camera
 * each frame. Hits arrive through ApplyDamage and drain the current heart; Update then moves on to
 * the next heart, or calls Death when the last one is empty. The sign of gravity_force is state
 * shared by several methods: it sets motor direction, jump direction and camera side, and reversed
 * gravity turns itself back after anti_grav_time. Body, wheels, cannon, ring, shield and cloud are
 * looked up by child name, often every frame, so those names must match the prefab.
 */
using UnityEngine;

public class Player_3D_CS : MonoBehaviour {

	/// <summary>
	/// True while gravity_force is positive; UpdateCamera reads it to put the camera below the body
	/// instead of above.
	/// </summary>
	bool gravity_reverse;
	
	/// <summary>
	/// Only the sign is read here: negative is normal and positive is reversed, which flips both
	/// motor and jump direction.
	/// </summary>
	float gravity_force 	= -9;
	float rot_force 		= 30f;
	float rot_force_apply;
	
	/// <summary>
	/// Magnitude of the hinge motor target velocity; MoveForward and MoveBackward give it a sign
	/// and store it in wheel_motor_speed_apply for Move.
	/// </summary>
	float wheel_motor_speed = 14000f;
	float wheel_motor_speed_apply;
	float wheel_motor_force = 0.05f;
	
	/// <summary>
	/// CheckVelocity clamps the body's vertical speed to plus or minus this value every frame.
	/// </summary>
	float velocity_y_max = 1f;
	
	/// <summary>
	/// Jump is a request flag; force is applied for jump_duration (0.4 s), and then for jump_time
	/// (1 s) new requests are thrown away.
	/// </summary>
	bool jump;
	float jump_timer;
	float jump_dur_timer;
	float jump_time = 1f;
	float jump_force = 240f;
	float jump_duration = 0.4f;
	
	float camera_hight = 3.5f;
	float camera_dinstance = 13f;
	float camera_rot_x = 11f;
	float velocity_x;
	float velocity_y;
	float velocity_z;
	float velocity_rot_x;
	float smoothTime = 0.3f;
	float smoothTime_y = 0.4f;
	
	public Rigidbody bullet_1;
	public Rigidbody bullet_2;
	
	bool moving;
	
	public Transform explosionPrefab;
	
	public Transform shot_expl;
	
	/// <summary>
	/// energy_actual starts from this and gates both firing and gravity reversal.
	/// </summary>
	public int energy_num = 6;
	
	int energy_actual;
	
	/// <summary>
	/// Seconds that reversed gravity lasts before Update calls GravityRestore.
	/// </summary>
	public float anti_grav_time = 10;
	float anti_grav_timer;
		
	Transform cannon_start;
	
	Transform gravityRing;
	
	Transform tankShield;
	/// <summary>
	/// While the shield is active ApplyDamage ignores hits; Update counts the timer down and hides
	/// the shield at zero.
	/// </summary>
	bool tankShield_Active;
	float tankShield_timer;
	float tankShield_duration = 10f;
	
	public float start_healt = 100;
	float health = 100;
	float health_self_damage_time = 20;
	float health_timer;
	
	/// <summary>
	/// Defaults are replaced by per-tank PlayerPrefs values whenever the stored value is above 0.
	/// </summary>
	int hearts_start = 3;
	int hearts = 3;
	float hearts_life = 100;
	float heart_actual_life = 100;
	
	/// <summary>
	/// Sum of recent hits. It is cleared once damage_timer runs out, and since every hit restarts
	/// that timer, the damage cloud stays up until 1 s passes with no hit.
	/// </summary>
	float damage;
	
	float damage_timer = 1f;
	float damage_timer_start = 1f;
	
	GameObject audioList;
	
	float camera_size = 4;
	
	int player_selected;
	
	public ParticleSystem[] chimneys;
	/// <summary>
	/// Original chimney size and colour, saved so that Stop can undo the bigger grey smoke that
	/// Move sets.
	/// </summary>
	float[] particles_start;
	Color[] particles_start_color;
	
	// Use this for initialization
	void Start () {
		
		Application.targetFrameRate = 60;
		
		// Caches the chimney values before Move ever changes them.
		particles_start = new float[chimneys.Length];
		particles_start_color = new Color[chimneys.Length];
		
		for(int i = 0; i < chimneys.Length; i++){
			particles_start[i] = chimneys[i].startSize;
			particles_start_color[i] = chimneys[i].startColor;
		}
		
		camera_size = 4;
		
		// Other scripts find the tank by this name, as the shield pickup does with
		// GameObject.Find("Player").
		name = "Player";
		
		energy_actual = energy_num;
		
		rot_force_apply = rot_force;
		
		health = start_healt;
		
		player_selected = PlayerPrefs.GetInt("tank_selected");
		
		// A missing key reads as 0, which keeps the default of 3 hearts.
		int h_start = PlayerPrefs.GetInt("Player_"+player_selected.ToString()+"_hearts");
		if(h_start > 0){
			hearts_start = h_start;
		}
		
		hearts = hearts_start;
		
		// Removes HUD hearts beyond the tank's count, up to 5; for example, 3 hearts destroys
		// Heart_4 and Heart_5.
		for(int h = hearts+1; h <= 5; h++){
			
			GameObject heart_off = GameObject.Find("Heart_"+h.ToString());
			Destroy(heart_off);
		}
		
		h_start = PlayerPrefs.GetInt("Player_"+player_selected.ToString()+"_hearts_life");
		if(h_start > 0){
			hearts_life = h_start;
		}
		
		heart_actual_life = hearts_life;
		
		Transform body = transform.FindChild("Body");
		
		cannon_start = body.FindChild("Cannon_Start");
		
		// High angular drag on the body, so that torque from RotLeft and RotRight dies out
		// quickly.
		body.rigidbody.angularDrag = 50;
		
		Transform cloud = body.FindChild("Damage_Cloud");
		if(cloud){
			cloud.gameObject.SetActive(false);
		}
		
		gravityRing = body.FindChild("Gravity_Ring");
		if(gravityRing){
			gravityRing.gameObject.SetActive(false);
		}
		
		tankShield = body.FindChild("TankShield");
		if(tankShield){
			tankShield.gameObject.SetActive(false);
		}
		
		audioList = GameObject.Find("AudioList");
		
	}
	
	// Update is called once per frame
	void Update () {
		
		CheckVelocity();
		
		if(tankShield_Active){
			
			tankShield_timer -= Time.deltaTime;
			
			if(tankShield_timer <= 0){
			
				tankShield_timer = 0;
				tankShield_Active = false;
				
				tankShield.gameObject.SetActive(false);
			}
		}
		
		damage_timer -= Time.deltaTime;
		if(damage_timer <= 0){
			
			damage_timer = damage_timer_start;
			
			damage = 0;
		}
		
		// When the current heart is empty and others remain, it refills, HUD heart Heart_N gets
		// Death, and the count drops; any overkill is discarded. With 100 per heart, 20 left and a
		// hit of 50, life goes to -30, then hearts go from 3 to 2 with 100 life.
		if(heart_actual_life <= 0){
			
			if(hearts > 1){
				heart_actual_life = hearts_life;
				
				GameObject heart_off = GameObject.Find("Heart_"+hearts.ToString());
				heart_off.SendMessage("Death", SendMessageOptions.DontRequireReceiver);
				
				hearts--;
			}
			else{
				Death();
			}
		}
		else{
			
			// Sends the fill fraction to the current HUD heart; 40 of 100 gives 0.4.
			float life_val = 0;
			
			if(heart_actual_life > 0){
				life_val = heart_actual_life / hearts_life;
			}
			
			GameObject heart = GameObject.Find("Heart_"+hearts.ToString());
			heart.SendMessage("Life", life_val, SendMessageOptions.DontRequireReceiver);
		}
		
		// Only counts while gravity is reversed; the timer is reset whenever gravity flips.
		if(gravity_force > 0){
			
			anti_grav_timer += Time.deltaTime;
			
			if(anti_grav_timer >= anti_grav_time){
				anti_grav_timer = 0;
				
				GravityRestore();
			}
		}
		
		// MoveForward and MoveBackward set moving on each frame the button is held, and it is
		// cleared right after Move, so the motors stop on the first frame with no input.
		if(moving){
			Move();
			moving = false;
		}
		else{
			Stop();
		}
		
		// During cooldown, requests are dropped. Otherwise the first frame of a request opens the
		// 0.4 s window, force is applied each frame until it runs out, and then the 1 s cooldown
		// starts. The == 0 test works because expiry sets the timer to exactly 0.
		if(jump_timer > 0){
			jump_timer -= Time.deltaTime;
			jump = false;
			
			if(jump_timer <= 0){
				jump_timer = 0;
			}
		}
		else if(jump){
			
			if(jump_dur_timer == 0){
				jump_dur_timer = jump_duration;
			}
			
			jump_dur_timer -= Time.deltaTime;
			
			if(jump_dur_timer <= 0){
				jump_dur_timer = 0;
				jump_timer = jump_time;
				jump = false;
			}
			else{
				Apply_Jump();
			}
		}
		
		CheckSkull();
		
		UpdateCamera();
	}
	
	void InitializeCamera(){
		
	}
	
	/// <summary>
	/// Returns early when the camera or body is gone, as after Death.
	/// </summary>
	void UpdateCamera(){
		
		GameObject cam = GameObject.Find("Main Camera");
		
		if(cam == null){
			return;
		}
		
		Transform body = transform.FindChild("Body");
		if(body == null){
			return;
		}
		
		
		float cam_v = camera_hight;
		float cam_v_rot = camera_rot_x;
		if(gravity_reverse){
			cam_v = -camera_hight;
			cam_v_rot = -camera_rot_x;
		}
		
		// SmoothDamp keeps its velocity in fields so the smoothing carries over from frame to
		// frame; y uses a slower 0.4 s.
		float new_pos_x = Mathf.SmoothDamp(cam.transform.position.x, body.position.x, ref velocity_x, smoothTime);
		float new_pos_y = Mathf.SmoothDamp(cam.transform.position.y, body.position.y+cam_v , ref velocity_y, smoothTime_y);
		float new_pos_z = Mathf.SmoothDamp(cam.transform.position.z, body.position.z-camera_dinstance , ref velocity_z, smoothTime);
		
		cam.transform.position = new Vector3(new_pos_x,new_pos_y, new_pos_z);
		
		cam.transform.LookAt(body);
	}
	
	/// <summary>
	/// Spawns bullet_1 at the muzzle with half the tank's velocity, adds a muzzle flash, and
	/// requires energy_actual above 0.
	/// </summary>
	public void Fire_1(){
		
		if(energy_actual > 0){
			
			Rigidbody bullet;
				
			bullet = (Rigidbody)Instantiate(bullet_1, cannon_start.position, cannon_start.rotation);
			
			Transform body = transform.FindChild("Body");
			bullet.velocity = body.rigidbody.velocity * 0.5f;
		
			ShotExpl();
			
			ReduceEnergy(1);
		}
	}
	
	public void Fire_2(){
		
		if(energy_actual > 0){
			
			Rigidbody bullet;
				
			bullet = (Rigidbody)Instantiate(bullet_2, cannon_start.position, cannon_start.rotation);
			
			Transform body = transform.FindChild("Body");
			
			// The bullet inherits half of the tank's current velocity.
			bullet.velocity = body.rigidbody.velocity * 0.5f;
		
			ShotExpl();
			
			ReduceEnergy(1);
		}
	}
	
	void ShotExpl(){
		
		Transform expl;
		
		expl = (Transform)Instantiate(shot_expl, cannon_start.position, cannon_start.rotation);
		
		// Parented to the body so the flash moves with the tank.
		expl.parent = transform.FindChild("Body");
	}
	
	void ReduceEnergy(int val){
		
	}
	
	public void AddEnergy(){
		
	}
	
	public void MoveForward(){
		moving = true;
		// With gravity at -9 the sign is -1, so the target is +14000; reversed gravity gives
		// -14000, so the wheels spin the other way when upside down.
		wheel_motor_speed_apply = -wheel_motor_speed * Mathf.Sign(gravity_force);
	}
	public void MoveBackward(){
		moving = true;
		wheel_motor_speed_apply = wheel_motor_speed * Mathf.Sign(gravity_force);
	}
	
	void Move(){
		
		//emit chimneys smoke
		if(moving){
			
			for(int i=0; i < chimneys.Length;i++){
				
				chimneys[i].startSize = particles_start[i] * 2;
				chimneys[i].startColor = new Color(0.75f, 0.75f, 0.75f, 1f);
			}
			
			JointMotor jm;  
            jm = new JointMotor();  
            jm.force = wheel_motor_force;  
            jm.targetVelocity = wheel_motor_speed_apply;  
			
			Transform body = transform.FindChild("Body");
			
			body.rigidbody.drag = 0.2f;
			
			Transform wheel_rear = body.FindChild("Wheel_Rear");
			Transform wheel_rear_dx = wheel_rear.FindChild("Wheel_Rear_Dx");
			
			HingeJoint joint_rear_dx = wheel_rear_dx.GetComponent<HingeJoint>();
			joint_rear_dx.motor = jm;
			joint_rear_dx.useMotor = true;
			wheel_rear_dx.rigidbody.angularDrag = 0.7f;
			
			Transform wheel_rear_sx = wheel_rear.FindChild("Wheel_Rear_Sx");
			HingeJoint joint_rear_sx = wheel_rear_sx.GetComponent<HingeJoint>();
			joint_rear_sx.motor = jm;
			joint_rear_sx.useMotor = true;
			wheel_rear_sx.rigidbody.angularDrag = 0.7f;
			
			Transform wheel_front = body.FindChild("Wheel_Front");
			Transform wheel_front_dx = wheel_front.FindChild("Wheel_Front_Dx");
			
			HingeJoint joint_front_dx = wheel_front_dx.GetComponent<HingeJoint>();
			joint_front_dx.motor = jm;
			joint_front_dx.useMotor = true;
			wheel_front_dx.rigidbody.angularDrag = 0.7f;
			
			Transform wheel_front_sx = wheel_front.FindChild("Wheel_Front_Sx");
			HingeJoint joint_front_sx = wheel_front_sx.GetComponent<HingeJoint>();
			joint_front_sx.motor = jm;
			joint_front_sx.useMotor = true;
			wheel_front_sx.rigidbody.angularDrag = 0.7f;
			
			if(body.audio.pitch < 2){
				// Engine pitch rises at 3 per second until it reaches 2.
				body.audio.pitch += Time.deltaTime * 3;
			}
		}
		else{
			Transform body = transform.FindChild("Body");
			
			body.rigidbody.drag = 0.1f;
			
			Transform wheel_rear = body.FindChild("Wheel_Rear");
			Transform wheel_rear_dx = wheel_rear.FindChild("Wheel_Rear_Dx");
			
			HingeJoint joint_rear_dx = wheel_rear_dx.GetComponent<HingeJoint>();
			joint_rear_dx.useMotor = false;
			wheel_rear_dx.rigidbody.angularDrag = 3;
			
			Transform wheel_rear_sx = wheel_rear.FindChild("Wheel_Rear_Sx");
			HingeJoint joint_rear_sx = wheel_rear_sx.GetComponent<HingeJoint>();
			joint_rear_sx.useMotor = false;
			wheel_rear_sx.rigidbody.angularDrag = 3;
			
			Transform wheel_front = body.FindChild("Wheel_Front");
			Transform wheel_front_dx = wheel_front.FindChild("Wheel_Front_Dx");
			
			HingeJoint joint_front_dx = wheel_front_dx.GetComponent<HingeJoint>();
			joint_front_dx.useMotor = false;
			wheel_front_dx.rigidbody.angularDrag = 3;
			
			Transform wheel_front_sx = wheel_front.FindChild("Wheel_Front_Sx");
			HingeJoint joint_front_sx = wheel_front_sx.GetComponent<HingeJoint>();
			joint_front_sx.useMotor = false;
			wheel_front_sx.rigidbody.angularDrag = 3;
			
			if(body.audio.pitch > 1){
				body.audio.pitch -= Time.deltaTime * 2;
			}
		}
	}
	
	/// <summary>
	/// Turns off every wheel motor, lets the engine pitch fall toward 1 at 2 per second, and
	/// restores the chimney size and colour.
	/// </summary>
	void Stop(){
		
		Transform body = transform.FindChild("Body");
			
			Transform wheel_rear = body.FindChild("Wheel_Rear");
			Transform wheel_rear_dx = wheel_rear.FindChild("Wheel_Rear_Dx");
			
			HingeJoint joint_rear_dx = wheel_rear_dx.GetComponent<HingeJoint>();
			joint_rear_dx.useMotor = false;
			
			Transform wheel_rear_sx = wheel_rear.FindChild("Wheel_Rear_Sx");
			HingeJoint joint_rear_sx = wheel_rear_sx.GetComponent<HingeJoint>();
			joint_rear_sx.useMotor = false;
			
			Transform wheel_front = body.FindChild("Wheel_Front");
			Transform wheel_front_dx = wheel_front.FindChild("Wheel_Front_Dx");
			
			HingeJoint joint_front_dx = wheel_front_dx.GetComponent<HingeJoint>();
			joint_front_dx.useMotor = false;
			
			Transform wheel_front_sx = wheel_front.FindChild("Wheel_Front_Sx");
			HingeJoint joint_front_sx = wheel_front_sx.GetComponent<HingeJoint>();
			joint_front_sx.useMotor = false;
		
			if(body.audio.pitch > 1){
				body.audio.pitch -= Time.deltaTime * 2;
			}
			
			for(int i=0; i < chimneys.Length;i++){
				
				chimneys[i].startColor = particles_start_color[i];
				chimneys[i].startSize = particles_start[i];
			}
	}
	
	void CheckVelocity(){
		
		Transform body = transform.FindChild("Body");
		
		// Clamps vertical speed to the range -1 to 1; for example, 3.2 becomes 1.
		if(body.transform.rigidbody.velocity.y > velocity_y_max){
			body.rigidbody.velocity = new Vector3(body.transform.rigidbody.velocity.x, velocity_y_max, body.transform.rigidbody.velocity.z);
		}
		else if(body.transform.rigidbody.velocity.y < -velocity_y_max){
			body.transform.rigidbody.velocity = new Vector3(body.transform.rigidbody.velocity.x, -velocity_y_max, body.transform.rigidbody.velocity.z);
		}
		
	}
	
	/// <summary>
	/// Applies one torque push per call around the local z axis; positive is left and negative is
	/// right.
	/// </summary>
	public void RotLeft(){
		
		rot_force_apply = rot_force;
		
		Apply_Rot();
	}
	public void RotRight(){
		
		rot_force_apply = -1*rot_force;
		
		Apply_Rot();
	}
	
	void Apply_Rot(){
		
		Transform body = transform.FindChild("Body");
		
		body.rigidbody.AddRelativeTorque(0, 0, rot_force_apply);
	}
	
	public void Jump(){
		jump = true;
	}
	
	void Apply_Jump(){
		
		Transform body = transform.FindChild("Body");
		
		// The force always points against the gravity sign; at -9 it is +240 upward.
		body.rigidbody.AddForce(new Vector3(0,-jump_force*Mathf.Sign(gravity_force),0), ForceMode.Force);
	}
	
	/// <summary>
	/// With energy, it flips the gravity sign, restarts the anti-gravity timer, toggles the ring,
	/// and tells every Player_SubObj_CS child. Without energy, it can only bring reversed gravity
	/// back to normal.
	/// </summary>
	public void Gravity_Reverse(){
		
		if(energy_actual > 0){
		
			gravity_force *= -1;
			
			anti_grav_timer = 0;
			
			if(gravityRing){
				
				if(gravity_force > 0){
					
					gravityRing.gameObject.SetActive(true);
					
					gravity_reverse = true;
				}
				else{
					gravityRing.gameObject.SetActive(false);
					
					gravity_reverse = false;
				}
			}
			
			Player_SubObj_CS[] childs = gameObject.GetComponentsInChildren<Player_SubObj_CS>();
			
			foreach(Player_SubObj_CS child in childs){
				child.GravityReverse();
			}
		}
		else if(energy_actual <= 0){
			
			if(gravity_force > 0){
				GravityRestore();
			}
		}
	}
	
	/// <summary>
	/// Performs the same flip and child notification as Gravity_Reverse but skips the energy check;
	/// Update calls it when reversed time runs out.
	/// </summary>
	void GravityRestore(){
		gravity_force *= -1;
			
		anti_grav_timer = 0;
		
		if(gravityRing){
			
			if(gravity_force > 0){
				
				gravityRing.gameObject.SetActive(true);
				
				gravity_reverse = true;
			}
			else{
				gravityRing.gameObject.SetActive(false);
				
				gravity_reverse = false;
			}
		}
		
		Player_SubObj_CS[] childs = gameObject.GetComponentsInChildren<Player_SubObj_CS>();
		
		foreach(Player_SubObj_CS child in childs){
			child.GravityReverse();
		}
		
	}
	
	void CheckSkull(){
		
		
		// Shows the damage cloud while damage is positive and hides it otherwise.
		if(damage > 0){
			
			Transform body = transform.FindChild("Body");
			
			Transform cloud = body.FindChild("Damage_Cloud");
			if(cloud){
				cloud.gameObject.SetActive(true);
			}
		}
		else{
			
			Transform body = transform.FindChild("Body");
			
			Transform cloud = body.FindChild("Damage_Cloud");
			if(cloud){
				cloud.gameObject.SetActive(false);
			}
		}
	}
	
	void SetSkull(){
		
		Transform body = transform.FindChild("Body");
			
		Transform cloud = body.FindChild("Damage_Cloud");
		if(cloud){
			
			cloud.gameObject.SetActive(true);
		}
	}
	
	public void ApplyDamage(float rec_damage){
		
		// Ignored under the shield. A hit lowers the current heart only if it still has life, and
		// it always restarts the 1 s damage window.
		if(!tankShield_Active){
			
			if(heart_actual_life > 0){
				heart_actual_life -= rec_damage;
			}
			
			damage_timer = damage_timer_start;
			
			damage += rec_damage;
		}
	}
	
	public void ApplyExplosion(float power){
		
		// Explosion power counts one to one as damage.
		ApplyDamage(power);
	}
	
	void SetHealth(int h_value){
	}
	
	public void Death(){
		
			Transform body = transform.FindChild("Body");
			
			Quaternion rot = Quaternion.identity;
			Vector3 pos = new Vector3(body.position.x, body.position.y, -2);
			
			// The explosion is placed at the body's x and y, with z fixed at -2.
			Transform expl = (Transform)Instantiate(explosionPrefab, pos, rot);
			
			expl.SendMessage("Explode", SendMessageOptions.DontRequireReceiver);
			
			GameObject general = GameObject.Find("General_3D");
			
			// Asks General_3D to restart the level.
			general.SendMessage("ToRestart", SendMessageOptions.DontRequireReceiver);
			
			// Unparents AudioList so that destroying the tank does not destroy it too.
			audioList.transform.parent = null;
			
			Destroy(gameObject);
	}
	
	public void GetGem(){
		
	}
	
	public void AddLife(int life_rec){
		
		// Refills only the current heart and only when it is not full; it never adds a heart.
		if(heart_actual_life < hearts_life){
			heart_actual_life = hearts_life;
			
			GameObject heart = GameObject.Find("Heart_"+hearts.ToString());
			heart.SendMessage("Life", 1f, SendMessageOptions.DontRequireReceiver);
			heart.SendMessage("Reload", SendMessageOptions.DontRequireReceiver);
		}
		else{
			
		}
	}
	
	public void AddShield(int shield_rec){
		
		tankShield.gameObject.SetActive(true);
		tankShield_Active = true;
		
		// A new pickup restarts the 10 s timer rather than adding to it.
		tankShield_timer = tankShield_duration;
	}
	
	public void AddCoin(int coin_rec){
		
	}
	
	public void TransportTo(Vector3 new_pos){
		
		Transform body = transform.FindChild("Body");
		
		// Moves only the Body transform.
		body.position = new_pos;
	}
	
	public void Exit(){
			
		audioList.transform.parent = null;
		
		Destroy(gameObject);
	}
}
