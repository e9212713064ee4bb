/*
 * Drives a physics-based tank each frame. Start caches the child transforms (Body, ModBody,
 * cannon, ring, shield), reads the selected tank's heart count and heart life from PlayerPrefs and
 * removes surplus heart icons. Update then runs in a fixed order: clamp vertical speed, count down
 * the shield and damage timers, settle hearts, time out reversed gravity, drive or release the
 * wheel motors, toggle the damage cloud and move the camera. Movement calls only set a flag and a
 * signed motor speed, which the next Update consumes and clears. Gravity direction lives in the
 * sign of gravity_force and is pushed to child Player_SubObj_CS scripts.
 */
using UnityEngine;

public class Player_3D_2_CS : MonoBehaviour {

	// GRAVITY
	float gravity_force 	= -9;
	/// <summary>
	/// Follows gravity_force &gt; 0, but it is only updated when gravityRing exists; UpdateCamera
	/// reads it to flip the camera height.
	/// </summary>
	bool gravity_reverse 	= false;
	
	// ROTATION
	float rot_force 		= 0.8f;
	float rot_force_apply;
	/// <summary>
	/// Signed target velocity for all four wheel hinges, set to +wheel_motor_speed or
	/// -wheel_motor_speed by the Move*_Ground and Move*_Floor methods.
	/// </summary>
	float wheel_motor_speed_apply;
	
	// JUMP
	bool jump 	= false;			// variabile booleana che vale true quando il player preme il bottone per fare slato
	float jump_timer 		= 0;		// timer per verificare nel fixed update se il player è in terra
	float jump_dur_timer 	= 0;		// timer per lo slato 
	// timer per verificare se può ricollocare a terra dopo un certo 
	float velocity_y_max = 1f;
	
	
	/// <summary>
	/// SmoothDamp carries its per-axis velocity between frames through these fields, so they must
	/// persist rather than be locals.
	/// </summary>
	float velocity_x;
	float velocity_y;
	float velocity_z;
	
	// PLAYER PERFORMANCE
	float velocity_rot_x; // verifica se rotazione è fuori controllo
	float wheel_motor_speed = 14000; // servono per dare coppia alle ruote per il movimento
	float wheel_motor_force = 0.05f; // servono per dare coppia alle ruote per il movimento
	float jump_force 		= 240;		// serve per definire la forza di slato
	float jump_time 		= 1f;		// il tempo che deve passare tra uno slato e l'altro	
	float jump_duration 	= 0.4f;
	/// <summary>
	/// Copied to energy_actual in Start; firing and Gravity_Reverse act only while energy_actual is
	/// above zero.
	/// </summary>
	public int energy_num 			= 6;	// l'energia che a disposizione il player quando incomincia
	/// <summary>
	/// Seconds of reversed gravity before Update calls GravityRestore.
	/// </summary>
	public float anti_grav_time	 	= 10f; 	// il tempo che è attiva l'anti gravità
	private float tankShield_duration  = 10f; 	// il tempo che è attiva nappo scudo
	/// <summary>
	/// Must be set again before every Update: Update clears it after Move, and the next Update with
	/// it false calls Stop.
	/// </summary>
	bool moving 			= false; // variabile booleana che condiziona il movimento del player
	
	// CAMERA
	float camera_hight 		= 3.5f;		// altezza su un mondo orizzontale "y"
	float camera_dinstance 	= 13;		// distanza dal player su un mondo orizzontale "z"
	float camera_rot_x 		= 11f;		// giro sul asse "x" per poterre il player più centrato
	/// <summary>
	/// Passed to Mathf.SmoothDamp as the approximate time to reach the target; the vertical axis
	/// uses the slightly longer smoothTime_y.
	/// </summary>
	float smoothTime 		= 0.3f; 	// tempo in secondi per fare seguito al player - muove il centro della camera
	float smoothTime_y 		= 0.4f; 	// tempo in secondi per fare seguito al player solo sull'asse "y"	
	
