using UnityEngine;

public class Camera_LookAt_3D : MonoBehaviour
{
		public Transform center;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
			// Re-aims every frame, so center stays in view as either object moves.
			transform.LookAt(center);
	}
}
