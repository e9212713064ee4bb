/*
 * Runs a timed intro sequence that starts when StartStrips is called. Start records each strip's
 * local position and shrinks the strips and play button to zero. SetStart then moves the strips
 * and this object to the local origin. From then on, Update slides the home title, menu and robot
 * away every frame and advances a timer. The timer grows each strip in turn, eases it back to its
 * recorded spot, and finally grows the play button. Every animated axis keeps its own SmoothDamp
 * velocity field between frames. After the last stage the scene's level choice is written to
 * PlayerPrefs and the loading scene opens.
 */
using UnityEngine;

public class Strip_CS : MonoBehaviour {
	
	public Transform title;
	public Transform menu;
	public Transform robot;
	public Transform pz3d;
	public Transform play_button;
	
	private Vector3 title_pos;	
	private Vector3 menu_pos;	
	private Vector3 robot_pos;
	
	public Transform strip_1;
	public Transform strip_2;
	public Transform strip_3;
	/// <summary>
	/// Captured in Start, before SetStart moves the strips to the origin; each Back method eases
	/// its strip toward these.
	/// </summary>
	private Vector3 pos_strip_1;
	private Vector3 pos_strip_2;
	private Vector3 pos_strip_3;
	
	private bool home_removed = false;
	private bool strips = false;
	
	private bool strip_1_zoom_ok = false;
	private bool strip_2_zoom_ok = false;
	private bool strip_3_zoom_ok = false;
	private bool strip_1_back_ok = false;
	private bool strip_2_back_ok = false;
	private bool strip_3_bacl_ok = false;
	
	/// <summary>
	/// Seconds since strips became true; every threshold set in Start is compared against this
	/// single clock.
	/// </summary>
	private float timer_1 = 0f;
	
	/// <summary>
	/// SmoothDamp's approximate time to reach its target, 0.5 s for every animation.
	/// </summary>
	private float title_smooth_time = 0.5f;
	private float menu_smooth_time = 0.5f;
	private float robot_smooth_time = 0.5f;
	private float strip_1_zoom_smooth_time = 0.5f;
	private float strip_1_back_smooth_time = 0.5f;
	private float strip_2_zoom_smooth_time = 0.5f;
	private float strip_2_back_smooth_time = 0.5f;
	private float strip_3_zoom_smooth_time = 0.5f;
	private float strip_3_back_smooth_time = 0.5f;
	private float play_button_smooth_time = 0.5f;
	/// <summary>
	/// SmoothDamp reads and writes velocity through ref, so each axis of each animation needs its
	/// own field that persists across frames; sharing one would couple unrelated motions.
	/// </summary>
	private float title_vel_y = 0f;
	private float menu_vel_x = 0f;
	private float menu_vel_y = 0f;
	private float robot_vel_x = 0f;
	private float robot_vel_y = 0f;
	private float strip_1_vel_zoom_x = 0f;
	private float strip_1_vel_zoom_y = 0f;
	private float strip_1_vel_back_x = 0f;
	private float strip_1_vel_back_y = 0f;
	private float strip_2_vel_zoom_x = 0f;
	private float strip_2_vel_zoom_y = 0f;
	private float strip_2_vel_back_x = 0f;
	private float strip_2_vel_back_y = 0f;
	private float strip_3_vel_zoom_x = 0f;
	private float strip_3_vel_zoom_y = 0f;
	private float strip_3_vel_back_x = 0f;
	private float strip_3_vel_back_y = 0f;
	
	private float play_button_vel_x = 0f;
	private float play_button_vel_y = 0f;
	
	/// <summary>
	/// Absolute thresholds on timer_1, computed once in Start.
	/// </summary>
	private float timer_tot;
	private float time_strip_1_to_zoom;
	private float time_strip_1_to_back;
	
	private float time_strip_2_to_zoom;
	private float time_strip_2_to_back;
	
	private float time_strip_3_to_zoom;
	private float time_strip_3_to_back;
	
