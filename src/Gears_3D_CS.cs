using UnityEngine;

/// <summary>
/// A turret's gear. It spins about z at rotation_speed degrees per second until Stop.
/// </summary>
public class Gears_3D_CS : MonoBehaviour
{
		// cache my transform for faster performance (recommended by Unity docs)
		Transform _cacheTransform;
		
		Vector3 gearRotation;
		
		public float rotation_speed = 50.0f;
		
		private bool stopped = false;
	// Use this for initialization
	void Start ()
	{
			gearRotation = new Vector3(0.0f,0.0f,rotation_speed);
			_cacheTransform = this.transform;
	}
	
	// Update is called once per frame
	void Update ()
	{
			if(!stopped)
			{
					_cacheTransform.localEulerAngles = _cacheTransform.localEulerAngles + gearRotation * Time.deltaTime;
			}
	}
	
	public void Stop()
	{
			stopped = true;
	}
}