	// BULLET
	public Rigidbody bullet_1; 			// indica il pattern di proiettile "1"
	public Rigidbody bullet_2; 			// indica il pattern di proiettile "2"
	public Transform explosionPrefab;	// indica il pattern di esplosione
	public Transform shot_expl;			// indica il pattern di esplosione in fase di sparo

	int energy_actual;				// pima di passare a Start()
	/// <summary>
	/// Counts up only while gravity_force is positive and is reset to 0 on every gravity flip.
	/// </summary>
	float anti_grav_timer 	= 0;	// timer per verificare quanto tempo passa per far tornare la gravitàù
	Transform cannon_start;			// indica la posizione per lanciare i proiettili di sparo
	Transform gravityRing;			// texture che appare quando gravity è -
	Transform tankShield;			// trasparente da far apparire quando prende il $
	bool tankShield_Active;			// Indica se è attivo il scudo
	float 	tankShield_timer;			// Indica il tempo che il scudo rimane attivo

	
	// ***** PLAYER LIFE
	float health 			= 100f;
	float health_timer 		= 0;
	public float start_healt= 100f;
	float health_self_damage_time = 20f;
	/// <summary>
	/// Damage accumulated since the last hit; CheckSkull shows the damage cloud while it is above
	/// zero, and Update clears it when damage_timer runs out.
	/// </summary>
	float damage;		// serve per attivare il testorino dei danni
	int 	hearts_start	= 3;	// serve per settare il numero di cuori del player prima di iniziare -
	// - viene letto da una variabile PlayerPrefs settata da Select Stage Manager
	int 	hearts			= 3;
	/// <summary>
	/// Full life of one heart, while heart_actual_life is the life left in the current one; for
	/// example, 25 of 100 is sent to the icon as 0.25.
	/// </summary>
	float 	hearts_life		= 100f;
	float 	heart_actual_life = 100f;
	float 	damage_timer	= 1f;		// serve per referire al tempo dello spirto che viene dopo la botta
	float	damage_timer_start = 1f;
	
	
	/// <summary>
	/// Death and Exit set its parent to null before destroying the player object.
	/// </summary>
	GameObject audioList;			// Deve essere messa in Global perché il player viene eliminato

	public ParticleSystem[]  chimneys;		// settaggio degli organi di emissione di fumo
	/// <summary>
	/// Base startSize of each chimney, captured in Start; Move doubles it and Stop restores it with
	/// the saved colour.
	/// </summary>
	float[] particles_start;				// per memorizzare i particles per animarli
	Color[] particles_start_color;			// settaggio della dimensione dei particolari e colore per animazione
	
	float camera_size 		= 4f; // per strani motivi fondamentali tra build player e editor prove-non-prove
								//  effettua delle correzioni

	int player_selected;	// Indica il numero del player selezionato dal menu
	
	// GRAPHICS
	float body_angle_y;		// serve per ruotare il corpo del player per muoversi in curve
	
	bool forward_move; 		// per determinare un solo movimento per volta
	bool backward_move; 		// per determinare un solo movimento per volta
	bool rotated 			= false;
	bool move_left 			= false;
	bool move_right 		= false;
	
	bool g_inv 				= false;
	bool rot_r 				= true;
	/// <summary>
	/// physBody is the child "Body", which carries the wheels; body is its "ModBody" child, which
	/// is yawed to face the driving direction and used by the camera and the cannon.
	/// </summary>
	Transform physBody;
	Transform body; 		// si usa solo per eseguire l'animazione del movimento sul corpo non fisico
	
	// ***************************************************************************************
	
