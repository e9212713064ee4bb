// Stand-in for the NGUI widgets the game's scripts call: UILabel (text), UITweener and TweenScale
// (eases localScale from its current value to the target over the duration), and UICamera (the
// hovered object, set by the host's tap). Written from the game's calls.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }

	public Method method = Method.Linear;
	public float duration = 1f;
	protected float elapsed;

	protected float Eased(float t)
	{
		switch (method)
		{
			case Method.EaseIn: return t * t;
			case Method.EaseOut: return 1f - (1f - t) * (1f - t);
			case Method.EaseInOut: return t * t * (3f - 2f * t);
			default: return t;
		}
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	void Update()
	{
		elapsed += Time.deltaTime;
		float t = duration > 0f ? Mathf.Clamp(elapsed / duration, 0f, 1f) : 1f;
		transform.localScale = Vector3.Lerp(from, to, Eased(t));
		if (t >= 1f) enabled = false;
	}

	/// <summary>Adds or reuses the TweenScale on go and starts it from go's current scale.</summary>
	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale tween = go.GetComponent<TweenScale>() ?? go.AddComponent<TweenScale>();
		tween.from = go.transform.localScale;
		tween.to = scale;
		tween.duration = duration;
		tween.elapsed = 0f;
		tween.enabled = true;
		if (duration <= 0f) go.transform.localScale = scale;
		return tween;
	}
}

public class UICamera : MonoBehaviour
{
	public static GameObject hoveredObject;

	public static bool IsHighlighted(GameObject go) { return hoveredObject == go; }
}
