/*
 * Builds one HUD quad in Awake for each QuadObj entry, via QuadManager.MakeGUI. Each quad sits two
 * units forward plus its override offset, is cut from the shared atlas and is parented to this
 * transform. The quads can later be looked up by name or by list index.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Scripts-Player/HUD Control")]
public class HUDControl : MonoBehaviour
{
    public Texture2D textureAtlas;
    [SerializeField] public QuadObj[] objects;

    List<Transform> hudObjects = new List<Transform>();
    bool[] lastState;

    void Awake()
    {
        foreach (QuadObj i in objects)
        {
            hudObjects.Add(QuadManager.MakeGUI(i.Name, Vector3.forward * 2 + i.overridePosition, textureAtlas, i.texturePixelPosition, transform).transform);
        }
    }
    public Transform Get(string name)
    {
        // Returns the first quad with a matching name, or null when none matches.
        foreach (Transform i in hudObjects)
        {
            if (i.name == name)
                return i;
        }
        return null;
    }
    public static GameObject GetHUD(string name)
    {
        // Uses the first HUDControl the scene search finds.
        return ((HUDControl)FindObjectOfType(typeof(HUDControl))).Get(name).gameObject;
    }
    public Transform Get(int index)
    {
        return hudObjects[index];
    }
}