	void Start () {
	
		Application.targetFrameRate = 60;
		// chimneys must be assigned in the inspector, because its length sizes both arrays.
		particles_start 		= new float[chimneys.Length];
		particles_start_color 	= new Color[chimneys.Length];
		for(int i = 0; i < chimneys.Length; i++)
		{
			particles_start[i]  	= chimneys[i].startSize;	
			particles_start_color[i]= chimneys[i].startColor;	
		}
		
		
	// The hierarchy must contain Body with a ModBody child, since later code dereferences both
	// without checks.
	physBody = transform.FindChild("Body");
	body = physBody.FindChild("ModBody"); 
		camera_size 	= 4f;
		
		// Toglere la seguente se si compra in Android
		gameObject.name = "Player";
		//-----
		
		energy_actual 		= energy_num;
		
		rot_force_apply 	= rot_force;
		health				= start_healt;
		
		// HEARTS
		player_selected 	= PlayerPrefs.GetInt("tank_selected");
		// GetInt returns 0 for a missing key, so the > 0 test keeps the default of 3; for example,
		// tank_selected 2 reads "Player_2_hearts".
		int h_num 			= PlayerPrefs.GetInt("Player_" + player_selected + "_hearts");
		if(h_num > 0){
			hearts_start 	= h_num;
		}
		hearts				= hearts_start;

		// Removes the icons above the heart count, up to five; with 3 hearts, Heart_4 and Heart_5
		// are destroyed.
		for(int i = hearts + 1; i <= 5; i++){
			GameObject heart_del = GameObject.Find("Heart_" + i);
			Destroy(heart_del); 
		}
		
		// The same rule applies here: 0 or a missing key keeps the default of 100.
		int heart_life 		= PlayerPrefs.GetInt("Player_" + player_selected + "_hearts_life");
		if(heart_life > 0){
			hearts_life 	= heart_life;
		}
		heart_actual_life 	= hearts_life;
		
		
		cannon_start		= body.FindChild("Cannon_Start");
		// High angular drag on the physics body damps spinning of the chassis.
		physBody.rigidbody.angularDrag = 50;
		
		
		// GRAFICA
		Transform damage_cloud = body.FindChild("Damage_Cloud");
		// The damage cloud, ring and shield are optional children here and are hidden at start if
		// present.
		if(damage_cloud){
			damage_cloud.gameObject.SetActive(false);
		}
		gravityRing	= body.FindChild("Gravity_Ring");
		if(gravityRing){
			gravityRing.gameObject.SetActive(false);
		}
		
		tankShield	= body.FindChild("TankShield");
		if(tankShield){
			tankShield.gameObject.SetActive(false);
		}
		
		// prende il riferimento del audio list generale figlio del menu_manager 	
		audioList 			= 	GameObject.Find("AudioList"); 
		
		body_angle_y		=	body.localEulerAngles.y;


	}
	
	
	void Update () {
		
		
		// Vertical speed is clamped first, before anything else in the frame reads the physics
		// state.
		CheckVelocity();
		
		// SHIELD
		if(tankShield_Active){
			tankShield_timer -= Time.deltaTime;		
		if(tankShield_timer <= 0){
			tankShield_timer = 0;
			tankShield_Active = false;
			
			tankShield.gameObject.SetActive(false);
			}
		}
			
		// This timer runs all the time, but ApplyDamage resets it, so damage and the cloud clear
		// about one second after the last hit.
		damage_timer -= Time.deltaTime;
		if(damage_timer <= 0){
			damage_timer = damage_timer_start;
			damage = 0;
		}
		
		// CHECK CUORI
		
		if(heart_actual_life <= 0){
			
			// With more than one heart, an empty heart refills, its icon gets Death and the count
			// drops; for example, with hearts 3 and life -5, Heart_3 dies, hearts becomes 2 and
			// life becomes 100, and the overshoot is lost. On the last heart the player dies.
			if(hearts > 1){
				
				heart_actual_life = hearts_life;
				GameObject heart = GameObject.Find("Heart_" + hearts);
				heart.SendMessage("Death", SendMessageOptions.DontRequireReceiver);
				hearts --;
			}else{	
				Death();
			}
		}else{
			
			// This is the fraction from 0 to 1 sent to the icon; for example, life 40 of 100 sends
			// 0.4.
			float newLife = 0;
			if(heart_actual_life > 0){
				newLife = heart_actual_life / hearts_life;	
			}
			// The icon Heart_<hearts> must exist, because SendMessage is called on the result of
			// Find every frame.
			GameObject heart = GameObject.Find("Heart_" + hearts);
			heart.SendMessage("Life", newLife, SendMessageOptions.DontRequireReceiver);
			
		}
		
		// dopo un po' torna la gravità verso il basso normale
		if(gravity_force > 0){
			// Reversed gravity lasts anti_grav_time seconds, measured from the last flip.
			anti_grav_timer += Time.deltaTime;
			if(anti_grav_timer >= anti_grav_time){
				anti_grav_timer = 0;
				GravityRestore();
			}
		}
	
		
		// movimenti player
		if(moving){
			
			// Move runs before the flag is cleared, so held input must call MoveForward or
			// MoveBackward before every frame.
			Move();
			moving = false;
		}else{
			
			Stop();
		}
		
		// A Jump request pushes for jump_duration, then new requests are dropped for jump_time.
		if(jump_timer > 0){
			jump_timer -= Time.deltaTime;
			jump = false;
		}else if(jump){
			if(jump_dur_timer == 0){
				jump_dur_timer = jump_duration;
			}
			jump_dur_timer -= Time.deltaTime;
			if(jump_dur_timer <= 0){
				jump_dur_timer = 0;
				jump_timer = jump_time;
				jump = false;
			}else{
				Apply_Jump();
			}
		}
		CheckSkull();				
		// The camera updates last, so it follows the positions set in this frame.
		UpdateCamera();
	
	}


