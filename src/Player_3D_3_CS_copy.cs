/*
 * Drives a player tank in a Unity scene. Input methods such as MoveForward, Jump, Fire_1 and
 * Gravity_Reverse only set fields or spawn objects; Update then applies them each frame through
 * Move, Stop and Apply_Jump, and refreshes the shield timer, heart display, damage cloud and
 * follow camera.
 * Start must run first: it caches the Body and ModBody transforms, reads heart settings from
 * PlayerPrefs, hides optional child objects and sets wheel masses, and later methods assume those
 * children exist. Damage flows from ApplyDamage into the current heart's life, the health tint and
 * a short-lived damage counter, and Update turns an emptied heart into the next heart or into
 * Death. The sign of gravity_force, flipped by Gravity_Reverse and GravityRestore, decides how the
 * move helpers map input to direction.
 */
using UnityEngine;

public class Player_3D_3_CS_copy : MonoBehaviour {
	//Wheels:
	public GearGroundColl_CS wheel_front_coll;
	public GearGroundColl_CS wheel_rear_coll;
	//General:
	private bool gravity_reverse = false;
	//Physics:
	private float gravity_force = -9.0f; //equivalent at Y
	private float rot_force = 0.8f;
	private float rot_force_apply;
	
	/// <summary>
	/// CheckVelocity clamps the physics body's vertical speed to plus or minus this value every
	/// frame.
	/// </summary>
	private float velocity_y_max = 1.0f;
	
	private float wheel_motor_speed = 800.0f;
	/// <summary>
	/// Holds wheel_motor_speed with a sign chosen by the last move helper; Move hands it to every
	/// hinge motor as the target velocity.
	/// </summary>
	private float wheel_motor_speed_apply;
	private float wheel_motor_force = 0.05f;
	private float wheel_angular_drag_move = 0.7f;
	/// <summary>
	/// Wheel angular drag is switched between the low moving value and this high value, so released
	/// wheels brake quickly.
	/// </summary>
	private float wheel_angular_drag_stop = 30.0f;
	private float physBody_angular_drag = 5.0f;
	private float wheel_mass = 0.3f;
	private float move_hor_force_x = 0.5f;
	
	private float jump_force = 240.0f;
	private bool jump = false;
	private float jump_time = 1.0f;
	private float jump_timer = 0.0f;
	private float jump_duration = 0.4f;
	private float jump_dur_timer = 0f;
	
	//Camera:
	private float camera_hight = 3.5f;
	/// <summary>
	/// Subtracted from the body's z to place the camera behind it; camera_hight is added to y, or
	/// subtracted under reversed gravity.
	/// </summary>
	private float camera_dinstance = 13.0f;
	private float camera_rot_x = 11.0f;
	private float smoothTime = 0.3f;
	private float smoothTime_y = 0.4f;
	private float smoothTime_zoom = 0.4f;
	/// <summary>
	/// Per-axis state that Mathf.SmoothDamp keeps between frames; each axis needs its own variable,
	/// or the easing of one axis would disturb another.
	/// </summary>
	private float velocity_x;
	private float velocity_y;
	private float velocity_z;
	private float velocity_rot_x;
	private float velocity_zoom;
	//Tank Control:
	private bool moving = false;
	//Fire 1:
	public Rigidbody bullet_1;
	public Rigidbody bullet_2;
	public Rigidbody MegaBullet_1;
	/// <summary>
	/// Copied into energy_actual in Start; firing and Gravity_Reverse act only while energy_actual
	/// is above zero.
	/// </summary>
	public int energy_num = 6;
	private int energy_actual;
	public float anti_grav_time = 10.0f;
	private float anti_grav_timer;
	public Transform explosionPrefab;
	public Transform shot_expl;
	
	private Transform cannon_start;
	
	private Transform gravityRing;
	
