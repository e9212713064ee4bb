using UnityEngine;

public class Tutorial_Trigger_1_CS : MonoBehaviour
{

	public string trigger_name = "Trigger_1";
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
			if(other.gameObject.CompareTag("Player"))
			{
					// Calls the method named by trigger_name on "Tutorial_Triggers", then removes
					// itself so it fires once. That object must exist.
					GameObject tutorial_control = GameObject.Find("Tutorial_Triggers");
					tutorial_control.SendMessage(trigger_name);
					Destroy(this.gameObject);
			}
	}
}