	void InitializeCamera()
	{
	}



	void UpdateCamera()
	{
		// trova la posizione della camera
		GameObject cam = GameObject.Find("Main Camera");
		
		// Returns quietly when no object is named "Main Camera" or when body has been destroyed;
		// Unity's null check is true for destroyed objects.
		if(cam == null)
			return;
		
		if(body == null)
			return;
		
		
		// Local copies let reversed gravity flip the offset without changing the fields.
		float local_camera_hight = camera_hight;
		float local_camera_rot_x = camera_rot_x;
		
		
		if(gravity_reverse){
			local_camera_hight 	= - camera_hight;
			local_camera_rot_x = -camera_rot_x;
		}
		
		// Calcola il delay di movimento nel seguire il player
		
		float posX = Mathf.SmoothDamp(cam.transform.position.x, body.position.x, ref velocity_x, smoothTime);
		// The target is the body position plus (0, height, -13); for example, a body at y 2 gives
		// a target of 5.5 with normal gravity and -1.5 with reversed gravity.
		float posY = Mathf.SmoothDamp(cam.transform.position.y, body.position.y + local_camera_hight, ref velocity_y, smoothTime_y);
		float posZ = Mathf.SmoothDamp(cam.transform.position.z, body.position.z - camera_dinstance, ref velocity_z, smoothTime);

		cam.transform.position = new Vector3(posX, posY, posZ);
		// punta verso il player
		cam.transform.LookAt(body);
	}
	
	// FIRE DEFINITIONS
	public void Fire_1(){
		// A shell spawns at Cannon_Start and inherits half the tank's velocity; for example, a
		// tank moving at 4 on x gives the shell 2.
		if(energy_actual > 0){
			Rigidbody bullet_new = (Rigidbody)Instantiate(bullet_1, cannon_start.position, cannon_start.rotation);
			bullet_new.velocity = physBody.rigidbody.velocity * 0.5f;
			ShotExpl();
			ReduceEnergy(1);
		}
	}

	/// <summary>
	/// Same as Fire_1, but with the second shell prefab.
	/// </summary>
	public void Fire_2(){
		if(energy_actual > 0){
			Rigidbody bullet_new = (Rigidbody)Instantiate(bullet_2, cannon_start.position, cannon_start.rotation);
			bullet_new.velocity = physBody.rigidbody.velocity * 0.5f;
			ShotExpl();
			ReduceEnergy(1);
		}
	}
	
	void ShotExpl(){
		// The muzzle flash is parented to Body so it travels with the tank.
		Transform fireFlame = (Transform)Instantiate(shot_expl, cannon_start.position, cannon_start.rotation);
		fireFlame.parent = transform.FindChild("Body");
		
	}
	
