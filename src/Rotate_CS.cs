/*
 * Turns the object around local y while rotate is true. When rotate becomes false, it spins back
 * at -400 degrees per second until it is within plus or minus step (or this frame's turn, if larger)
 * of start_angle, then snaps onto it. Rotate(bool) has no effect while rotate_lock is set.
 */
using UnityEngine;

public class Rotate_CS : MonoBehaviour {
	
	Transform _cacheTransform;
	Vector3 gearRotation;
	
	public float rotation_speed = -25;
	
	public bool rotate;
	public bool rotate_lock;
	
	bool restore;
	
	float restore_rot_speed = -400;
	
	public float start_angle = 60;
	
	float step = 6;
	
	// Use this for initialization
	void Start () {
		
		transform.localEulerAngles = new Vector3(0,start_angle,0);
		
		gearRotation = new Vector3(0, rotation_speed, 0);
		
		_cacheTransform = transform;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(rotate){
			
			restore = true;
			
			gearRotation = new Vector3(0, rotation_speed, 0);
			
			_cacheTransform.localEulerAngles += gearRotation * Time.deltaTime;
		}
		else{
			
			if(restore){
				
				//restore
				gearRotation = new Vector3(0, restore_rot_speed, 0);
			
				_cacheTransform.localEulerAngles += gearRotation * Time.deltaTime;
				
				// Euler y is read in the range 0 to 360, so the default window is 54 to 66. It widens
				// to this frame's turn (13.3 degrees at 30 fps), so a long frame cannot jump over it.
				float window = Mathf.Max(step, Mathf.Abs(restore_rot_speed*Time.deltaTime));
				if(_cacheTransform.localEulerAngles.y < start_angle+window){
					if(_cacheTransform.localEulerAngles.y > start_angle-window){
						
						gearRotation = new Vector3(0, rotation_speed, 0);
						
						_cacheTransform.localEulerAngles = new Vector3(_cacheTransform.localEulerAngles.x, start_angle, _cacheTransform.localEulerAngles.z);
						
						restore = false;
					}
				}
			}
			
		}
	}
	
	public void Rotate(bool rec_rotate){
		
		if(!rotate_lock){
			rotate = rec_rotate;
		}
	}
}
