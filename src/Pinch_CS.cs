using UnityEngine;

/// <summary>
/// On the "EasyTouch" object. The reload buttons tell it whether a touch is on a button.
/// </summary>
public class Pinch_CS : MonoBehaviour
{
	public bool a_touch = false;
	
	public void SetATouch()
	{
			a_touch = true;
	}
	
	public void RemoveATouch()
	{
			a_touch = false;
	}
}