	void ReduceEnergy(int val)
	{
	}
	
	// metodo che viene chiamato dagli obj dell'energia
	public void AddEnergy()
	{
	}
	
	// MOVE DEFINITIONS
	
	public void MoveForward()
	{
		// The gravity sign picks the variant: normal gravity faces ModBody to yaw 90 with a
		// positive motor speed, and reversed gravity faces it to 270 with a negative speed.
		moving = true;
		
		if(gravity_force < 0){	
			MoveLeft_Ground();
		}else{
			MoveLeft_Floor();
		}

	}

	public void MoveBackward()
	{
		// Mirrors MoveForward: normal gravity gives yaw 270 and a negative speed, while reversed
		// gravity gives yaw 90 and a positive speed.
		moving = true;
		if(gravity_force < 0){
			MoveRight_Ground();
		}else{
			MoveRight_Floor();
		}
	}

	void MoveLeft_Ground()
	{
		move_left = true;
		move_right = false;
		// gira il personaggio a destra verso sinistra
		body.localEulerAngles = new Vector3(0, 90, body.localEulerAngles.z);
		
		// For example, this sets the hinge target velocity to 14000.
		wheel_motor_speed_apply = wheel_motor_speed;

	}
	
	void MoveRight_Ground()
	{
		move_right = true;
		move_left = false;
		// gira il personaggio verso destra da sinistra
		body.localEulerAngles = new Vector3(0, 270, body.localEulerAngles.z);
		
		wheel_motor_speed_apply = -wheel_motor_speed;	

	}
	
	void MoveLeft_Floor()
	{
	
		move_right = true;
		move_left = false;
		// gira il personaggio a sinistra da destra
		body.localEulerAngles = new Vector3(0, 270, body.localEulerAngles.z);

		// le ruote girano in senso negativo per andare a sinistra
		wheel_motor_speed_apply = -wheel_motor_speed;
	}

	void MoveRight_Floor()
	{	

		move_left = true;
		move_right = false;
		// gira il personaggio a destra da sinistra
		body.localEulerAngles = new Vector3(0, 90, body.localEulerAngles.z);
		
		wheel_motor_speed_apply = wheel_motor_speed;	
	}	

