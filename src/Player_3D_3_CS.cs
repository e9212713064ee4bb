/*
 * Drives a player tank made of a physics body named "Body", four hinge-jointed wheels and a model
 * child named "ModBody", together with its camera, weapons, health and gravity flips. Start caches
 * the child transforms, sets the wheel masses, saves the chimney particle defaults and sends
 * reload times to the UI fire buttons. Each Update clamps vertical speed, runs the shield and
 * damage timers, tints the body by health, turns keys into movement requests and button messages,
 * then powers or brakes the wheels, runs the jump, shows the damage cloud and moves the camera.
 * Other objects call the public methods to move, fire, hurt or reward the tank. The sign of
 * gravity_force chooses the movement helpers, the jump direction and the gravity ring state.
 */
using UnityEngine;

public class Player_3D_3_CS : MonoBehaviour {
	
	/// <summary>
	/// Renderer whose material colour Update rewrites every frame to show health.
	/// </summary>
	public MeshRenderer body_mesh;
	
	/// <summary>
	/// Only the sign is read here: negative is the normal side, positive is reversed.
	/// Gravity_Reverse and GravityRestore each multiply it by -1.
	/// </summary>
	private float gravity_force = -9f;
	/// <summary>
	/// Tells UpdateCamera to mirror its height offset. It is set only inside the gravityRing check,
	/// so it changes only when that child was found.
	/// </summary>
	private bool gravity_reverse = false;
	
	private float rot_force = 0.8f;
	/// <summary>
	/// Signed torque for Apply_Rot: +0.8 from RotLeft and -0.8 from RotRight.
	/// </summary>
	private float rot_force_apply;
	
	private float wheel_motor_speed = 1300f;
	/// <summary>
	/// Signed hinge motor target, +1300 or -1300, chosen by the four movement helpers before Move
	/// reads it.
	/// </summary>
	private float wheel_motor_speed_apply;
	private float wheel_motor_force = 0.05f;
	/// <summary>
	/// Wheel angular drag while driving (0.7) and while braking (30).
	/// </summary>
	private float wheel_angular_drag_move = 0.7f;
	private float wheel_angular_drag_stop = 30f;
	
	private float physBody_angular_drag = 5f;
	
	private float wheel_mass = 0.3f;
	
	private float move_hor_force_x = 0.5f;
	
	/// <summary>
	/// CheckVelocity keeps Body's vertical speed within -1 to +1.
	/// </summary>
	private float velocity_y_max = 1f;
	
	/// <summary>
	/// The jump flag is raised by Jump. jump_dur_timer counts down the 0.4 s push, and jump_timer
	/// counts down the 1 s pause that follows it.
	/// </summary>
	private bool jump;
	private float jump_timer;
	private float jump_force = 240f;
	private float jump_time = 1f;
	private float jump_dur_timer = 0f;
	private float jump_duration = 0.4f;
	
	/// <summary>
	/// SmoothDamp velocity state for the camera axes. It must persist between frames, so it is kept
	/// in fields.
	/// </summary>
	private float velocity_x = 0.0F;
	private float velocity_y = 0.0F;
	private float velocity_z = 0.0F;
	
	/// <summary>
	/// Camera offset from the body: 3.5 up and 13 back on z. The height is negated while gravity is
	/// reversed.
	/// </summary>
	private float camera_hight = 3.5f;
	private float camera_dinstance = 13f;
	private float camera_rot_x = 11f;
	
	/// <summary>
	/// Smoothing times: 0.3 s for camera x and z, and 0.4 s for y and for zoom.
	/// </summary>
	private float smoothTime = 0.3F;
	private float velocity_rot_x = 0.0F;
	
	private float smoothTime_y = 0.4F;
	
	private float velocity_zoom = 0.0F;
	private float smoothTime_zoom = 0.4F;
	
	/// <summary>
	/// Movement request for the current frame. MoveForward and MoveBackward set it, and Update
	/// clears it after calling Move.
	/// </summary>
	private bool moving = false;
	
	/// <summary>
	/// Rigidbody prefabs fired from cannon_start: bullet_1 by Fire_1, bullet_2 by Fire_2, and
	/// MegaBullet_1 by Fire_1 while megaBullets remain.
	/// </summary>
	public Rigidbody bullet_1;
	public Rigidbody bullet_2;
	public Rigidbody MegaBullet_1;
	
	public Transform explosionPrefab;
	
	public Transform shot_expl;
	
	public int energy_num = 6;
	/// <summary>
	/// Both firing and gravity reversal require this to be above zero. It starts at energy_num.
	/// </summary>
	private int energy_actual;
	
	/// <summary>
	/// Reset to zero at every gravity flip.
	/// </summary>
	private float anti_grav_timer = 0f;
	public float anti_grav_time = 10f;
	
	private Transform cannon_start;
	
	private Transform gravityRing;
	private Transform tankShield;
	
	private bool tankShield_Active = false;
	private float tankShield_timer = 0f;
	private float tankShield_duration = 10f;
	
