/*
 * Draws a fixed block of play instructions near the top-left of the screen on every immediate-mode
 * GUI pass.
 */
using UnityEngine;

public class MA_TestUI : MonoBehaviour
{
	public Transform[] spheres;

	private void OnGUI()
	{
		// The label area starts 20 pixels from the left and 40 from the top, and is 450 by 120
		// pixels.
		GUI.Label(new Rect(20f, 40f, 450f, 120f), "Use left/right arrow keys and left mouse button to play. Music ducks (gets quieter) for explosions, then ramps back up soon after. Sound FX have variations. No code needed to be written for any of the sound triggering or ducking. See ReadMe.pdf for more information on how to set things up.There are new playlist controls that support multiple playlists!\n\nHappy gaming - DarkTonic, Inc.");
	}
}