	//	MOVE -------------------------------------------
	void Move()
	{
		// aggiorna le ruote perché giri
		if(moving){
			for(int i = 0; i < chimneys.Length; i++)
			{
				chimneys[i].startSize 		= particles_start[i] * 2f;	
				chimneys[i].startColor 		= new Color(0.75f, 0.75f, 0.75f, 1f);	
			}
			
			// One motor value goes to all four hinges so they share the same target and force;
			// useMotor must be true for it to take effect.
			JointMotor motorT = new JointMotor();
			motorT.force = wheel_motor_force;
			motorT.targetVelocity = wheel_motor_speed_apply;
			
			physBody.rigidbody.drag = 0.2f;
			
			// Requires Body/Wheel_Rear and Body/Wheel_Front, each with _Dx and _Sx children
			// carrying a HingeJoint and a rigidbody.
			Transform wheelRearLinks	= physBody.FindChild("Wheel_Rear");
			Transform wheelDx			= wheelRearLinks.FindChild("Wheel_Rear_Dx");
			HingeJoint hingeDx			= wheelDx.GetComponent<HingeJoint>();
			hingeDx.motor				= motorT;
			hingeDx.useMotor			= true;
			wheelDx.rigidbody.angularDrag = 0.7f;
			
			Transform wheelSx			= wheelRearLinks.FindChild("Wheel_Rear_Sx");
			HingeJoint hingeSx			= wheelSx.GetComponent<HingeJoint>();
			hingeSx.motor				= motorT;
			hingeSx.useMotor			= true;
			wheelSx.rigidbody.angularDrag = 0.7f;

			Transform wheelFrontLinks	= physBody.FindChild("Wheel_Front");
			Transform wheelFDx			= wheelFrontLinks.FindChild("Wheel_Front_Dx");
			HingeJoint hingeFDx			= wheelFDx.GetComponent<HingeJoint>();
			hingeFDx.motor				= motorT;
			hingeFDx.useMotor			= true;
			wheelFDx.rigidbody.angularDrag = 0.7f;

			Transform wheelFSx			= wheelFrontLinks.FindChild("Wheel_Front_Sx");
			HingeJoint hingeFSx			= wheelFSx.GetComponent<HingeJoint>();
			hingeFSx.motor				= motorT;
			hingeFSx.useMotor			= true;
			wheelFSx.rigidbody.angularDrag = 0.7f;

			// Engine pitch rises by 3 per second while driving and stops once it reaches 2; at 60
			// fps, going from 1 to 2 takes about 20 frames.
			if(body.audio.pitch < 2){
				body.audio.pitch += Time.deltaTime * 3;	
			}

		// rallenta le ruote
		}else{
			
			physBody.rigidbody.drag = 0.1f;
			
			Transform wheelRearLinks	= physBody.FindChild("Wheel_Rear");
			Transform wheelDx			= wheelRearLinks.FindChild("Wheel_Rear_Dx");
			HingeJoint hingeDx			= wheelDx.GetComponent<HingeJoint>();
			hingeDx.useMotor			= false;
			wheelDx.rigidbody.angularDrag = 3;

			Transform wheelSx			= wheelRearLinks.FindChild("Wheel_Rear_Sx");
			HingeJoint hingeSx			= wheelSx.GetComponent<HingeJoint>();
			hingeSx.useMotor			= false;
			wheelSx.rigidbody.angularDrag = 3;

			Transform wheelFrontLinks	= physBody.FindChild("Wheel_Front");
			Transform wheelFDx			= wheelFrontLinks.FindChild("Wheel_Front_Dx");
			HingeJoint hingeFDx			= wheelFDx.GetComponent<HingeJoint>();
			hingeFDx.useMotor			= false;
			wheelFDx.rigidbody.angularDrag = 3;

			Transform wheelFSx			= wheelFrontLinks.FindChild("Wheel_Front_Sx");
			HingeJoint hingeFSx			= wheelFSx.GetComponent<HingeJoint>();
			hingeFSx.useMotor			= false;
			wheelFSx.rigidbody.angularDrag = 3;

			if(body.audio.pitch > 1){
				body.audio.pitch -= Time.deltaTime * 2;	
			}
			
		}
		
	}

	/// <summary>
	/// Releases all four wheel motors and raises their angular drag to 3 so the wheels coast down
	/// rather than spin freely.
	/// </summary>
	void Stop()
	{
		// aggiorna le ruote perché giri
		Transform wheelRearLinks	= physBody.FindChild("Wheel_Rear");
		Transform wheelDx			= wheelRearLinks.FindChild("Wheel_Rear_Dx");
		HingeJoint hingeDx			= wheelDx.GetComponent<HingeJoint>();
		hingeDx.useMotor			= false;
		wheelDx.rigidbody.angularDrag = 3;
			
		Transform wheelSx			= wheelRearLinks.FindChild("Wheel_Rear_Sx");
		HingeJoint hingeSx			= wheelSx.GetComponent<HingeJoint>();
		hingeSx.useMotor			= false;
		wheelSx.rigidbody.angularDrag = 3;
			
		Transform wheelFrontLinks	= physBody.FindChild("Wheel_Front");
		Transform wheelFDx			= wheelFrontLinks.FindChild("Wheel_Front_Dx");
		HingeJoint hingeFDx			= wheelFDx.GetComponent<HingeJoint>();
		hingeFDx.useMotor			= false;
		wheelFDx.rigidbody.angularDrag = 3;
			
		Transform wheelFSx			= wheelFrontLinks.FindChild("Wheel_Front_Sx");
		HingeJoint hingeFSx			= wheelFSx.GetComponent<HingeJoint>();
		hingeFSx.useMotor			= false;
		wheelFSx.rigidbody.angularDrag = 3;
		
		// Pitch falls by 2 per second until it is no longer above 1.
		if(body.audio.pitch > 1){
			body.audio.pitch -= Time.deltaTime * 2;	
		}
		
		// Returns the smoke to the size and colour saved in Start.
		for(int i = 0; i < chimneys.Length; i++)
		{
			chimneys[i].startColor 		= particles_start_color[i];		
			chimneys[i].startSize 		= particles_start[i];	
		}
	}

