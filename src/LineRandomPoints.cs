/*
 * Each LateUpdate lays evenly spaced points from this object to target and draws them as debug
 * segments shaded from red toward green, so the line follows both ends as they move.
 */
using UnityEngine;

public class LineRandomPoints : MonoBehaviour {
    public Transform target;
    public int dots = 5;
    public float randomScale = 1;
    public float tStep = 0.2f;

    private Vector3 startPosition;
    
    private Vector3[] points;

    void Start() {
        startPosition = transform.position;
        // Holds dots interior points plus the two ends; e.g. dots 5 gives 7 points and 6 segments.
        points = new Vector3[dots + 2];
        points[0] = transform.position;
        points[dots + 1] = target.position;
    }

    void LateUpdate() {
        GeneratePositions();
        
        for (int i = 0; i < points.Length - 1; i++) {
            Debug.DrawLine(points[i], points[i + 1], Color.Lerp(Color.red, Color.green, (float)i / (float)(points.Length)));
        }
    }

    void GeneratePositions() {
		Vector3 direction = target.position - this.transform.position ;
		// The line follows both objects as they move.
		startPosition = transform.position;
		points[0] = startPosition;
		points[points.Length - 1] = target.position;
		
		for (int i = 1; i < points.Length-1; i++) {

            // The fraction is i/(Length-1), so with 7 points, point 3 sits exactly halfway.
            points[i] = startPosition + Vector3.Scale(direction, Vector3.one * i/ (float)(points.Length - 1));
		}
		
    }
}