	private float health_timer;
	public float start_healt = 100f;
	/// <summary>
	/// ApplyDamage floors this at 0, and Update calls Death once it reaches 0.
	/// </summary>
	private float health = 100f;
	private float health_self_damage_time = 20f;
	
	private float health_pre_death_timer = 1f;
	private float health_pre_death_time = 1f;
	/// <summary>
	/// Direction of the low-health tint pulse: true while the green and blue channels are rising.
	/// </summary>
	private bool health_pre_death_up = true;
	
	/// <summary>
	/// Sum of recent hits. Each unshielded hit restarts the 1 s damage_timer, so the sum clears
	/// only after a full second with no hits. While it is above zero, CheckSkull shows the damage
	/// cloud.
	/// </summary>
	private float damage = 0f;
	private float damage_timer = 1f;
	private float damage_timer_start = 1f;
	
	private GameObject audioList;
	
	/// <summary>
	/// The camera's starting field of view and the field of view being aimed for. Zoom toggles the
	/// target between that value and 2.3 times it, for example 60 and 138.
	/// </summary>
	private float norm_camera_size = 4f;
	private float camera_size = 4f;
	
	private int player_selected = 0;
	
	public ParticleSystem[] chimneys;
	/// <summary>
	/// Per-chimney starting size and colour, saved so Stop can restore what Move changes.
	/// </summary>
	private float[] particles_start;
	private Color[] particles_start_color;
	
	private float body_angle_y = 0f;
	
	private bool forward_move;
	private bool backward_move;
	private bool rotated = false;
	private bool move_left = false;
	private bool move_right = false;
	/// <summary>
	/// Set true by Gravity_Reverse and false by GravityRestore.
	/// </summary>
	private bool g_inv = false;
	
	private Transform physBody;
	private Transform body;
	
	private bool rot_r = true;
	
	private GameObject button_fire_1;
	private GameObject button_fire_2;
	private GameObject button_fire_gravity;
	
	/// <summary>
	/// Reload times in seconds, sent to the matching UI buttons in Start.
	/// </summary>
	private float time_to_reload_fire_1 = 1.5f;
	private float time_to_reload_fire_2 = 1.5f;
	private float time_to_reload_gravity = 1f;
	
	/// <summary>
	/// Ground contact sensors. Move pushes the body sideways only while at least one of them
	/// reports Coll().
	/// </summary>
	public GearGroundColl_CS wheel_front_coll;
	public GearGroundColl_CS wheel_rear_coll;
	
	void Start () {
		
		// Caps rendering at 60 frames per second. The time-based movement, jump and tint steps
		// below depend on Time.deltaTime.
		Application.targetFrameRate = 60;
		
		// The arrays are sized to chimneys so that index i matches between the saved defaults and
		// the live particle systems.
		particles_start = new float[chimneys.Length];
		particles_start_color = new Color[chimneys.Length];
		
		for (int i = 0; i < chimneys.Length; i++)
		{
			particles_start[i] = chimneys[i].startSize;
			particles_start_color[i] = chimneys[i].startColor;
		}
		
		// The rest of the script assumes the "Body" and "ModBody" children exist; physBody and
		// body are used without null checks.
		physBody = transform.FindChild ("Body");
		body = physBody.FindChild ("ModBody");
		
		GameObject mainCamera = GameObject.Find ("Main Camera");
		Camera cam_comp = mainCamera.GetComponent<Camera>();
		// The field of view is captured before any zooming, so it serves as the reference for both
		// zoom levels.
		norm_camera_size = cam_comp.fieldOfView;
		camera_size = norm_camera_size;
			
		name = "Player";
		
		//variables iniciales
		energy_actual = energy_num;
		// Working values are taken from the inspector settings at startup.
		rot_force_apply = rot_force;
		health = start_healt;
		
		player_selected = PlayerPrefs.GetInt ("tank_selected");
		
		cannon_start = body.FindChild ("Cannon_Start");
		
		// Angular drag of 5 on the physical body damps its spinning.
		physBody.rigidbody.angularDrag = physBody_angular_drag;
		
			
		Transform damageCloud = physBody.FindChild ("Damage_Cloud");
		// Optional children are hidden only if present, so a tank without a damage cloud, ring or
		// shield still starts.
		if (damageCloud)
		{
			damageCloud.gameObject.SetActive (false);
		}
		
		gravityRing = body.FindChild ("Gravity_Ring");
		if (gravityRing)
		{
			gravityRing.gameObject.SetActive (false);
		}
		
		tankShield = body.FindChild ("TankShield");
		if (tankShield)
		{
			tankShield.gameObject.SetActive (false);
		}
		
		// Kept so that Death and Exit can detach it before this object is destroyed.
		audioList = GameObject.Find ("AudioList");
		
		//variables iniciales:
		body_angle_y = body.localEulerAngles.y;
		
		
		//button_fire_1:
		button_fire_1 = GameObject.Find ("Button_Fire_1");
		// DontRequireReceiver lets a button without a SetReloadTimer handler ignore the message
		// without raising an error.
		if (button_fire_1)
		{
			button_fire_1.SendMessage ("SetReloadTimer", time_to_reload_fire_1, SendMessageOptions.DontRequireReceiver);
		}
		
		button_fire_2 = GameObject.Find ("Button_Fire_2");
		if (button_fire_2)
		{
			button_fire_2.SendMessage ("SetReloadTimer", time_to_reload_fire_2, SendMessageOptions.DontRequireReceiver);
		}
		
		button_fire_gravity = GameObject.Find ("Button_Gravity");
		if (button_fire_gravity)
		{
			button_fire_gravity.SendMessage ("SetReloadTimer", time_to_reload_gravity, SendMessageOptions.DontRequireReceiver);
		}
		
		
		//ARRUGLOS A LAS RUEDAS, (la mas pesada es la de atras, pero debe ser la mas ligera...)
		Transform wheelRear = physBody.FindChild ("Wheel_Rear");
		// All four wheels get the same mass of 0.3.
		Transform wheelRear_dx = wheelRear.FindChild ("Wheel_Rear_Dx");
		wheelRear_dx.rigidbody.mass = wheel_mass;
		Transform wheelRear_sx = wheelRear.FindChild ("Wheel_Rear_Sx");
		wheelRear_sx.rigidbody.mass = wheel_mass;
		
		Transform wheelFront = physBody.FindChild ("Wheel_Front");
		Transform wheelFront_dx = wheelFront.FindChild ("Wheel_Front_Dx");
		wheelFront_dx.rigidbody.mass = wheel_mass;
		Transform wheelFront_sx = wheelFront.FindChild ("Wheel_Front_Sx");
		wheelFront_sx.rigidbody.mass = wheel_mass;
	}
	