	//Tank Shield:
	private Transform tankShield;
	/// <summary>
	/// While active, ApplyDamage ignores every hit; Update counts tankShield_timer down and hides
	/// the shield when it reaches zero.
	/// </summary>
	private bool tankShield_Active = false;
	private float tankShield_duration = 10.0f;
	private float tankShield_timer = 0.0f;
	//**************
	//Gameplay:
	//Health:
	public float start_healt = 100.0f;
	private float health = 100.0f;
	private float health_timer = 0.0f;
	private float health_self_damage_time = 20.0f;
	private float health_pre_death_timer = 0.0f;
	//Hearts:
	private int hearts_start = 3;
	/// <summary>
	/// hearts is both the count of remaining hearts and the n of the UI object "Heart_n" for the
	/// heart in use; heart_actual_life is that heart's remaining life out of hearts_life.
	/// </summary>
	private int hearts = 3;
	private float hearts_life = 20.0f;
	private float heart_actual_life = 20.0f;
	/// <summary>
	/// Sum of hits in the current damage window; Update clears it when damage_timer runs out, and
	/// CheckSkull shows the damage cloud while it is positive.
	/// </summary>
	private float damage = 0f;
	private float damage_timer = 1f;
	private float damage_timer_start = 1f;
	
	private GameObject audioList;
	
	private int player_selected;
	
	//Smoke:
	public ParticleSystem[] chimneys;
	/// <summary>
	/// Original chimney start sizes and colors, kept so Stop can undo the doubled grey smoke that
	/// Move sets.
	/// </summary>
	private float[] particles_start;
	private Color[] particles_start_color;
	//Variables
	private float norm_camera_size = 4.0f;
	/// <summary>
	/// Target field of view that UpdateCamera eases toward; Start sets it to the camera's own
	/// value.
	/// </summary>
	private float camera_size = 4.0f;
	//Body rotation (180deg change to dislpay always facing forward:
	private float body_angle_y;
	private bool forward_move = false;
	private bool backward_move = false;
	private bool rotated = false;
	/// <summary>
	/// Set by the move helpers; Move reads move_left to choose the sign of the horizontal push.
	/// </summary>
	private bool move_left = false;
	private bool move_right = false;
	//Rot:
	private bool rot_r=true;
	private bool g_inv = false;//retro gravity.
	
	//New:
	private Transform physBody;
	private Transform body;
	
	//Buttons:
	private GameObject button_fire_1;
	private GameObject button_fire_2;
	private GameObject button_fire_gravity;
	private float time_to_reload_fire_1 = 1.5f;
	private float time_to_reload_fire_2 = 1.5f;
	private float time_to_reload_gravity = 1.0f;
	
	public MeshRenderer body_mesh;
	
	/// <summary>
	/// Count of power shots; Fire_1 spends these before normal bullets.
	/// </summary>
	private int megaBullets;
	
