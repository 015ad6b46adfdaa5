/*
 * Static math helpers: angle wrapping and snapping, sine oscillation, Perlin-noise vectors and
 * easing curves over a 0 to 1 time.
 */
using UnityEngine;

public struct Mathr {

	public const float Tau = 2 * Mathf.PI;

	/// <summary>
	/// Shifts once by the range width; 370 with 0 to 360 gives 10.
	/// </summary>
	public static float LoopAround(float value, float min, float max) {
		if(value < min)
			return value + (max - min);
		else if(value > max)
			return value - (max - min);

		return value;
	}
	
	public static Vector3 RotateToDirection(Vector3 rotateFrom, Vector3 rotateTo, Vector3 vector) {
		return Quaternion.FromToRotation(rotateFrom, rotateTo) * vector;
	}
	
	public static float Oscillate(float t, float speed, float diameter) {
		return Mathf.Sin((t*speed) % diameter);
	}
	
	/// <summary>
	/// The period is 2 × diameter; t = diameter/2 gives sin(π/2) = 1.
	/// </summary>
	public static float Oscillate(float t, float diameter) {
		return Mathf.Sin((t) * Mathf.PI / diameter);
	}
	
	public static Vector2 perlinVec2(float t) {
		return new Vector2(Mathf.PerlinNoise(t, 0), 
						   Mathf.PerlinNoise(0, t));
	}
	
	public static Vector2 perlinVec2(Vector2 t) {
		return new Vector2(Mathf.PerlinNoise(t.x, 0), 
						   Mathf.PerlinNoise(0, t.y));
	}

	public static int SnapTo(float angle, int limit) {
		// The nearest multiple of 360/limit; limit 7 snaps to multiples of 51.43.
		float angleSnap = 360f / limit;
		return Mathf.RoundToInt(Mathf.Round(angle / angleSnap) * angleSnap);
	}

	public static int SnapTo(Vector2 vector, int limit) {
		// Returns the sector index of the vector's angle; adding limit before % limit maps
		// negative angles into 0 to limit−1. With limit 4, (0,1) gives 1 and (0,−1) gives −1 + 4 =
		// 3.
		return (Mathf.RoundToInt(Mathf.Atan2(vector.y, vector.x) / (Tau / limit)) + limit) % limit;
	}

	public static Vector3 SnapTo(Vector3 v3, float snapAngle) {
		float angleV3 = Vector3.Angle (v3, Vector3.up);
		
		// Vectors within half a step of up or down snap straight there, which also avoids a zero
		// cross-product axis when v3 is parallel to up.
		if (angleV3 < snapAngle/2) {
			return Vector3.up * v3.magnitude;
		}
		if (angleV3 > 180-snapAngle/2) {
			return Vector3.down * v3.magnitude;
		}
		
		// With snapAngle 45 and a 50° angle from up, snapTo is 45 − 50 = −5; rotating by it about
		// up × v3 turns v3 toward up while keeping its length.
		float snapTo = Mathf.Round (angleV3/snapAngle) * snapAngle - angleV3;
		Vector3 axis = Vector3.Cross (Vector3.up, v3);
		Quaternion q = Quaternion.AngleAxis (snapTo, axis);

		return q * v3;
	}

	public static float LineSize(int point, int distance) {
		// Rises from 0 at point 0 to 1 at half the distance, and back to 0 at the distance.
		float half = distance / 2f;
		if (point < half) {
			return point / half;
		} else {
			return 1 - ((point - half) / half);
		}
	}

	// http://www.cboard.cprogramming.com/game-programming/88143-simple-ease-function.html
	public static float CustomTweening(float start, float end, float duration, float time) {
		time = time / duration;
		
		float timeSquared = time*time;
		float timeCubed = timeSquared * time;
		
		// end multiplies the curve; at time = duration the terms sum to 0 (−4.7 + 2.3 + 8.4 − 10 +
		// 4), so the result returns to start.
		return start + end * ( (-4.7f)*timeCubed*timeSquared + 2.3f*timeSquared*timeSquared + 8.4f*timeCubed - 10f*timeSquared + 4*time);
	}

	public static float CustomTweening(float time) {
		return CustomTweening (0, 1, 1, time);
	}

	public static float CustomTween(float time) {
		// Rises from 0 at time 0 to 1 at time 0.5, where the raw polynomial is 0.4375, then falls
		// back to 0 at time 1.
		return (-5*Mathf.Pow(time, 4) + 10*Mathf.Pow(time, 3) - 8*Mathf.Pow(time, 2) + 3*time) / 0.4375f;
	}

}