	void Update () {
		CheckVelocity ();
		
		// The shield counts down in real frame time and hides itself when it reaches zero.
		if (tankShield_Active)
		{
			tankShield_timer -= Time.deltaTime;
			if (tankShield_timer <= 0f)
			{
				tankShield_timer = 0f;
				tankShield_Active = false;
				tankShield.gameObject.SetActive (false);
			}
		}
		
		//DM EL DAÑ IRA BAJANDO LENTAMENTE:
		damage_timer -= Time.deltaTime;
		
		// Once a second passes with no unshielded hit, the accumulated damage clears and the
		// damage cloud will hide.
		if (damage_timer <= 0f)
		{
			damage_timer = damage_timer_start;
			damage = 0f;
		}
		
		//cambia el color segun su poco de vida:
		if (health < start_healt*0.8f)
		{
			// Below 80% health the green and blue channels pulse. They rise at 2 per second up to
			// 1, then fall at 2 per second to health/start_healt, then rise again. At 50 of 100
			// health the tint swings between 1 and 0.5, about 0.25 s each way.
			if (health_pre_death_up)
			{
				float tint = body_mesh.material.color.g + (2f * Time.deltaTime);
				if (tint > 1f)
				{
					tint = 1f;
					health_pre_death_up = false;
				}
				
				body_mesh.material.color = new Color (1f, tint, tint);
			}
			else
			{
				//da paso a una variable 0 - 1.
				float health_ratio = health / start_healt;
				
				float tint = body_mesh.material.color.g - (2f * Time.deltaTime);
				if (tint < health_ratio)
				{
					tint = health_ratio;
					health_pre_death_up = true;
				}
				
				body_mesh.material.color = new Color (1f, tint, tint);
			}
		}
		else
		{
			// At 80% health or more the tint is fixed at the health ratio. For example, 90 of 100
			// gives the colour (1, 0.9, 0.9).
			float tint = health / start_healt;
			body_mesh.material.color = new Color (1f, tint, tint);
			health_pre_death_up = true;
		}
		
		// Destroy is deferred to the end of the frame, so the rest of this Update still runs after
		// Death.
		if (health <= 0f)
		{
			Death ();
		}
		
		
		//codigos saladines:
		if(Input.GetKey(KeyCode.LeftArrow) || Input.GetAxis("Horizontal") < -0.5)
		{
				// Left arrow or an axis below -0.5 calls MoveForward. It is checked first, so it
				// wins when both directions are pressed.
				MoveForward ();
		}
		else if(Input.GetKey(KeyCode.RightArrow) || Input.GetAxis("Horizontal") > 0.5)
		{
				// Right arrow or an axis above 0.5 calls MoveBackward.
				MoveBackward ();
		}
		
		// The else-if chain forwards at most one fire action per frame. The press goes to the
		// button object instead of calling Fire_1 or Gravity_Reverse directly. A timeScale of 0.1
		// or less, as when paused, blocks it.
		if (Input.GetKeyDown(KeyCode.Alpha1) || Input.GetKeyDown(KeyCode.UpArrow))
		{
			if (button_fire_gravity && Time.timeScale > 0.1f)
			{
				button_fire_gravity.SendMessage ("Fire", SendMessageOptions.DontRequireReceiver);
			}
		}
		else if (Input.GetKeyDown(KeyCode.Alpha2) || Input.GetKeyDown(KeyCode.Space))
		{
			if (button_fire_1 && Time.timeScale > 0.1f)
			{
				button_fire_1.SendMessage ("Fire", SendMessageOptions.DontRequireReceiver);
			}
		}
		else if (Input.GetKeyDown(KeyCode.Alpha3) || Input.GetKeyDown(KeyCode.LeftControl))
		{
			if (button_fire_2 && Time.timeScale > 0.1f)
			{
				button_fire_2.SendMessage ("Fire", SendMessageOptions.DontRequireReceiver);
			}
		}
		
		// The exact float comparison holds because camera_size is only ever assigned
		// norm_camera_size or norm_camera_size * 2.3.
		if (Input.GetKeyDown (KeyCode.Z) && Time.timeScale > 0.1f)
		{
			if (camera_size == norm_camera_size)
			{
				camera_size = norm_camera_size * 2.3f;
			}
			else
			{
				camera_size = norm_camera_size;
			}
		}
		
		
		// Motors stay on only for frames in which a movement request arrived. Any frame without
		// one runs Stop and brakes the wheels.
		if (moving)
		{
			Move ();
			moving = false;
		}
		else
		{
			Stop ();
		}
		
		// A Jump request pushes for jump_duration, then new requests are dropped for jump_time.
		if (jump_timer > 0f)
		{
			// During the cooldown, every Jump request is discarded each frame.
			jump_timer -= Time.deltaTime;
			jump = false;
		}
		else if (jump)
		{
			// A zero duration timer marks the start of a new push. At 60 fps the 0.4 s push
			// applies force for about 24 frames.
			if (jump_dur_timer == 0f)
			{
				jump_dur_timer = jump_duration;
			}
			jump_dur_timer -= Time.deltaTime;
			if (jump_dur_timer <= 0f)
			{
				jump_dur_timer = 0f;
				jump_timer = jump_time;
				jump = false;
			}
			else
			{
				Apply_Jump ();
			}
		}
		
		// Runs after the damage timer step, so the cloud's visibility matches this frame's damage
		// value.
		CheckSkull ();
		
		UpdateCamera();
	}
	
