// Stand-in for the GameAnalytics SDK: GA.API.Design.NewEvent writes "GA <name> <value>" to the
// engine's log instead of sending the event. Written from the game's calls.
using System.Globalization;
using UnityEngine;

public static class GA
{
	public static readonly GA_API API = new GA_API();
}

public class GA_API
{
	public readonly GA_Design Design = new GA_Design();
}

public class GA_Design
{
	public void NewEvent(string eventName, float eventValue)
	{
		Debug.Log("GA " + eventName + " " + eventValue.ToString("0.###", CultureInfo.InvariantCulture));
	}
}
