// Stand-in for the ScoreFlash asset: PushWorld writes "ScoreFlash <object> <text>" to the engine's
// log instead of showing the floating text. Written from the game's calls.
using UnityEngine;

public class ScoreFlash
{
	public static ScoreFlash Instance { get; } = new ScoreFlash();

	public void PushWorld(ScoreFlashFollow3D follow, string text)
	{
		Debug.Log("ScoreFlash " + (follow ? follow.name : "null") + " " + text);
	}
}

public class ScoreFlashFollow3D : MonoBehaviour
{
}