	private float time_to_exit;
	private float time_to_auto_exit;
	// Use this for initialization
	void Start () {
		// These reads must come before SetStart zeroes the positions, which holds as long as
		// StartStrips is called after Start.
		title_pos = title.localPosition;
		menu_pos = menu.localPosition;
		robot_pos = robot.localPosition;
		pos_strip_1 = strip_1.localPosition;
		pos_strip_2 = strip_2.localPosition;
		pos_strip_3 = strip_3.localPosition;
		
		// Zero width and height let each zoom grow its strip from nothing, while z stays 1.
		strip_1.localScale = new Vector3(0f,0f,1f);
		strip_2.localScale = new Vector3(0f,0f,1f);
		strip_3.localScale = new Vector3(0f,0f,1f);
		
		play_button.localScale = new Vector3(0f,0f,1f);
		play_button.gameObject.SetActive(false);
		
	//ADD 1 sec at the beginning
		float time_strip_1_to_zoom_set = 1f;
		// Reused for all three strips as the gap between zooming in and moving back.
		float time_strip_1_to_operate = 1.5f;
		
		float time_strip_2_to_zoom_set = 1.5f;
		
		float time_strip_3_to_zoom_set = 2f;
		
		// Each stage is timed from the one before, so changing one gap shifts every later stage.
		// Strip 1 zooms at 1 s and goes back at 2.5. Strip 2 zooms at 4.0 and goes back at 5.5.
		// Strip 3 zooms at 7.5 and goes back at 9.0. The button appears at 11.0, and auto exit
		// comes at 18.0.
		time_strip_1_to_zoom = time_strip_1_to_zoom_set;
		time_strip_1_to_back = time_strip_1_to_zoom + time_strip_1_to_operate;
		
		time_strip_2_to_zoom = time_strip_1_to_back + time_strip_2_to_zoom_set;
		time_strip_2_to_back = time_strip_2_to_zoom + time_strip_1_to_operate;
		
		time_strip_3_to_zoom = time_strip_2_to_back + time_strip_3_to_zoom_set;
		time_strip_3_to_back = time_strip_3_to_zoom + time_strip_1_to_operate;
		
		// Reuses strip 3's 2 s zoom gap as the pause before the button.
		time_to_exit = time_strip_3_to_back + time_strip_3_to_zoom_set;
	time_to_auto_exit = time_to_exit + 7f;
	}
	
	// Update is called once per frame
	void Update () {
		// Nothing runs until StartStrips sets this flag, and nothing here clears it.
		if(strips){
			RemoveHome();
			timer_tot = 1f;
			timer_1 += Time.deltaTime;
			// The checks are independent ifs, so a stage keeps being called every frame once its
			// threshold passes and stages overlap. At 4.2 s, strip 1's zoom and back and strip 2's
			// zoom all still run.
			if(timer_1 >= time_strip_1_to_zoom){
				Strip_1_ZoomIn();
			}
			if(timer_1 >= time_strip_1_to_back)
				Strip_1_Back();
			
			if(timer_1 >= time_strip_2_to_zoom)
				Strip_2_ZoomIn();
			if(timer_1 >= time_strip_2_to_back)
				Strip_2_Back();
			
			if(timer_1 >= time_strip_3_to_zoom)
				Strip_3_ZoomIn();
			if(timer_1 >= time_strip_3_to_back)
				Strip_3_Back();
			
			if(timer_1 >= time_to_exit){
				play_button.gameObject.SetActive(true);
				PlayButton_ZoomIn();
			}
			
			// Writes the same preferences as the play button's click handler, so waiting and
			// clicking lead to the same level.
			if(timer_1 >= time_to_auto_exit){
				//AUTO CONFIRM
				PlayerPrefs.SetInt("strips_played", 1);
				PlayerPrefs.SetInt("tank_selected", 1);
				PlayerPrefs.SetString("loading_scene", "Level_" + 1 + "_" + 1);
				PlayerPrefs.SetString("level_selected", "Level_" + 1 + "_" + 1);
				PlayerPrefs.Save();
				Application.LoadLevel("Load_Scene");
			}
		}
	}
	
		
	
	
	private void Strip_1_ZoomIn(){
		// Grows x and y from 0 toward 0.5 over roughly half a second.
		float ny = 0.5f;
		float nx = 0.5f;
		float new_size_x = Mathf.SmoothDamp(strip_1.localScale.x,nx,ref strip_1_vel_zoom_x,strip_1_zoom_smooth_time);
		float new_size_y = Mathf.SmoothDamp(strip_1.localScale.y,ny,ref strip_1_vel_zoom_y,strip_1_zoom_smooth_time);
		strip_1.localScale = new Vector3(new_size_x,new_size_y,strip_1.localScale.z);
	}
	private void Strip_1_Back(){
		// Moves the strip from the origin set by SetStart back to its recorded position; z is set
		// directly, not damped.
		float new_y = Mathf.SmoothDamp(strip_1.localPosition.y,pos_strip_1.y,ref strip_1_vel_back_y,strip_1_back_smooth_time);
		float new_x = Mathf.SmoothDamp(strip_1.localPosition.x,pos_strip_1.x,ref strip_1_vel_back_x,strip_1_back_smooth_time);
		strip_1.localPosition = new Vector3(new_x,new_y, pos_strip_1.z);
	}
	private void Strip_2_ZoomIn(){
		float ny = 0.5f;
		float nx = 0.5f;
		float new_size_x = Mathf.SmoothDamp(strip_2.localScale.x,nx,ref strip_2_vel_zoom_x,strip_2_zoom_smooth_time);
		float new_size_y = Mathf.SmoothDamp(strip_2.localScale.y,ny,ref strip_2_vel_zoom_y,strip_2_zoom_smooth_time);
		strip_2.localScale = new Vector3(new_size_x,new_size_y, strip_2.localScale.z);
	}
	private void Strip_2_Back(){
		float new_y = Mathf.SmoothDamp(strip_2.localPosition.y,pos_strip_2.y,ref strip_2_vel_back_y,strip_2_back_smooth_time);
		float new_x = Mathf.SmoothDamp(strip_2.localPosition.x,pos_strip_2.x,ref strip_2_vel_back_x,strip_2_back_smooth_time);
		strip_2.localPosition = new Vector3(new_x,new_y, pos_strip_2.z);
	}
	private void Strip_3_ZoomIn(){
		float ny = 0.5f;
		float nx = 0.5f;
		float new_size_x = Mathf.SmoothDamp(strip_3.localScale.x,nx,ref strip_3_vel_zoom_x,strip_3_zoom_smooth_time);
		float new_size_y = Mathf.SmoothDamp(strip_3.localScale.y,ny,ref strip_3_vel_zoom_y,strip_3_zoom_smooth_time);
		strip_3.localScale = new Vector3(new_size_x,new_size_y, strip_3.localScale.z);
	}
	private void Strip_3_Back(){
		float new_y = Mathf.SmoothDamp(strip_3.localPosition.y,pos_strip_3.y,ref strip_3_vel_back_y,strip_3_back_smooth_time);
		float new_x = Mathf.SmoothDamp(strip_3.localPosition.x,pos_strip_3.x,ref strip_3_vel_back_x,strip_3_back_smooth_time);
		strip_3.localPosition = new Vector3(new_x,new_y, pos_strip_3.z);
	}
	