	// Use this for initialization
	void Start () {
		Application.targetFrameRate = 60;
		
		// Chimney sizes and colors are captured here, before any Move call can change them.
		particles_start = new float[chimneys.Length];
		particles_start_color = new Color[chimneys.Length];
		for(int i=0;i<chimneys.Length;i++){
			particles_start[i] = chimneys[i].startSize;
			particles_start_color[i] = chimneys[i].startColor;
		}
		
		// Later methods dereference physBody and body without null checks, so the Body and ModBody
		// children are required.
		physBody = transform.FindChild("Body");
		body = physBody.FindChild("ModBody");

		//Camera:
		GameObject maincamera = GameObject.Find("Main Camera");
		Camera maincameracompo =  maincamera.GetComponent<Camera>();
		// The field of view serves as the zoom "size" that UpdateCamera eases toward.
		norm_camera_size = maincameracompo.fieldOfView;
		camera_size = norm_camera_size;
		
		gameObject.name = "Player";
		
		energy_actual = energy_num;
		
		rot_force_apply = rot_force;
		health = start_healt;
		
		// PlayerPrefs.GetInt returns 0 for a missing key, so the default of 3 hearts stays; a
		// stored 4 gives hearts = 4.
		player_selected = PlayerPrefs.GetInt("tank_selected");
		int player_hearts = PlayerPrefs.GetInt("Player_"+player_selected+"_hearts");
		if(player_hearts>0){
			hearts_start = player_hearts;
		}
		hearts = hearts_start;
		// Heart UI objects Heart_1 to Heart_5 are expected; those above the heart count are
		// destroyed, e.g. with 3 hearts Heart_4 and Heart_5 go.
		for(int i=(hearts+1);i<=5;i++){
			GameObject heart_object = GameObject.Find("Heart_"+i);
			Destroy(heart_object);
		}
		
		// The same fallback applies to each heart's life, with the int variable reused.
		player_hearts = PlayerPrefs.GetInt("Player_"+player_selected+"_hearts_life");
		if(player_hearts>0){
			hearts_life = player_hearts;
		}
		heart_actual_life = hearts_life; 
		
		
		cannon_start = body.FindChild("Cannon_Start");
		
		physBody.rigidbody.angularDrag = physBody_angular_drag;
		
		//Hide skull:
		Transform skull = physBody.FindChild("Damage_Cloud");
		if(skull){
			skull.gameObject.SetActive(false);
		}
		
		//Gravity ring:
		gravityRing = body.FindChild("Gravity_Ring");
		if(gravityRing){
			gravityRing.gameObject.SetActive(false);
		}
		
		tankShield = body.FindChild("TankShield");
		if(tankShield){
			tankShield.gameObject.SetActive(false);
		}
		
		audioList = GameObject.Find("AudioList");
		
		//Get original rotation:
		body_angle_y = body.localEulerAngles.y;
		//Send reload:
		button_fire_1 = GameObject.Find("Button_Fire_1");
		if(button_fire_1){
			button_fire_1.SendMessage("SetReloadTimer", time_to_reload_fire_1, SendMessageOptions.DontRequireReceiver);
		}
		button_fire_2 = GameObject.Find("Button_Fire_2");
		if(button_fire_2){
			button_fire_2.SendMessage("SetReloadTimer", time_to_reload_fire_2, SendMessageOptions.DontRequireReceiver);
		}
		button_fire_gravity = GameObject.Find("Button_Gravity");
		if(button_fire_gravity){
			button_fire_gravity.SendMessage("SetReloadTimer", time_to_reload_gravity, SendMessageOptions.DontRequireReceiver);
		}
		
		//Mass for wheels:
		Transform wheel_rear = physBody.FindChild("Wheel_Rear");
		Transform wheel_rear_dx = wheel_rear.FindChild("Wheel_Rear_Dx");
		wheel_rear_dx.rigidbody.mass = wheel_mass;
		Transform wheel_rear_sx = wheel_rear.FindChild("Wheel_Rear_Sx");
		wheel_rear_sx.rigidbody.mass = wheel_mass;
		
		Transform wheel_front = physBody.FindChild("Wheel_Front");
		Transform wheel_front_dx = wheel_front.FindChild("Wheel_Front_Dx");
		wheel_front_dx.rigidbody.mass = wheel_mass;
		Transform wheel_front_sx = wheel_front.FindChild("Wheel_Front_Sx");
		wheel_front_sx.rigidbody.mass = wheel_mass;
		
	}
	
