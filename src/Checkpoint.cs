using UnityEngine;

/// <summary>
/// The checkpoint, used for reloading the game, should only be in dialogue scenes and such
/// </summary>
public sealed class Checkpoint : MonoBehaviour 
{
	/// <summary>
	/// Should it be destroyed on save.
	/// </summary>
	public bool destroyOnSave;

	/// <summary>
	/// The rotation of the player.
	/// </summary>
	private static Vector2 playerRotation = Vector2.zero;

	/// <summary>
	/// When the player leaves this, it'll save
	/// </summary>
	/// <param name="trigger">Trigger.</param>
	private void OnTriggerExit(Collider trigger)
	{
		// Only leaving the trigger saves, not entering it.
		if (trigger.CompareTag("Player"))
		{
			Save();
		}
	}
	
	/// <summary>
	/// Creates a list of game objects that will be retrieved when loading.
	/// </summary>
	public void Save()
	{
		// The old snapshot is destroyed first, so only one snapshot exists at a time.
		foreach (GameObject obj in SavedObjects.List)
		{
			Destroy(obj);
		}

		SavedObjects.List.Clear();

		ObjectToSave[] objs = (ObjectToSave[])FindObjectsOfType(typeof(ObjectToSave));
		Object[] players = ReferenceManager.GetRefs("Player");
		
		for (int i = 0; i < objs.Length; i++)
		{
			// A Player object must also carry an FpsController. Its look rotation is kept in a
			// static field and written back on load.
			if (objs[i].GetComponent<ObjectToSave>().objectType == ObjectToSave.Type.Player)
				playerRotation = objs[i].GetComponent<FpsController>().xyRotation;

			GameObject obj = (GameObject)Instantiate(objs[i].gameObject);
		
			// Instantiate wakes the copy, and a player's copy registers itself as "Player"; copies
			// are deactivated at once so they don't run or collide while they wait in the scene,
			// and the live player is registered again below.
			obj.SetActive(false);
			
			SavedObjects.List.Add(obj);
		}
		if (players != null)
			ReferenceManager.SetRef("Player", players);
		
		// The checkpoint is destroyed only after the snapshot is taken, so it saves just once.
		if (destroyOnSave)
			Destroy(gameObject);
	}
	
	/// <summary>
	/// Destroys every object to save and restores the saved copies, or reloads the level if nothing was saved
	/// </summary>
	public static void Load()
	{
		// Copies destroyed with the level they were saved in are dropped; with no snapshot left,
		// the whole level is reloaded instead.
		SavedObjects.List.RemoveAll(obj => obj == null);
		if (SavedObjects.Count > 0)
		{
			// Destroy takes effect at the end of the frame, so old and restored objects both exist
			// until then.
			foreach (ObjectToSave obj in (ObjectToSave[])FindObjectsOfType(typeof(ObjectToSave)))
			{
				Destroy(obj.gameObject);
			}
			
			foreach (GameObject obj in SavedObjects.List)
			{
				// The stored copy is instantiated, not activated, so the same snapshot can be
				// loaded again.
				GameObject go = (GameObject)Instantiate(obj);
				
				if (go.GetComponent<ObjectToSave>().objectType == ObjectToSave.Type.Player)
					go.GetComponent<FpsController>().startRotation = playerRotation;
			
				// Activated last, after the rotation is restored; the player's Start takes its
				// look angles from startRotation, so the copy looks where the player looked.
				go.SetActive(true);
			}
		}
		else
		{
			Application.LoadLevel(Application.loadedLevel);
		}
	}
	
	/// <summary>
	/// Draws an icon in scene view so can see which object is the save point 
	/// </summary>
	private void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position, "checkpoint.png");
	}
}

/// <summary>
/// The class for storing all objects in the scene for later retrieving when reloading
/// Should be saved when a new save point is reached
/// </summary>
public sealed class SavedObjects
{
	/// <summary>
	/// Initializes a new instance of the <see cref="SavedObjects"/> class.
	/// Initializes the singleton
	/// </summary>
	public SavedObjects()
	{
		// The static initializer calls this while instance is null, so that first object becomes
		// the singleton. Later calls to new leave it unchanged.
		if (instance == null) 
		{
			instance = this;
			Init ();
		}
	}

	/// <summary>
	/// The stored stuff
	/// </summary>
	private System.Collections.Generic.List<GameObject> savedObjects;

	/// <summary>
	/// The (so called) static instance.
	/// </summary>
	private static SavedObjects instance = new SavedObjects();

	/// <summary>
	/// Initializes the class.
	/// </summary>
	private void Init()
	{
		savedObjects = new System.Collections.Generic.List<GameObject>();
	}

	/// <summary>
	/// Gets or sets the saved list.
	/// </summary>
	/// <value>The liist to save.</value>
	public static System.Collections.Generic.List<GameObject> List { get { return instance.savedObjects; } set { instance.savedObjects = value; } }

	/// <summary>
	/// Gets the count.
	/// </summary>
	/// <value>The count.</value>
	public static int Count { get { return instance.savedObjects.Count; } }
}
