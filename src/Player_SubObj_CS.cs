using UnityEngine;

/// <summary>
/// On each rigidbody part of a tank. It gives the part its gravity: every physics step it pushes
/// the rigidbody along y by gravity_force, and GravityReverse flips that sign.
/// </summary>
public class Player_SubObj_CS : MonoBehaviour
{
	public float gravity_force = -9.0f;
	
	// Use this for initialization
	void Start ()
	{
			rigidbody.useGravity = false;
	}
	
	void FixedUpdate ()
	{
			rigidbody.AddForce(new Vector3(0.0f, gravity_force, 0.0f), ForceMode.Acceleration);
	}
	
	public void GravityReverse()
	{
			gravity_force *= -1.0f;
	}
}
