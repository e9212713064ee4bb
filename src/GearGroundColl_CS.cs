using UnityEngine;

/// <summary>
/// On each wheel. Coll() is true while the wheel touches something, so the tank is only pushed
/// while a wheel is on the ground.
/// </summary>
public class GearGroundColl_CS : MonoBehaviour
{
	private bool coll = false;
	
	void OnCollisionEnter(Collision collision)
	{
			coll = true;
	}
	
	void OnCollisionStay(Collision collision)
	{
			coll = true;
	}
	
	void OnCollisionExit(Collision collision)
	{
			coll = false;
	}
	
	public bool Coll()
	{
			return coll;
	}
}