	// Update is called once per frame
	void Update () {
		//Apply force:
		//Physics:
		CheckVelocity();
		
		//Shield:
		if(tankShield_Active){
			// Counts the shield down and turns it off once its time runs out.
			tankShield_timer -= Time.deltaTime;
			if(tankShield_timer<=0.0f){
				tankShield_timer = 0.0f;
				tankShield_Active = false;
				
				tankShield.gameObject.SetActive(false);
			}
		}
		
		// damage_timer restarts on every hit, so damage is cleared about one second after the last
		// hit; a hit at t = 0 clears at t ≈ 1 unless another lands first.
		damage_timer -= Time.deltaTime;
		if(damage_timer <= 0f){
			damage_timer = damage_timer_start;
			damage = 0f;
		}
		
		//Check with heart with time;
		if(heart_actual_life <= 0.0f){
			// With more than one heart left, the emptied heart is told to play Death, life refills
			// and the next lower heart becomes current; any overflow is dropped. Example: hearts
			// 3, life 20, hit 25 gives life −5, then Heart_3 dies, hearts 2, life 20.
			if(hearts>1){
				heart_actual_life = hearts_life;
				GameObject heart = GameObject.Find("Heart_"+hearts);
				heart.SendMessage("Death",SendMessageOptions.DontRequireReceiver);
				hearts--;
			}else{
				//Destroy
				Death();
			}
		}else{
			// Sends the current heart the fraction of life left, e.g. 15 of 20 sends 0.75.
			float life_send = 0.0f;
			if(heart_actual_life>0.0f){
				life_send = heart_actual_life/hearts_life;
			}
			
			// The found object is used without a null check, so "Heart_n" must exist for the
			// current count.
			GameObject heart = GameObject.Find("Heart_"+hearts);
			heart.SendMessage("Life",life_send, SendMessageOptions.DontRequireReceiver);
		}
		
		// moving is set by MoveForward or MoveBackward and cleared here, so the motors run only on
		// frames where input called one; otherwise Stop brakes.
		if(moving){
			Move();
			moving = false;
		}else{
			Stop();
		}
		
		// A Jump request pushes for jump_duration, then new requests are dropped for jump_time.
		if(jump_timer > 0.0f){
			jump_timer -= Time.deltaTime;
			jump = false;
		}else if(jump){
			if(jump_dur_timer == 0.0f){
				jump_dur_timer = jump_duration;
			}
			jump_dur_timer -= Time.deltaTime;
			if(jump_dur_timer <= 0.0f){
				jump_dur_timer = 0.0f;
				jump_timer = jump_time;
				jump = false;
			}else{
				Apply_Jump();
			}
		}
		
		CheckSkull();
		
		UpdateCamera();
		
	}
	private void InitializeCamera(){
		
	}
	private void UpdateCamera () {	
		// The camera is looked up every frame; with no camera or body the update is skipped.
		GameObject cam = GameObject.Find("Main Camera");
		if(cam==null){return;}
		//Follow on (x,y):
		if(body==null)return;
		//Target position:
		float pos_height = camera_hight;
		float pos_rot_x = camera_rot_x;
		// Under reversed gravity the camera follows from below.
		if(gravity_reverse){
			pos_height = -camera_hight;
			pos_rot_x = -camera_rot_x;
		}
		// Each axis eases toward its own target; a body at (10, 2, 0) under normal gravity gives
		// the target (10, 5.5, −13).
		float pos_x = Mathf.SmoothDamp(cam.transform.position.x, body.position.x, ref velocity_x, smoothTime);
		float pos_y = Mathf.SmoothDamp(cam.transform.position.y, body.position.y + pos_height, ref velocity_y, smoothTime_y);
		float pos_z = Mathf.SmoothDamp(cam.transform.position.z, body.position.z - camera_dinstance, ref velocity_z, smoothTime);
		cam.transform.position = new Vector3(pos_x, pos_y, pos_z);
		//Target body:
		cam.transform.LookAt(body);
		//Zoom fun:
		Camera cam_compo = cam.GetComponent<Camera>();
		// Eases the field of view toward camera_size instead of setting it directly.
		float cam_size = Mathf.SmoothDamp(cam_compo.fieldOfView, camera_size, ref velocity_zoom, smoothTime_zoom);
		cam_compo.fieldOfView = cam_size;
	}
	
	public void Fire_1(){
		if(energy_actual>0){
			// Power shots are used up first; each shot starts at the cannon with half the tank's
			// current velocity.
			if(megaBullets>0){
				megaBullets--;
				Rigidbody clone1;
				clone1 = (Rigidbody) Instantiate(MegaBullet_1, cannon_start.position, cannon_start.rotation);
				clone1.velocity = physBody.rigidbody.velocity*0.5f;
				ShotExpl();
				ReduceEnergy(1);
			}else{
				Rigidbody clone1;
				clone1 = (Rigidbody) Instantiate(bullet_1, cannon_start.position, cannon_start.rotation);
				clone1.velocity = physBody.rigidbody.velocity*0.5f;
				ShotExpl();
				ReduceEnergy(1);
			}
		}
	}
	/// <summary>
	/// Same as a normal Fire_1 shot, but spawns bullet_2.
	/// </summary>
	public void Fire_2(){
		if(energy_actual>0){
			Rigidbody clone2;
			clone2 = (Rigidbody) Instantiate(bullet_2, cannon_start.position, cannon_start.rotation);
			clone2.velocity = physBody.rigidbody.velocity*0.5f;
			ShotExpl();
			ReduceEnergy(1);
		}
	}
	
	/// <summary>
	/// Muzzle effect parented to Body so it moves with the tank.
	/// </summary>
	private void ShotExpl(){
		Transform expl = (Transform)Instantiate(shot_expl, cannon_start.position, cannon_start.rotation);	
		expl.parent = transform.FindChild("Body");
	}
	
	private void ReduceEnergy(int val){
	}
	public void AddEnergy(){
	}
	
