/*
 * Extension helpers for transforms, vectors, lists, curves and logging. The vertex and snap
 * methods pass through to Helper and Mathr, and Shuffle reorders a list in place with
 * cryptographic random numbers.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Security.Cryptography;

static class ExtensionMethods
{
    /// <summary>
    /// Depth-first search that checks the node itself before its children, returning the first
    /// match or null.
    /// </summary>
    public static Transform Search(this Transform target, string name)
    {
        if (target.name == name) return target;

        for (int i = 0; i < target.childCount; ++i)
        {
            var result = Search(target.GetChild(i), name);
            if (result != null) return result;
        }

        return null;
    }
        
    public static Vector3[] GetMyVertices(this Transform fromTransform)
    {
        return Helper.GetWorldPointsIn(fromTransform);
    }

    public static Vector3[] GetMyVertices(this GameObject fromGameObject)
    {
        return fromGameObject.transform.GetMyVertices();
    }

    public static Vector3 Mean(this Vector3[] points)
    {
        Vector3 sum = Vector3.zero;
        for (int i = 0; i < points.Length; i++)
        {
            sum += points[i];
        }
        // An empty array gives Vector3.zero rather than dividing by zero; Average does the same.
        return points.Length > 0 ? sum * (1f / points.Length) : Vector3.zero;
    }

    public static Vector3 Average(this Vector3[] points)
    {
        Vector3 sum = Vector3.zero;
        for (int i = 0; i < points.Length; i++)
        {
            sum += points[i];
        }
        return points.Length > 0 ? sum / points.Length : Vector3.zero;
    }

    public static Vector3 Average(this List<Vector3> points)
    {
        return points.ToArray().Average();
    }

    public static float EvaluateCurve(this AnimationCurve curve, float t, float multiplier)
    {
        return curve.Evaluate(t) * multiplier;
    }

    public static Vector3 SnapTo(this Vector3 v3, float snapAngle)
    {
        return Mathr.SnapTo(v3, snapAngle);
    }

    public static bool isEmpty<T>(this List<T> list)
    {
        return list.Count == 0;
    }

    public static void Log(this MonoBehaviour script, string log)
    {
        Debug.Log(script.GetType() + ": " + log);
    }

    /// <summary>
    /// Fisher-Yates shuffle that uses four bytes from a cryptographic generator per step.
    /// </summary>
    public static void Shuffle<T>(this IList<T> list)
    {
        var provider = new RNGCryptoServiceProvider();
        int n = list.Count;
        while (n > 1)
        {
            byte[] box = new byte[4];
            // Rejection keeps the draw unbiased: only values below the largest multiple of n are
            // kept. For n = 10, the values 4294967290 to 4294967295 are drawn again, so each
            // remainder from 0 to 9 is equally likely.
            do
                provider.GetBytes(box);
            while (!(System.BitConverter.ToUInt32(box, 0) < n * (System.UInt32.MaxValue / n)));
            int k = (int)(System.BitConverter.ToUInt32(box, 0) % n);
            // Position k is swapped with the last unshuffled slot, n - 1; lists with fewer than
            // two items stay unchanged.
            n--;
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
        provider.Dispose();
    }
}