	private void PlayButton_ZoomIn(){
		// The button grows to full size 1 on both axes, with z held at 1.
		float ny = 1f;
		float nx = 1f;
		float new_size_y = Mathf.SmoothDamp(play_button.localScale.y,ny,ref play_button_vel_y,play_button_smooth_time);
		float new_size_x = Mathf.SmoothDamp(play_button.localScale.x,nx,ref play_button_vel_x,play_button_smooth_time);
		play_button.localScale = new Vector3(new_size_x,new_size_y,1f);
	}
	
	private void SetStart(){
		strip_1.localPosition = new Vector3(0,0,0);
		strip_2.localPosition = new Vector3(0,0,0);
		strip_3.localPosition = new Vector3(0,0,0);
		this.transform.localPosition = new Vector3(0,0,0);
		// An unassigned pz3d tests false, so it is simply skipped.
		if(pz3d)
			pz3d.gameObject.SetActive(false);
	}
	
	private void RemoveHome(){
		// Targets: the title's y goes to 600, the menu to (-1100, -700) and the robot to (700,
		// -500); the title's x and every z are left as they are.
		float ny = 600f;
		float nx = -1100f;
		float nzy = -700f;
		float nrx = 700f;
		float nry = -500f;
		
		float new_position_y = Mathf.SmoothDamp(title.localPosition.y, ny ,ref title_vel_y, title_smooth_time);
		title.localPosition = new Vector3(title.localPosition.x,new_position_y,title.localPosition.z);
		
		float new_position_zy = Mathf.SmoothDamp(menu.localPosition.y, nzy ,ref menu_vel_y, menu_smooth_time);
		float new_position_zx = Mathf.SmoothDamp(menu.localPosition.x, nx ,ref menu_vel_x, menu_smooth_time);
		menu.localPosition = new Vector3(new_position_zx,new_position_zy,menu.localPosition.z);
		
		float new_position_ry = Mathf.SmoothDamp(robot.localPosition.y, nry ,ref robot_vel_y, robot_smooth_time);
		float new_position_rx = Mathf.SmoothDamp(robot.localPosition.x, nrx ,ref robot_vel_x, robot_smooth_time);
		robot.localPosition = new Vector3(new_position_rx,new_position_ry,robot.localPosition.z);
	}
	
	public void StartStrips(){
		SetStart();
		strips = true;
	}
}
