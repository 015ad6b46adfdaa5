using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[AddComponentMenu("Scripts-Player/Reference Manager")]
public sealed class ReferenceManager
{
    /// <summary>
    /// Shared static registry that outlives scene loads; stale entries hold destroyed objects until
    /// CleanRef removes them.
    /// </summary>
    public static List<Reference> References = new List<Reference>();

    /// <summary>
    /// Attempts to retrieve a reference by name, returning the array of objects previously stored in a named varible.
    /// </summary>
    /// <param name="name">Name of the object to find reference to</param>
    /// <returns>The objects stored under the name, or null if it does not exist.</returns>
    public static UnityEngine.Object[] GetRefs(string name)
    {
        foreach (var r in References)
        {
            if (r.Name == name)
                return r.ReferenceList.ToArray();
        }

        return null;
    }

    /// <summary>
    /// Attempts to retrieve a reference by name, returning the single object previously stored in a named varible.
    /// </summary>
    /// <param name="name">Name of the object to find reference to</param>
    /// <returns>The object by name, or null if it does not exist or the variable does not hold exactly one object.</returns>
    public static UnityEngine.Object GetRef(string name)
    {
        foreach (var r in References)
        {
            if (r.Name == name && r.ReferenceList.Count == 1)
            {
                Debug.Log(typeof(GameObject) == r.ReferenceList[0].GetType());
                return r.ReferenceList[0];
            }
        }

        return null;
    }

    public static T GetRef<T>(string name) where T : UnityEngine.Object
    {
        foreach (var r in References)
        {
            // The type must match exactly; a subclass of T is not returned.
            if (r.Name == name && r.ReferenceList.Count == 1 && typeof(T) == r.ReferenceList[0].GetType())
                return r.ReferenceList[0] as T;
        }

        return null;
    }

    /// <summary>
    /// The reference is set to be the specified array of objects.
    /// </summary>
    /// <param name="name">NAme of the reference variable to set.</param>
    /// <param name="refs">Array of objects to assign to the variable.</param>
    public static void SetRef(string name, UnityEngine.Object[] refs)
    {
        foreach (var r in References)
        {
            if (r.Name == name)
            {
                // Replaces the list with a new one built from refs, so later changes to refs are
                // not seen here.
                r.ReferenceList = refs.ToList();

                return;
            }
        }

        // If there was no variable with that name, create one.
        References.Add(new Reference(name, refs));
    }

    /// <summary>
    /// Add a new reference variable holding the array of objects.
    /// </summary>
    /// <param name="name">Name of the variable to add.</param>
    /// <param name="refs">Array of objects to add to the reference list.</param>
    public static void AddRef(string name, UnityEngine.Object[] refs)
    {
        // Adds without checking for an existing name; lookups that return the first match may
        // never see this entry.
        References.Add(new Reference(name, refs));
    }

    /// <summary>
    /// Append an object to the variable specified.
    /// </summary>
    /// <param name="name">Name of the variable to add an object reference to.</param>
    /// <param name="rf">Object to add to the reference list.</param>
    public static void AddRef(string name, UnityEngine.Object rf)
    {
        bool added = false;
        // Appends to every entry with this name, not just the first, and creates one only when
        // none exists.
        foreach (var r in References)
        {
            if (r.Name == name)
            {
                r.ReferenceList.Add(rf);
                added = true;
            }
        }
        if (!added)
        {
            References.Add(new Reference(name, new UnityEngine.Object[] { rf }));
        }
    }
    
    public static void RemoveRef(string name, UnityEngine.Object rf)
    {
        // Removes one occurrence of rf from each entry with this name; entries left empty stay
        // registered.
        foreach (var r in References)
        {
            if (r.Name == name)
            {
                r.ReferenceList.Remove(rf);
            }
        }
    }
    
    public static void CleanRef(string name)
    {
        foreach (var r in References)
        {
            if (r.Name == name)
            {
                r.Clean();
            }
        }
    }

}

[Serializable]
public sealed class Reference
{
    public string Name;

    public List<UnityEngine.Object> ReferenceList;

    public Reference(string name, UnityEngine.Object[] refs)
    {
        Name = name;
        ReferenceList = refs.ToList();
    }

    public Reference(string name, List<UnityEngine.Object> refs)
    {
        Name = name;
        ReferenceList = refs;
    }

    /// <summary>
    /// Walks backwards so removing an item does not shift the indices still to be checked; a null
    /// test on Unity objects also removes destroyed ones.
    /// </summary>
    public void Clean()
    {
        for (int i = ReferenceList.Count - 1; i >= 0; i--)
        {
            if (ReferenceList[i] == null)
                ReferenceList.RemoveAt(i);
        }
    }
}
