/*
 * While a "Player"-tagged object stays inside, sends it ApplyDamage with damage on every physics
 * step and tells this object's own DamageActive receivers.
 */
using UnityEngine;

public class DamageArea_3D_CS : MonoBehaviour
{
		
		public float damage = 0.1f;
	
	
	void OnTriggerStay(Collider other)
	{
			if(other.gameObject.CompareTag("Player"))
			{
					other.gameObject.SendMessage("ApplyDamage",damage,SendMessageOptions.DontRequireReceiver);
					gameObject.SendMessage("DamageActive",SendMessageOptions.DontRequireReceiver);
			}
	}
}
