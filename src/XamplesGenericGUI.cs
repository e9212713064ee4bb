using UnityEngine;

[ExecuteInEditMode]
public class XamplesGenericGUI : MonoBehaviour
{
	
	public Rect labelLocation;
	public Rect buttonLocation;
	public string labelText = "This scene is cool";
	public string buttonText  = "Next Scene";
	/// <summary>
	/// Build index of the scene to load.
	/// </summary>
	public int nextScene;
	
	
	public void OnGUI()
	{
		
		GUI.Label(labelLocation, labelText);
		
		// Short-circuit keeps the button undrawn in edit mode, where OnGUI also runs.
		if(Application.isPlaying && GUI.Button(buttonLocation, buttonText))
			Application.LoadLevel(nextScene);
		
	}
}
