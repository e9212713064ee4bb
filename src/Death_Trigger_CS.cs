using UnityEngine;

public class Death_Trigger_CS : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	
		void OnTriggerEnter(Collider other)
	{
			// Anything tagged Player gets Death on entry. Objects without a Death method ignore
			// it.
			if(other.gameObject.CompareTag("Player"))
			{
					other.gameObject.SendMessage("Death",SendMessageOptions.DontRequireReceiver);
			}
	}
}