	private void InitializeCamera()
	{
	}
	
	private void UpdateCamera()
	{
		// The camera is looked up by name every frame. If it or the model is missing, the update
		// is skipped.
		GameObject mainCamera = GameObject.Find ("Main Camera");
		if (mainCamera == null)
		{
			return;
		}
		
		if (body == null)
		{
			return;
		}
		
		//save velocity y
		float wanted_y = camera_hight;
		float wanted_rot_x = camera_rot_x;
		
		// Reversed gravity puts the camera below the tank instead of above it.
		if (gravity_reverse)
		{
			wanted_y = -camera_hight;
			wanted_rot_x = -camera_rot_x;
		}
		
		// Each axis eases toward its target separately, using the velocity fields kept between
		// frames. The target is the body position plus (0, ±3.5, -13).
		float nextPosX = Mathf.SmoothDamp(mainCamera.transform.position.x, body.position.x, ref velocity_x, smoothTime);
		float nextPosY = Mathf.SmoothDamp(mainCamera.transform.position.y, body.position.y+wanted_y, ref velocity_y, smoothTime_y);
		float nextPosZ = Mathf.SmoothDamp(mainCamera.transform.position.z, body.position.z-camera_dinstance, ref velocity_z, smoothTime);
		
		mainCamera.transform.position = new Vector3(nextPosX, nextPosY, nextPosZ);
		
		// The camera turns to face the model after it moves, so the view stays centred.
		mainCamera.transform.LookAt(body);
		
		Camera cam = mainCamera.GetComponent<Camera>();
		// Field of view eases toward camera_size, so a zoom toggle animates over about 0.4 s.
		float newZoom = Mathf.SmoothDamp(cam.fieldOfView, camera_size, ref velocity_zoom, smoothTime_zoom);
		
		cam.fieldOfView = newZoom;
	}
	
	/// <summary>
	/// Public zoom setters ignored while timeScale is 0.1 or less.
	/// </summary>
	public void ZoomIn()
	{
		if (Time.timeScale > 0.1f)
		{
			camera_size = norm_camera_size;
		}
	}
	
	public void ZoomOut()
	{
		if (Time.timeScale > 0.1f)
		{
			camera_size = norm_camera_size * 2.3f;
		}
	}
	
	//control de los fire:
	public void Fire_1()
	{
		// No shot is made without energy. While megaBullets is above zero, each Fire_1 uses one
		// MegaBullet_1 and then falls back to bullet_1.
		if (energy_actual > 0)
		{
			if (megaBullets > 0)
			{
				megaBullets--;
				Rigidbody bullet = (Rigidbody)Instantiate(MegaBullet_1, cannon_start.position, cannon_start.rotation);
				// The projectile starts with half of the body's current velocity.
				bullet.velocity = physBody.rigidbody.velocity * 0.5f;
				
				//brilllo shot:
				ShotExpl();
				
				ReduceEnergy (1);
			}
			else
			{
				Rigidbody bullet = (Rigidbody)Instantiate(bullet_1, cannon_start.position, cannon_start.rotation);
				bullet.velocity = physBody.rigidbody.velocity * 0.5f;
				
				//brilllo shot:
				ShotExpl();
				
				ReduceEnergy (1);
			}
		}
	}
	
