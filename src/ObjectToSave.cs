using System;
using UnityEngine;

/// <summary>
/// This determines what object is checked when a trigger is activated
/// </summary>
public class ObjectToSave : MonoBehaviour 
{
	/// <summary>
	/// Checkpoint reads this to find the player.
	/// </summary>
	public Type objectType;

	public enum Type { Object, Player, TriggerRelated }
}
