using UnityEngine;

/// <summary>
/// An shattering glass object
/// </summary>
public sealed class GlassShatter : MonoBehaviour 
{
	/// <summary>
	/// The sound to play when it shatters
	/// </summary>
	private AudioClip shatterSound;

	/// <summary>
	/// The local corner of the area the shards spawn in
	/// </summary>
	[SerializeField]
	private Vector3 shatterPosition = Vector3.zero;

	/// <summary>
	/// Half the size of the area the shards spawn in
	/// </summary>
	[SerializeField]
	private Vector3 shatterRange = Vector3.zero;

	/// <summary>
	/// How many shards are spawned
	/// </summary>
	public int shardAmount = 20;

	/// <summary>
	/// Draws the box the shards spawn in
	/// </summary>
	private void OnDrawGizmosSelected()
	{
		// A zero range draws nothing.
		if (shatterRange != Vector3.zero)
		{
			Gizmos.color = Color.red;

			// Edges are full size, twice the range. The twelve lines below are the box's edges
			// from the corner.
			Vector3 width = new Vector3(shatterRange.x, 0f, 0f) * 2f;
			Vector3 height = new Vector3(0f, shatterRange.y, 0f) * 2f;
			Vector3 depth = new Vector3(0f, 0f, shatterRange.z) * 2f;

			DrawLine(width);
			DrawLine(height);
			DrawLine(depth);
			DrawLine(depth, depth + width);
			DrawLine(depth, depth + height);
			DrawLine(width, width + height);
			DrawLine(width, width + depth);
			DrawLine(depth + width, depth + width + height);
			DrawLine(height, height + width);
			DrawLine(height, height + depth);
			DrawLine(height + depth, height + depth + width);
			DrawLine(height + width, height + width + depth);
		}
	}

	/// <summary>
	/// Draws a line from the shatter position to the point specified
	/// </summary>
	/// <param name="transformPointB">The end of the line, relative to the shatter position.</param>
	private void DrawLine(Vector3 transformPointB)
	{
		DrawLine(Vector3.zero, transformPointB);
	}

	/// <summary>
	/// Draws a line between two points relative to the shatter position
	/// </summary>
	/// <param name="transformPointA">The start of the line.</param>
	/// <param name="transformPointB">The end of the line.</param>
	private void DrawLine(Vector3 transformPointA, Vector3 transformPointB)
	{
		// Points are local, so the box follows the glass's position, rotation and scale.
		Gizmos.DrawLine(transform.TransformPoint(shatterPosition + transformPointA), transform.TransformPoint(shatterPosition + transformPointB));
	}

	/// <summary>
	/// Inits the refs and loads the sound from the resources folder
	/// </summary>
	private void Awake()
	{
		// Registered under "Shatterable" for lookup, and removed again in OnDestroy.
		ReferenceManager.AddRef("Shatterable", this);

		// The path is relative to a Resources folder. Load returns null if the clip is not found.
		shatterSound = Resources.Load("Audio/Sounds/Objects/Glass/Obj_Glass_Breaking", typeof(AudioClip)) as AudioClip;
	}
	
	/// <summary>
	/// Removes the ref when destroyed
	/// </summary>
	private void OnDestroy()
	{
		ReferenceManager.RemoveRef("Shatterable", this);
	}

	/// <summary>
	/// Spawns the shards, pushes them away from the force position and destroys itself
	/// </summary>
	/// <param name="forcePosition">What position the 'bomb' goes off at.</param>
	/// <param name="maxDist">The strength of the shatter</param>
	public void Shatter(Vector3 forcePosition, float maxDist)
	{
		// Without shard prefabs nothing happens and the glass stays.
		if (PrefabManager.GetPrefabs("shards") != null && PrefabManager.GetPrefabs("shards").Length > 0)
		{
			for (int i = 0; i < shardAmount; i++)
			{
				// Each shard spawns at a random point in the box, with the glass's rotation.
				GameObject shard = (GameObject)Instantiate(PrefabManager.GetPrefabs("shards")[Random.Range(0, PrefabManager.GetPrefabs("shards").Length)], transform.TransformPoint(shatterPosition + Vector3.Scale(shatterRange * 2, new Vector3(Random.value, Random.value, Random.value))), transform.rotation);
				// The force is distance times the absolute maxDist times the offset vector, always
				// away from forcePosition. For example, 2 units away with maxDist 3 gives 2 * 3 *
				// 2 = 12.
				shard.rigidbody.AddForce(Mathf.Abs(Vector3.Distance(shard.transform.position, forcePosition) * -maxDist) * (shard.transform.position - forcePosition));
			}

			// PlayClipAtPoint uses its own temporary source, so the sound outlives this object.
			AudioSource.PlayClipAtPoint(shatterSound, transform.position);

			Destroy(gameObject);
		}
	}
}
