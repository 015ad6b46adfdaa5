/*
 * Places nine jittered vectors around the grid points -1 to 1 on x and y and snaps each with
 * SnapTo(45). Only the snapped vectors are drawn, as rays, every physics step.
 */
using UnityEngine;
using System.Collections.Generic;

public class VectorSnapTest : MonoBehaviour 
{
    List<Vector2> vectors = new List<Vector2>();
    List<Vector2> snappedVectors = new List<Vector2>();
    
	void Start () 
    {
        for(int i = -1; i < 2; i++)
        {
            for (int j = -1; j < 2; j++)
            {
                // Each offset is within ±0.2 of a grid point, so the middle entry lies near zero.
                vectors.Add(new Vector2(
                    i + Random.Range(-0.2f, 0.2f), 
                    j + Random.Range(-0.2f, 0.2f)));
                Vector3 snapped = new Vector3(vectors[vectors.Count - 1].x, vectors[vectors.Count - 1].y, 0).SnapTo(45);
                snappedVectors.Add(new Vector2(snapped.x, snapped.y));
            }
        }
	}

    void FixedUpdate()
    {
        foreach(var vec in snappedVectors)
        {
            Debug.DrawRay(transform.position, new Vector3(vec.x, vec.y, 0));
        }
    }
}
