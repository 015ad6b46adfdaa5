/*
 * Each physics step draws a debug line from this object to the point Helper.NearestVertexTo gives
 * for its position and target.
 */
using UnityEngine;

public class DebugNearestVertex : MonoBehaviour 
{
    public Transform target;

    void FixedUpdate () 
    {
        Debug.DrawLine(transform.position, Helper.NearestVertexTo(transform.position, target));
    }
}