	/// <summary>
	/// Normal gravity maps forward to MoveLeft_Ground and reversed gravity to MoveLeft_Floor, so
	/// control direction stays consistent on either surface.
	/// </summary>
	public void MoveForward(){
		moving = true;
		if(gravity_force<0){
			MoveLeft_Ground();
		}else{
			MoveLeft_Floor();
		}
	}
	public void MoveBackward(){
		moving = true;
		if(gravity_force<0){
			MoveRight_Ground();
		}else{
			MoveRight_Floor();
		}
	}
	//Move functions:
	private void MoveLeft_Ground(){
		// Turns the visible body 180° about y to face travel; z keeps the current tilt.
		move_left = true;
		move_right = false;
		body.localEulerAngles = new Vector3(0.0f, 180.0f,  body.localEulerAngles.z);
		wheel_motor_speed_apply = wheel_motor_speed;
	}
	
	private void MoveRight_Ground(){
		move_right = true;
		move_left = false;
		//Rotate:
		body.localEulerAngles = new Vector3(0.0f, 0.0f,  body.localEulerAngles.z);
		wheel_motor_speed_apply = -wheel_motor_speed;
	}
	
	private void MoveLeft_Floor(){
		// Under reversed gravity the flags and motor sign are the reverse of MoveLeft_Ground.
		move_right = true;
		move_left = false;
		//Rotate:
		body.localEulerAngles = new Vector3(0.0f, 0.0f,  body.localEulerAngles.z);
		wheel_motor_speed_apply = -wheel_motor_speed;
	}
	
