using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of a script that a scene holds once. Its subclasses' static methods read instance: the
/// live component, set in Awake, else found in the scene.
/// </summary>
public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    private static T m_instance;

    protected static T instance
    {
        get
        {
            if (m_instance == null)
                m_instance = (T)FindObjectOfType(typeof(T));
            return m_instance;
        }
    }

    void Awake()
    {
        m_instance = (T)this;
    }
}

[AddComponentMenu("Scripts-Player/Prefab Manager")]
public sealed class PrefabManager : MonoSingleton<PrefabManager> {

    public List<Prefab> prefabList;

    /// <summary>
    /// Returns the first entry whose name matches, or null if none does; duplicate names after the
    /// first are never reached.
    /// </summary>
    public static UnityEngine.Object[] GetPrefabs(string name)
    {
        foreach (var p in instance.prefabList)
        {
            if (p.name == name)
                return p.prefabs;
        }

        return null;
    }

    /// <summary>
    /// Throws if index is out of range of prefabList.
    /// </summary>
    public static UnityEngine.Object[] GetPrefabs(int index)
    {
        return instance.prefabList[index].prefabs;
    }
}

[Serializable]
public sealed class Prefab
{
    public string name;
    public UnityEngine.Object[] prefabs;

    public Prefab(string newName, UnityEngine.Object[] newPrefabs)
    {
        name = newName;
        prefabs = newPrefabs;
    }
}
