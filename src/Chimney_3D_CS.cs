/*
 * Turns off the legacy particle emitter on this object; Turret_CS calls this when its turret
 * breaks.
 */
using UnityEngine;

public class Chimney_3D_CS : MonoBehaviour
{
	public void Broke()
	{
			transform.gameObject.particleEmitter.emit = false;
	}
}