	// metodo per controllare le velocità in eccesso del personaggio 
	// e regolarle se superano certi limiti
	void CheckVelocity()
	{
		// controlla riferito alla velocità verticale
		if(physBody.transform.rigidbody.velocity.y > velocity_y_max)
		{
			// For example, a vertical speed of 3 becomes 1 and -2.5 becomes -1, while x and z are
			// kept.
			physBody.rigidbody.velocity = new Vector3(physBody.transform.rigidbody.velocity.x, velocity_y_max, physBody.transform.rigidbody.velocity.z);
		
		}else if(physBody.transform.rigidbody.velocity.y < -velocity_y_max)
		{
			physBody.transform.rigidbody.velocity = new Vector3(physBody.transform.rigidbody.velocity.x, -velocity_y_max, physBody.transform.rigidbody.velocity.z);
		
		}
	
	}
	
	
	// ROTAZIONE PLAYER
	public void RotLeft(){
		rot_force_apply = rot_force;
		Apply_Rot();
	}
	
	public void RotRight(){
		rot_force_apply = -1*rot_force;
		Apply_Rot();
	}
	
	void Apply_Rot(){
		Debug.Log("Rotate");
		// This acts on ModBody's own rigidbody, not physBody's (which has angular drag 50), and
		// then applies an impulse about its local x axis.
		body.rigidbody.angularDrag = 1;

		body.rigidbody.AddRelativeTorque(rot_force_apply, 0, 0, ForceMode.Impulse);

	}
	
	public void Jump(){
		jump = true;
		
	}

	void Apply_Jump(){
		// The force points opposite the gravity sign: with gravity_force at -9, Sign gives -1 and
		// the force is +240 upward; with reversed gravity it is -240.
		body.rigidbody.AddForce(new Vector3(0, -jump_force * Mathf.Sign(gravity_force), 0), ForceMode.Force);	
	}
	
	// INZIALIAZZA LE ROTAZIONI E LA GRAVITÀ
	// gravity reverse in a controller
	public void Gravity_Reverse(){

		
		// Needs energy to flip. With no energy, reversed gravity is restored instead, and normal
		// gravity stays as it is.
		if(energy_actual > 0){

			rotated = false;
			move_left = false;
			move_right = false;
			
			g_inv = true;

			// For example, -9 becomes 9 (reversed) and a second call turns it back to -9.
			gravity_force *= -1;
			anti_grav_timer = 0;
			
			if(gravityRing){
				if(gravity_force > 0){
					gravityRing.gameObject.SetActive(true);
					gravity_reverse = true;
				}else{

					gravityRing.gameObject.SetActive(false);
					gravity_reverse = false;
				}
			}
			
			Player_SubObj_CS[] allScripts;
			// GetComponentsInChildren covers this object and its active children, and each one is
			// told to flip with the tank.
			allScripts = gameObject.GetComponentsInChildren<Player_SubObj_CS>();
			
			foreach (Player_SubObj_CS script in allScripts)
			{
				script.GravityReverse();
			}
			
		}else if( energy_actual <= 0 && gravity_force > 0) {
			
			GravityRestore();
		}

	}
	