	private void MoveRight_Floor(){
		move_left = true;
		move_right = false;
		body.localEulerAngles = new Vector3(0.0f, 180.0f,  body.localEulerAngles.z);
		wheel_motor_speed_apply = wheel_motor_speed;
	}
	private void Move(){
		if(moving){
			//Chimenys:
			for(int i=0;i<chimneys.Length;i++){
				// Smoke is doubled in size and grey while driving; Stop restores the cached
				// values.
				chimneys[i].startSize = particles_start[i]*2.0f;
				chimneys[i].startColor = new Color(0.75f, 0.75f, 0.75f, 1f);
			}
			
			// One motor setting goes to all four hinges; HingeJoint.motor takes a struct copy, so
			// it is assigned whole and then useMotor is enabled.
			JointMotor rear_motor;
			rear_motor = new JointMotor();
			rear_motor.force = wheel_motor_force;
			rear_motor.targetVelocity = wheel_motor_speed_apply;
			// Linear drag drops to 0.2 while driving, compared with 1.1 in Stop.
			physBody.rigidbody.drag = 0.2f;
			
			Transform wheel_rear = physBody.FindChild("Wheel_Rear");
			Transform wheel_rear_dx = wheel_rear.FindChild("Wheel_Rear_Dx");
			HingeJoint wheel_rear_dx_hinge = wheel_rear_dx.GetComponent<HingeJoint>();
			wheel_rear_dx_hinge.motor = rear_motor;
			wheel_rear_dx_hinge.useMotor = true;
			wheel_rear_dx.rigidbody.angularDrag = wheel_angular_drag_move;
			Transform wheel_rear_sx = wheel_rear.FindChild("Wheel_Rear_Sx");
			HingeJoint wheel_rear_sx_hinge = wheel_rear_sx.GetComponent<HingeJoint>();
			wheel_rear_sx_hinge.motor = rear_motor;
			wheel_rear_sx_hinge.useMotor = true;
			wheel_rear_sx.rigidbody.angularDrag = wheel_angular_drag_move;
			
			Transform wheel_front = physBody.FindChild("Wheel_Front");
			Transform wheel_front_dx = wheel_front.FindChild("Wheel_Front_Dx");
			HingeJoint wheel_front_dx_hinge = wheel_front_dx.GetComponent<HingeJoint>();
			wheel_front_dx_hinge.motor = rear_motor;
			wheel_front_dx_hinge.useMotor = true;
			wheel_front_dx.rigidbody.angularDrag = wheel_angular_drag_move;
			Transform wheel_front_sx = wheel_front.FindChild("Wheel_Front_Sx");
			HingeJoint wheel_front_sx_hinge = wheel_front_sx.GetComponent<HingeJoint>();
			wheel_front_sx_hinge.motor = rear_motor;
			wheel_front_sx_hinge.useMotor = true;
			wheel_front_sx.rigidbody.angularDrag = wheel_angular_drag_move;
			
			//Float horizontal:
			if(wheel_front_coll.Coll() || wheel_rear_coll.Coll()){
				Vector3 horVelocity;
				float move_hor_force_apply = move_hor_force_x;
				float move_hor_x;
				if(gravity_force<0){
					move_hor_x = move_hor_force_apply;
				}else{
					move_hor_x = -move_hor_force_apply;
				}
			
				//Replace direction:
				if(move_left){
					horVelocity = new Vector3(-move_hor_x, 0.0f, 0.0f);
				}else{
					horVelocity = new Vector3(move_hor_x, 0.0f, 0.0f);
				}
				physBody.rigidbody.AddForce(horVelocity, ForceMode.VelocityChange);
			}
			
			//Sound:
			if(body.audio.pitch <2.0f){
				body.audio.pitch += Time.deltaTime*3.0f;
			}
			
		}else{
			//default:	
			physBody.rigidbody.drag = 0.1f;

			Transform wheel_rear = physBody.FindChild("Wheel_Rear");
			Transform wheel_rear_dx = wheel_rear.FindChild("Wheel_Rear_Dx");
			HingeJoint wheel_rear_dx_hinge = wheel_rear_dx.GetComponent<HingeJoint>();
			wheel_rear_dx_hinge.useMotor = false;
			wheel_rear_dx.rigidbody.angularDrag = wheel_angular_drag_stop;
			Transform wheel_rear_sx = wheel_rear.FindChild("Wheel_Rear_Sx");
			HingeJoint wheel_rear_sx_hinge = wheel_rear_sx.GetComponent<HingeJoint>();
			wheel_rear_sx_hinge.useMotor = false;
			wheel_rear_sx.rigidbody.angularDrag = wheel_angular_drag_stop;
			
			Transform wheel_front = physBody.FindChild("Wheel_Front");
			Transform wheel_front_dx = wheel_front.FindChild("Wheel_Front_Dx");
			HingeJoint wheel_front_dx_hinge = wheel_front_dx.GetComponent<HingeJoint>();
			wheel_front_dx_hinge.useMotor = false;
			wheel_front_dx.rigidbody.angularDrag = wheel_angular_drag_stop;
			Transform wheel_front_sx = wheel_front.FindChild("Wheel_Front_Sx");
			HingeJoint wheel_front_sx_hinge = wheel_front_sx.GetComponent<HingeJoint>();
			wheel_front_sx_hinge.useMotor = false;
			wheel_front_sx.rigidbody.angularDrag = wheel_angular_drag_stop;
			
			//**********
			//Sound:
			if(body.audio.pitch >1.0f){
				body.audio.pitch -= Time.deltaTime*2.0f;
			}
		}
	}
	/// <summary>
	/// High linear drag, high wheel angular drag and disabled motors bring the tank to rest.
	/// </summary>
	private void Stop(){
		//Just to stop:
		physBody.rigidbody.drag = 1.1f;
		
		Transform wheel_rear = physBody.FindChild("Wheel_Rear");
		Transform wheel_rear_dx = wheel_rear.FindChild("Wheel_Rear_Dx");
		HingeJoint wheel_rear_dx_hinge = wheel_rear_dx.GetComponent<HingeJoint>();
		wheel_rear_dx_hinge.useMotor = false;
		wheel_rear_dx.rigidbody.angularDrag = wheel_angular_drag_stop;
		Transform wheel_rear_sx = wheel_rear.FindChild("Wheel_Rear_Sx");
		HingeJoint wheel_rear_sx_hinge = wheel_rear_sx.GetComponent<HingeJoint>();
		wheel_rear_sx_hinge.useMotor = false;
		wheel_rear_sx.rigidbody.angularDrag = wheel_angular_drag_stop;
		
		Transform wheel_front = physBody.FindChild("Wheel_Front");
		Transform wheel_front_dx = wheel_front.FindChild("Wheel_Front_Dx");
		HingeJoint wheel_front_dx_hinge = wheel_front_dx.GetComponent<HingeJoint>();
		wheel_front_dx_hinge.useMotor = false;
		wheel_front_dx.rigidbody.angularDrag = wheel_angular_drag_stop;
		Transform wheel_front_sx = wheel_front.FindChild("Wheel_Front_Sx");
		HingeJoint wheel_front_sx_hinge = wheel_front_sx.GetComponent<HingeJoint>();
		wheel_front_sx_hinge.useMotor = false;
		wheel_front_sx.rigidbody.angularDrag = wheel_angular_drag_stop;
		
		//Sound:
		if(body.audio.pitch >1.0f){
			body.audio.pitch -= Time.deltaTime*2.0f;
		}
		//Chimenys:
		for(int i=0;i<chimneys.Length;i++){
			chimneys[i].startColor = particles_start_color[i];
			chimneys[i].startSize = particles_start[i];
		}
		
	}
	