	/// <summary>
	/// Same energy check and launch as Fire_1, but with bullet_2 and no mega ammo.
	/// </summary>
	public void Fire_2()
	{
		if (energy_actual > 0)
		{
			Rigidbody bullet = (Rigidbody)Instantiate(bullet_2, cannon_start.position, cannon_start.rotation);
			bullet.velocity = physBody.rigidbody.velocity * 0.5f;
			
			//brilllo shot:
			ShotExpl();
			
			ReduceEnergy (1);
		}
	}
	
	private void ShotExpl () 
	{
		Transform newExpl = (Transform) Instantiate(shot_expl, cannon_start.position, cannon_start.rotation);
		// The flash is parented to Body so it travels with the tank.
		newExpl.parent = transform.FindChild ("Body");
	}
	
	private void ReduceEnergy(int val)
	{
	}
	
	public void AddEnergy()
	{
	}
	
	/// <summary>
	/// Sets the frame's movement request. The helper chosen depends on the gravity side: normal
	/// gravity uses the Ground helper, reversed uses the Floor helper.
	/// </summary>
	public void MoveForward()
	{
		moving = true;
		if (gravity_force < 0f)
		{
			MoveLeft_Ground();
		}
		else
		{
			MoveLeft_Floor();
		}
	}
	
	public void MoveBackward()
	{
		moving = true;
		if (gravity_force < 0f)
		{
			MoveRight_Ground();
		}
		else
		{
			MoveRight_Floor();
		}
	}
	
	/// <summary>
	/// Normal-gravity left: faces the model 180° in yaw, targets +1300 on the motor, and marks
	/// move_left.
	/// </summary>
	private void MoveLeft_Ground ()
	{
		move_left = true;
		move_right = false;
		
		
		//rotar body
		body.localEulerAngles = new Vector3 (0f, 180f, body.localEulerAngles.z);
		
		//girar las ruedas
		wheel_motor_speed_apply = wheel_motor_speed;
	}
	
	private void MoveRight_Ground()
	{
		move_right = true;
		move_left = false;
		
		//rotar body
		body.localEulerAngles = new Vector3 (0f, 0f, body.localEulerAngles.z);
		
		//girar las ruedas
		wheel_motor_speed_apply = -wheel_motor_speed;
	}
	
	/// <summary>
	/// The reversed-gravity counterpart swaps the facing, the motor sign and the move flags
	/// compared with MoveLeft_Ground.
	/// </summary>
	private void MoveLeft_Floor ()
	{
		move_right = true;
		move_left = false;
		
		//rotar body
		body.localEulerAngles = new Vector3 (0f, 0f, body.localEulerAngles.z);
		
		wheel_motor_speed_apply = -wheel_motor_speed;
	}
	
	private void MoveRight_Floor ()
	{
		move_left = true;
		move_right = false;
		
		//rotar body
		body.localEulerAngles = new Vector3 (0f, 180f, body.localEulerAngles.z);
		
		wheel_motor_speed_apply = wheel_motor_speed;
	}
	