	// serve solo per ripristinare la gravità per i subOggetti e per il player
	// in questo modo il player non deve avere energy
	void GravityRestore(){
				// This negates the sign rather than forcing it negative, so it must only be called
				// while gravity_force is positive, as both of its callers check.
				gravity_force *= -1;
			anti_grav_timer = 0;
			rotated = false;
			move_left = false;
			move_right = false;
			
			g_inv = false;
			if(gravityRing){
				if(gravity_force > 0){
					gravityRing.gameObject.SetActive(true);
					gravity_reverse = true;
				}else{

					gravityRing.gameObject.SetActive(false);
					gravity_reverse = false;
				}
			}
			
			Player_SubObj_CS[] allScripts;
			allScripts = gameObject.GetComponentsInChildren<Player_SubObj_CS>();
			
			foreach (Player_SubObj_CS script in allScripts)
			{
				script.GravityReverse();
			}	
	}
		
	// Teschietto di giallo da metterci sopra quando si è abbastanza danneggiati :)
	void CheckSkull(){
		// This runs every frame, so the cloud follows damage: it is shown while any recent damage
		// is held.
		if(damage > 0){
			Transform damage_cloud = body.FindChild("Damage_Cloud");
			if(damage_cloud){
				damage_cloud.gameObject.SetActive(true);
			}
		}else{
			Transform damage_cloud = body.FindChild("Damage_Cloud");
			if(damage_cloud){
				damage_cloud.gameObject.SetActive(false);
			}
		}
	}
	
	void SetSkull(){
		// Shows the cloud at once, but the next CheckSkull hides it again unless damage is above
		// zero.
		Transform damage_cloud = body.FindChild("Damage_Cloud");
		if(damage_cloud){
			damage_cloud.gameObject.SetActive(true);
		}
	}
	
	// HEALT
	public void ApplyDamage(float rec_damage){
		// An active shield blocks the whole hit, including the damage cloud. Life may go below
		// zero; for example, 30 minus a hit of 50 gives -20, and the next Update moves on to a
		// full next heart.
		if(!tankShield_Active){
			if(heart_actual_life > 0){
				heart_actual_life 	-= 	rec_damage;
			}
			damage_timer 	= damage_timer_start;
			damage 			+= 	rec_damage;
		
		}
	}
	
	public void ApplyExplosion(float power){
		// Explosion power is applied as plain damage.
		ApplyDamage(power);
	}
	
	void SetHealth(int h_value){
	}
	
	// PICK UP
	
	public void Death(){
		// The explosion spawns at the body's x and y with z set to 0, and an object named
		// "General_3D" must exist to receive ToRestart.
		Quaternion explosionQ = Quaternion.identity;
		Vector3 correctedPos = new Vector3(body.position.x, body.position.y, 0);
		Transform playerExplosion = (Transform) Instantiate(explosionPrefab, correctedPos, explosionQ);
		playerExplosion.SendMessage("Explode", SendMessageOptions.DontRequireReceiver);
		
		GameObject manager = GameObject.Find("General_3D");
		manager.SendMessage("ToRestart", SendMessageOptions.DontRequireReceiver);
		
		audioList.transform.parent = null;
		
		// Destroying the player ends all of the Update logic above.
		Destroy(gameObject);
	}
			
	public void GetGem(){
	}

	public void AddLife(int life_rec){
		// Controlla che sia stato preso un cuore intero
		if(heart_actual_life < hearts_life){
			heart_actual_life = hearts_life;
			GameObject heart             = GameObject.Find("Heart_" + hearts);
			heart.SendMessage("Life", 1f, SendMessageOptions.DontRequireReceiver);
			heart.SendMessage("Reload", SendMessageOptions.DontRequireReceiver);
			
		}else{
			
		}
	}
	
	public void AddShield(int shield_rec){
			// Each pickup restarts the timer at the full duration, so pickups do not stack.
			tankShield.gameObject.SetActive(true);
			tankShield_Active = true;
			tankShield_timer = tankShield_duration;
	}
	
	public void AddCoin(int coin_rec){
	}
	
	public void TransportTo(Vector3 new_pos){
		// Sets the world position of ModBody and its children only; Body and the wheels stay where
		// they are.
		body.position = new_pos;
	}

	public void Exit(){
		// Removes the player like Death, but without an explosion or a restart message.
		audioList.transform.parent = null;
		Destroy(gameObject);
	}


}
