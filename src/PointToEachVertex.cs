/*
 * Each physics step draws a red line to target from the average of this transform's vertices. Only
 * vertices within 5 units of target count, and only those whose linecast from target hits nothing
 * on the mask Helper.Layermask("Default") gives.
 */
using UnityEngine;
using System.Collections.Generic;

public class PointToEachVertex : MonoBehaviour
{
    public Transform target;
    Vector3[] points;
    Vector3 lastPos;
    Quaternion lastRot;
    Vector3 direction;

    void FixedUpdate()
    {
        points = transform.GetMyVertices();

        List<Vector3> usefulPoints = new List<Vector3>();

        for (int i = 0; i < points.Length; i++)
        {
            if (Vector3.Distance(points[i], target.position) < 5 && !Physics.Linecast(target.position, points[i], Helper.Layermask("Default")))
            {
                usefulPoints.Add(points[i]);
            }
        }
        if (usefulPoints.Count > 0)
        {
            Debug.DrawLine(usefulPoints.ToArray().Average(), target.position, Color.red);
        }
    }
}