	/// <summary>
	/// Enlarges and greys the chimney smoke, then drives all four wheel hinges with the same motor
	/// at force 0.05 and lowers drag for travel.
	/// </summary>
	private void Move()
	{
		if (moving)
		{
			for (int i = 0; i < chimneys.Length; i++)
			{
				chimneys[i].startSize = particles_start[i] * 2;
				chimneys[i].startColor = new Color (0.75f, 0.75f, 0.75f, 1f);
			}
		
			// JointMotor is a struct, so each assignment to a hinge's motor copies these settings.
			JointMotor newMotorTest;
			newMotorTest = new JointMotor();
			newMotorTest.force = wheel_motor_force;
			newMotorTest.targetVelocity = wheel_motor_speed_apply;
			
			// Low linear drag while driving; Stop sets 1.1.
			physBody.rigidbody.drag = 0.2f;
		
			Transform wheelRear = physBody.FindChild ("Wheel_Rear");
			Transform wheelRear_dx = wheelRear.FindChild ("Wheel_Rear_Dx");
			HingeJoint wheelRear_dx_motor = wheelRear_dx.GetComponent<HingeJoint>();
			
			wheelRear_dx_motor.motor = newMotorTest;
			wheelRear_dx_motor.useMotor = true;	
			
			wheelRear_dx.rigidbody.angularDrag = wheel_angular_drag_move;
			
			Transform wheelRear_sx = wheelRear.FindChild ("Wheel_Rear_Sx");
			HingeJoint wheelRear_sx_motor = wheelRear_sx.GetComponent<HingeJoint>();
			
			wheelRear_sx_motor.motor = newMotorTest;
			wheelRear_sx_motor.useMotor = true;
			
			wheelRear_sx.rigidbody.angularDrag = wheel_angular_drag_move;
			
			Transform wheelFront = physBody.FindChild ("Wheel_Front");
			Transform wheelFront_dx = wheelFront.FindChild ("Wheel_Front_Dx");
			HingeJoint wheelFront_dx_motor = wheelFront_dx.GetComponent<HingeJoint>();
			
			wheelFront_dx_motor.motor = newMotorTest;
			wheelFront_dx_motor.useMotor = true;
			
			wheelFront_dx.rigidbody.angularDrag = wheel_angular_drag_move;
			
			Transform wheelFront_sx = wheelFront.FindChild ("Wheel_Front_Sx");
			HingeJoint wheelFront_sx_motor = wheelFront_sx.GetComponent<HingeJoint>();
			
			wheelFront_sx_motor.motor = newMotorTest;
			wheelFront_sx_motor.useMotor = true;
			
			wheelFront_sx.rigidbody.angularDrag = wheel_angular_drag_move;
			
			
			// Trace of the sideways push: under normal gravity gravity_apply is +0.5 and
			// MoveLeft_Ground sets move_left, giving -0.5 on x. Under reversed gravity
			// gravity_apply is -0.5 and MoveLeft_Floor sets move_right, which also gives -0.5. The
			// left input therefore pushes toward -x on either side.
			if (wheel_front_coll.Coll() || wheel_rear_coll.Coll() )
			{
				Vector3 force_apply;
				float force_move_apply = move_hor_force_x;
				
				float gravity_apply;
				
				if (gravity_force < 0f)
				{
					gravity_apply = force_move_apply;
				}
				else
				{
					gravity_apply = -force_move_apply;
				}
				
				
				if (move_left)
				{
					force_apply = new Vector3(-gravity_apply, 0f, 0f);
				}
				else
				{
					force_apply = new Vector3(gravity_apply, 0f, 0f);
				}	
					
				// VelocityChange adds 0.5 units per second of x speed per call, regardless of
				// mass.
				physBody.rigidbody.AddForce(force_apply, ForceMode.VelocityChange);
			}
			
			// Engine pitch climbs 3 per second until it reaches 2.
			if (body.audio.pitch < 2f)
			{
				body.audio.pitch += Time.deltaTime*3f;
			}
		}
		else
		{
			physBody.rigidbody.drag = 0.1f;		
			Transform wheelRear = physBody.FindChild ("Wheel_Rear");
			Transform wheelRear_dx = wheelRear.FindChild ("Wheel_Rear_Dx");
			HingeJoint wheelRear_dx_motor = wheelRear_dx.GetComponent<HingeJoint>();
			
			wheelRear_dx_motor.useMotor = false;	
			
			wheelRear_dx.rigidbody.angularDrag = wheel_angular_drag_stop;
			
			Transform wheelRear_sx = wheelRear.FindChild ("Wheel_Rear_Sx");
			HingeJoint wheelRear_sx_motor = wheelRear_sx.GetComponent<HingeJoint>();
			
			wheelRear_sx_motor.useMotor = false;
			
			wheelRear_sx.rigidbody.angularDrag = wheel_angular_drag_stop;
			
			Transform wheelFront = physBody.FindChild ("Wheel_Front");
			Transform wheelFront_dx = wheelFront.FindChild ("Wheel_Front_Dx");
			HingeJoint wheelFront_dx_motor = wheelFront_dx.GetComponent<HingeJoint>();
			
			wheelFront_dx_motor.useMotor = false;
			
			wheelFront_dx.rigidbody.angularDrag = wheel_angular_drag_stop;
			
			Transform wheelFront_sx = wheelFront.FindChild ("Wheel_Front_Sx");
			HingeJoint wheelFront_sx_motor = wheelFront_sx.GetComponent<HingeJoint>();
			
			wheelFront_sx_motor.useMotor = false;
			
			wheelFront_sx.rigidbody.angularDrag = wheel_angular_drag_stop;
			
			if (body.audio.pitch > 1f)
			{
				body.audio.pitch -= Time.deltaTime*2f;
			}
		}
	}
	
