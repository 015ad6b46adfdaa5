/*
 * When the object is selected in the editor, draws gizmo lines from it to each of node's collision
 * points.
 */
using UnityEngine;

public class test : MonoBehaviour
{
    public MKNode node;

    void OnDrawGizmosSelected()
    {
        foreach(Vector3 point in node.GetCollisionPoints())
        {
            Gizmos.DrawLine(transform.position, point);
        }
    }

    void OnWillRenderObject()
    {
        
    }
}