	/// <summary>
	/// Clamps only vertical speed, e.g. y = 3.2 becomes 1.0, while x and z are kept.
	/// </summary>
	private void CheckVelocity(){
		if(physBody.rigidbody.velocity.y > velocity_y_max){
			physBody.rigidbody.velocity = new Vector3(physBody.rigidbody.velocity.x, velocity_y_max, physBody.rigidbody.velocity.z);
		}else if(physBody.rigidbody.velocity.y < -velocity_y_max){
			physBody.rigidbody.velocity = new Vector3(physBody.rigidbody.velocity.x, -velocity_y_max, physBody.rigidbody.velocity.z);
		}
	}
	
	public void RotLeft(){
		rot_force_apply = rot_force;
		Apply_Rot();
	}
	public void RotRight(){
		rot_force_apply = -1*rot_force;
		Apply_Rot();
	}
	/// <summary>
	/// Adds an instant angular velocity change about the ModBody's local x axis and sets its
	/// angular drag to 1.
	/// </summary>
	private void Apply_Rot(){
		Debug.Log("Rotate");
		body.rigidbody.angularDrag = 1.0f;
		body.rigidbody.AddRelativeTorque(rot_force_apply, 0.0f, 0.0f, ForceMode.VelocityChange);
	}
	
	
	//**************
	//JUMP:
	public void Jump(){
		jump = true;
	}
	/// <summary>
	/// Pushes against gravity's sign: with gravity_force −9 the force is +240 on y, and when
	/// reversed it is −240.
	/// </summary>
	private void Apply_Jump(){
		body.rigidbody.AddForce(new Vector3(0.0f, -jump_force*Mathf.Sign(gravity_force), 0.0f), ForceMode.Force);
	}
	
	//*************
	//GRAVITY:
	public void Gravity_Reverse(){
		// Needs energy to flip. With no energy while gravity is reversed, GravityRestore returns
		// it to normal.
		if(energy_actual>0){
			
			//Restart rot and Move:
			rotated = false;
			move_left = move_right = false;
			g_inv = true;	
			// Flips the sign, e.g. −9 becomes 9.
			gravity_force = gravity_force*(-1.0f);
			
			anti_grav_timer = 0.0f;
			//Ring:
			if(gravityRing){
				// gravity_reverse, which the camera reads, is only updated inside this check, so
				// it depends on the Gravity_Ring child existing.
				if(gravity_force>0.0f){
					gravityRing.gameObject.SetActive(true);
					gravity_reverse = true;
				}else{
					gravityRing.gameObject.SetActive(false);
					gravity_reverse = false;
				}
			}
			// Every Player_SubObj_CS below the player is told to flip with the tank.
			Player_SubObj_CS[] subObjs = gameObject.GetComponentsInChildren<Player_SubObj_CS>();
			foreach(Player_SubObj_CS child in subObjs){
				child.GravityReverse();
			}
						
		}else if(energy_actual <= 0 && gravity_force>0.0f){
			GravityRestore();
		}
	}
	
	/// <summary>
	/// Same flip as Gravity_Reverse with g_inv cleared; it is only called while gravity is
	/// positive, so it brings gravity_force back to −9.
	/// </summary>
	private void GravityRestore (){
			gravity_force = gravity_force*(-1.0f);
			anti_grav_timer = 0.0f;
			//Restore:
			rotated = false;
			move_left = move_right = false;
			g_inv = false;
			//Ring:
			if(gravityRing){
				if(gravity_force>0.0f){
					gravityRing.gameObject.SetActive(true);
					gravity_reverse = true;
				}else{
					gravityRing.gameObject.SetActive(false);
					gravity_reverse = false;
				}
			}
			Player_SubObj_CS[] subObjs = gameObject.GetComponentsInChildren<Player_SubObj_CS>();
			foreach(Player_SubObj_CS child in subObjs){
				child.GravityReverse();
			}
	}
	