	/// <summary>
	/// Brakes the tank: drag goes up to 1.1 and the motors turn off. An angular drag of 30 slows
	/// the free wheels.
	/// </summary>
	private void Stop()
	{
		physBody.rigidbody.drag = 1.1f;		
		Transform wheelRear = physBody.FindChild ("Wheel_Rear");
		Transform wheelRear_dx = wheelRear.FindChild ("Wheel_Rear_Dx");
		HingeJoint wheelRear_dx_motor = wheelRear_dx.GetComponent<HingeJoint>();
			
		wheelRear_dx_motor.useMotor = false;	
			
		wheelRear_dx.rigidbody.angularDrag = wheel_angular_drag_stop;
			
		Transform wheelRear_sx = wheelRear.FindChild ("Wheel_Rear_Sx");
		HingeJoint wheelRear_sx_motor = wheelRear_sx.GetComponent<HingeJoint>();
			
		wheelRear_sx_motor.useMotor = false;
			
		wheelRear_sx.rigidbody.angularDrag = wheel_angular_drag_stop;
			
		Transform wheelFront = physBody.FindChild ("Wheel_Front");
		Transform wheelFront_dx = wheelFront.FindChild ("Wheel_Front_Dx");
		HingeJoint wheelFront_dx_motor = wheelFront_dx.GetComponent<HingeJoint>();
			
		wheelFront_dx_motor.useMotor = false;
			
		wheelFront_dx.rigidbody.angularDrag = wheel_angular_drag_stop;
			
		Transform wheelFront_sx = wheelFront.FindChild ("Wheel_Front_Sx");
		HingeJoint wheelFront_sx_motor = wheelFront_sx.GetComponent<HingeJoint>();
			
		wheelFront_sx_motor.useMotor = false;
			
		wheelFront_sx.rigidbody.angularDrag = wheel_angular_drag_stop;
			
		// Engine pitch falls 2 per second back toward 1.
		if (body.audio.pitch > 1f)
		{
			body.audio.pitch -= Time.deltaTime*2f;
		}
		
		// Restores the chimney size and colour saved in Start.
		for (int i = 0; i < chimneys.Length; i++)
		{
			chimneys[i].startColor = particles_start_color[i];
			chimneys[i].startSize = particles_start[i];
		}
	}
	
	/// <summary>
	/// Only Body's rigidbody is clamped; the wheels keep their own velocities.
	/// </summary>
	private void CheckVelocity()
	{
		//maximo de velocidad en el eje Y:
		if (physBody.transform.rigidbody.velocity.y > velocity_y_max)
		{
			// Example: a vertical speed of 4 becomes 1, and -4 becomes -1. The x and z components
			// are kept.
			physBody.rigidbody.velocity = new Vector3 (physBody.transform.rigidbody.velocity.x, velocity_y_max, physBody.transform.rigidbody.velocity.z);
		}
		else if (physBody.transform.rigidbody.velocity.y < -velocity_y_max)
		{
			physBody.transform.rigidbody.velocity = new Vector3 (physBody.transform.rigidbody.velocity.x, -velocity_y_max, physBody.transform.rigidbody.velocity.z);
		}
	}
	
	
	public void RotLeft()
	{
		rot_force_apply = rot_force;
		Apply_Rot ();
	}
	
	public void RotRight()
	{
		rot_force_apply = -1*rot_force;
		Apply_Rot();
	}
	
	/// <summary>
	/// Spins the model about its local x axis. It sets angular drag to 1 first so the spin decays.
	/// </summary>
	private void Apply_Rot()
	{
		body.rigidbody.angularDrag = 1f;
		body.rigidbody.AddRelativeTorque(rot_force_apply, 0f, 0f, ForceMode.VelocityChange);
	}
	
	/// <summary>
	/// Only raises the flag; Update applies the force over the following frames.
	/// </summary>
	public void Jump()
	{
		jump = true;
	}
	
	private void Apply_Jump()
	{
		// The force is opposite the gravity sign: +240 on y with normal gravity and -240 when
		// reversed. It is applied each frame of the push.
		body.rigidbody.AddForce(new Vector3(0f, -jump_force * Mathf.Sign (gravity_force), 0f), ForceMode.Force);
	}
	
	public void Gravity_Reverse()
	{	
		// With energy, each call flips the gravity sign, so a second call flips it back.
		if (energy_actual > 0)
		{
			rotated = false;
			
			move_left = false;
			move_right = false;
			
			g_inv = true;
			// Flipping clears the movement direction flags; the next MoveForward or MoveBackward
			// sets them again for the new side.
			gravity_force *= -1f;
			anti_grav_timer = 0f;
			
			// The ring shows, and the camera mirrors, only while gravity_force is positive.
			if (gravityRing)
			{
				if (gravity_force>0f)
				{
					gravityRing.gameObject.SetActive (true);
					gravity_reverse = true;
				}
				else
				{
					gravityRing.gameObject.SetActive (false);
					gravity_reverse = false;
				}
			}
			
			//notificacion a los prefabs de cuerpos que cambia la gravedad, fisicas concretas en cliclos con gravedad revertida
			Player_SubObj_CS[] list = gameObject.GetComponentsInChildren<Player_SubObj_CS>();
			// Every Player_SubObj_CS under this object is told about the flip so its parts can
			// adjust.
			foreach (Player_SubObj_CS item in list) 
			{
                item.GravityReverse();
            }
		}
		else if (energy_actual <= 0) 
		{
			// Without energy a call can only undo a reversal. Nothing happens on the normal side.
			if (gravity_force>0f)
			{
				GravityRestore();
			}
		}
	}
	
