/*
 * Fades every child renderer's material in from transparent to full alpha at start, then fades it
 * out after the object enters a trigger named "Point_Fade", and destroys it at one named
 * "Point_End". Both fades share alpha_val, so the fade-out starts from wherever the fade-in
 * reached.
 */
using UnityEngine;

public class ArrowPath_CS : MonoBehaviour
{
		Renderer[] renderers;
		bool fade = false;
		float alpha_step;
		float alpha_val;
		float alpha_in_step;
		float alpha_time = 0.8f;
		float alpha_in_time = 1.3f;
		bool fade_start = true;
		float fade_normal_val = 1.0f;
	
	// Use this for initialization
	void Start ()
	{
			renderers = gameObject.GetComponentsInChildren<Renderer>();
			// Rates per second: 1.0 / 0.8 = 1.25, so fading out takes 0.8 s; 1.0 / 1.3 ≈ 0.77, so
			// fading in takes about 1.3 s.
			alpha_step = fade_normal_val/alpha_time;
			alpha_in_step = fade_normal_val/alpha_in_time;
	}
	
	// Update is called once per frame
	void Update ()
	{
			if(fade_start)
			{
					// alpha_val steps once per frame; the loop only writes the colour.
					alpha_val += alpha_in_step*Time.deltaTime;
					if(alpha_val >= fade_normal_val)
					{
							alpha_val = fade_normal_val;
							fade_start = false;
					}
					for(int i = 0; i < renderers.Length; i++)
					{
							renderers[i].material.color = new Color(1.0f, 1.0f, 1.0f, alpha_val);
					}
			}
			
			if(fade)
			{
					// Keeps decreasing every frame with no lower bound until Point_End destroys
					// the object.
					alpha_val -= alpha_step*Time.deltaTime;
					for(int i = 0; i < renderers.Length; i++)
					{
							renderers[i].material.color = new Color(1.0f, 1.0f, 1.0f, alpha_val);
					}
			}
	}
	
	void OnTriggerEnter(Collider other) {
			if(other.gameObject.name == "Point_End")
			{
					Destroy(gameObject);
			}
			else
			if(other.gameObject.name == "Point_Fade")
			{
					fade = true;
			}

    
	}
}