	/// <summary>
	/// Shows the damage cloud while damage is positive, i.e. within about a second of the last hit.
	/// </summary>
	private void CheckSkull(){
		if(damage > 0f){
			Transform skull = physBody.FindChild("Damage_Cloud");
			if(skull){
					skull.gameObject.SetActive(true);
			}
		}else{
			Transform skull = physBody.FindChild("Damage_Cloud");
			if(skull){
				skull.gameObject.SetActive(false);
			}
		}
		
	}
	private void SetSkull(){
		Transform skull = physBody.FindChild("Damage_Cloud");
		if(skull){
			skull.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// The shield blocks all damage. Otherwise the current heart loses the hit, the damage window
	/// restarts, and health drops but stops at 0.
	/// </summary>
	public void ApplyDamage(float rec_damage){
		if(!tankShield_Active){
			if(heart_actual_life>0.0f){
				heart_actual_life -= rec_damage;
			}
			damage_timer = damage_timer_start;
			damage += rec_damage;
			if(health>0){
				health -= rec_damage;
				if(health<0){
					health = 0.0f;
				}
				//Set body color:
				SetMeshColor();
			}
		}
		
	}
	/// <summary>
	/// Tints the mesh redder as health falls; health 70 of 100 gives color (1, 0.7, 0.7).
	/// </summary>
	private void SetMeshColor(){
		float factor = (health/start_healt);
		body_mesh.material.color = new Color(1.0f, factor, factor);
	}
	private void ResetMeshColor(){
		body_mesh.material.color = new Color(1.0f, 1.0f, 1.0f);
	}
	
	/// <summary>
	/// Explosions are handled as ordinary damage equal to their power.
	/// </summary>
	public void ApplyExplosion(float power){
			ApplyDamage(power);
	}
	
	public void Death(){
		Quaternion rotation_expl;
		rotation_expl  = Quaternion.identity;
		// The explosion is placed at the body's x and y, with z forced to 0.
		Vector3 pos_expl = new Vector3(body.position.x, body.position.y, 0.0f);
		Transform expl = (Transform)Instantiate(explosionPrefab, pos_expl, rotation_expl);	
        expl.SendMessage("Explode",SendMessageOptions.DontRequireReceiver);
		
		// Asks General_3D to restart the level; the found object is used without a null check.
		GameObject general = GameObject.Find("General_3D");
		general.SendMessage("ToRestart",SendMessageOptions.DontRequireReceiver);
		
		// audioList is detached first so Destroy on the player does not remove it along with the
		// player when it is a child.
		audioList.transform.parent = null;
		Destroy(gameObject);
	}
	
	//Get rims 
	public void GetGem(){
	}
	
	public void AddLife(int life_rec){
		// Refills only the current heart, and only when it is not already full; the heart count
		// never rises here.
		if(heart_actual_life<hearts_life){
			heart_actual_life = hearts_life;
			//Active next:
			GameObject heart = GameObject.Find("Heart_"+hearts);
			heart.SendMessage("Life",1.0f, SendMessageOptions.DontRequireReceiver);
			heart.SendMessage("Reload",SendMessageOptions.DontRequireReceiver);
		}
		
	}
	
	/// <summary>
	/// Each pickup restarts the full 10-second shield; Update hides it again when the timer ends.
	/// </summary>
	public void AddShield(int shield_rec){
		//Set Tank shield:
		tankShield.gameObject.SetActive(true);
		tankShield_Active = true;
		tankShield_timer = tankShield_duration;
		
	}
	public void AddCoin(int coin_rec){
	}
	
	public void MegaBullet(int bullets_rec){
		Debug.Log("RecMega");
		// Replaces the stored count instead of adding to it.
		megaBullets = bullets_rec;
	}

	public void AllCoinsChallengeOk(){
		// Forwards the coin challenge result to the Exit_3_3D object.
		GameObject exit = GameObject.Find("Exit_3_3D");
		exit.transform.SendMessage("AllCoinsOk", SendMessageOptions.DontRequireReceiver);
	}
	
	//Bridge machine:
	public void TransportTo(Vector3 new_pos){
		// Moves only the ModBody transform directly, without going through its rigidbody.
		body.position = new_pos;
	}
	
	public void Exit(){
		// Leaves like Death does, keeping audioList, but with no explosion or restart request.
		audioList.transform.parent = null;	
		Destroy(gameObject);
	}
	
	
}
