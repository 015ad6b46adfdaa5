/*
 * Loads the next scene in build order when the player enters this volume.
 */
using UnityEngine;

public class LevelExit : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	void OnTriggerEnter(Collider otherObject)
	{
        if(otherObject.tag == "Player")
        {
            NextLevel();
        }
	}

    public static void NextLevel()
    {
        // After the last scene it wraps to 0: with 5 scenes, index 4 fails 4 < 4 and loads 0.
        if (Application.loadedLevel < Application.levelCount - 1)
        {
            Application.LoadLevel(Application.loadedLevel + 1);
            return;
        }
        Application.LoadLevel(0);
    }
}
