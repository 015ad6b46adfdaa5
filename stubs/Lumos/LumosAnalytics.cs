// Stand-in for the third-party analytics SDK's LumosAnalytics, compiled into the game as the SDK's
// scripts were. It records each event (category, id, value) in a list and in the log while an
// object named "Lumos" is in the scene, a non-repeatable one once only. It sends nothing anywhere.
using System.Collections.Generic;
using UnityEngine;

public static class LumosAnalytics
{
	/// <summary>The events recorded so far: "category/id" or "category/id=value".</summary>
	public static readonly List<string> Recorded = new List<string>();

	public static void RecordEvent(string category, string eventID, bool repeatable)
	{
		Record(category + "/" + eventID, category + "/" + eventID, repeatable);
	}

	public static void RecordEvent(string category, string eventID, float value, bool repeatable = true)
	{
		Record(category + "/" + eventID, category + "/" + eventID + "=" + value, repeatable);
	}

	static void Record(string key, string entry, bool repeatable)
	{
		if (!GameObject.Find("Lumos")) return;
		if (!repeatable && Recorded.Exists(e => e == key || e.StartsWith(key + "="))) return;
		Recorded.Add(entry);
		Debug.Log("Lumos event: " + entry);
	}
}