	/// <summary>
	/// Flips gravity back and repeats the ring, camera and child notification steps of
	/// Gravity_Reverse, clearing g_inv.
	/// </summary>
	private void GravityRestore()
	{
		gravity_force *= -1f;
		anti_grav_timer = 0f;
		rotated = false;
		move_left = false;
		move_right = false;
		g_inv = false;
		
		if (gravityRing)
		{
			if (gravity_force>0f)
			{
				gravityRing.gameObject.SetActive (true);
				gravity_reverse = true;
			}
			else
			{
				gravityRing.gameObject.SetActive (false);
				gravity_reverse = false;
			}
		}
		
		//notificacion a los prefabs de cuerpos que cambia la gravedad, fisicas concretas en cliclos con gravedad revertida
		Player_SubObj_CS[] list = gameObject.GetComponentsInChildren<Player_SubObj_CS>();
		foreach (Player_SubObj_CS item in list) 
		{
            item.GravityReverse();
        }
	}
	
	private void CheckSkull()
	{
		//daño:
		if (damage > 0f)
		{
			// Damage_Cloud is looked up every frame; its visibility follows whether any damage is
			// pending.
			Transform damageCloud = physBody.FindChild ("Damage_Cloud");
			if (damageCloud)
			{
				damageCloud.gameObject.SetActive (true);
			}
		}
		else
		{
			Transform damageCloud = physBody.FindChild ("Damage_Cloud");
			if (damageCloud)
			{
				damageCloud.gameObject.SetActive (false);
			}
		}
	}
	
	private void SetSkull()
	{
		Transform damageCloud = physBody.FindChild ("Damage_Cloud");
		if (damageCloud)
		{
			damageCloud.gameObject.SetActive (true);
		}
	}
	
	/// <summary>
	/// Shielded tanks take no damage at all. Otherwise the hit restarts the damage timer, adds to
	/// the damage total and lowers health. Health is floored at 0, so 10 health hit for 25 ends at
	/// 0.
	/// </summary>
	public void ApplyDamage (float rec_damage)
	{
		if (tankShield_Active == false)
		{
			damage_timer = damage_timer_start;
			damage += rec_damage;
			
			if (health > 0f)
			{
				health -= rec_damage;
				if (health < 0f)
				{
					health = 0f;
				}
			}
		}
	}
	
	private void ResetMeshColor()
	{
		body_mesh.material.color = new Color (1f, 1f, 1f);
	}
	
	/// <summary>
	/// Explosion power is treated as plain damage, with the same shield rule.
	/// </summary>
	public void ApplyExplosion (float power)
	{
		ApplyDamage (power);
	}
	
	public void Death()
	{
		Quaternion rot = Quaternion.identity;
		// The explosion is placed at the model's x and y, with z forced to 0.
		Vector3 pos_expl = new Vector3 ( body.position.x, body.position.y, 0f);
		Transform newExpl = (Transform) Instantiate(explosionPrefab, pos_expl, rot);
		newExpl.SendMessage ("Explode", SendMessageOptions.DontRequireReceiver);
		
		// Asks the object named General_3D to restart the level.
		GameObject genScript = GameObject.Find ("General_3D");
		genScript.SendMessage ("ToRestart", SendMessageOptions.DontRequireReceiver);
		
		// Detaching the audio object first keeps it alive if it sits under this tank, since
		// Destroy also removes children.
		audioList.transform.parent = null;
		Destroy (gameObject);
	}
	
	public void GetGem()
	{
	}
	
	/// <summary>
	/// Refills health to start_healt and restarts the tint pulse on its rising leg.
	/// </summary>
	public void AddLife(int life_rec)
	{
		health = start_healt;
		health_pre_death_up = true;
	}

	/// <summary>
	/// Shows the shield and sets 10 s of protection. A second pickup resets the timer rather than
	/// adding time.
	/// </summary>
	public void AddShield(int shield_rec)
	{
		tankShield.gameObject.SetActive (true);
		tankShield_Active = true;
		tankShield_timer = tankShield_duration;
	}
	
	public void AddCoin(int coins_rec)
	{
		// The coin total is stored persistently in PlayerPrefs; a missing key reads as 0. It is
		// saved straight away.
		int coins = PlayerPrefs.GetInt ("coins");
		coins += coins_rec;
		PlayerPrefs.SetInt ("coins", coins);
		PlayerPrefs.Save ();
	}
	
	/// <summary>
	/// Mega shots left for Fire_1.
	/// </summary>
	private int megaBullets = 0; 
	/// <summary>
	/// Replaces the count rather than adding to it: 3 left plus a pickup of 5 gives 5.
	/// </summary>
	public void MegaBullet(int bullets_rec)
	{
		megaBullets = bullets_rec;
	}
	
	//challenge coins:
	public void AllCoinsChallengeOk()
	{
		// Tells the object named Exit_3_3D that every coin was collected.
		GameObject exit = GameObject.Find ("Exit_3_3D");
		exit.transform.SendMessage ("AllCoinsOk", SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Moves the model's transform directly; velocities are left unchanged.
	/// </summary>
	public void TransportTo(Vector3 new_pos)
	{
		body.position = new_pos;
	}
	
	/// <summary>
	/// Removes the tank like Death does, but without an explosion or restart message.
	/// </summary>
	public void Exit ()
	{
		audioList.transform.parent = null;
		Destroy (gameObject);
	}
}
