using UnityEngine;

public struct Mathr {

	public const float Tau = 2 * Mathf.PI;

	/// <summary>
	/// Shifts by max, not by the range width, and only once; 370 with max 360 gives 10.
	/// </summary>
	public static float LoopAround(float value, float min, float max) {
		if(value < min)
			return value + max;
		else if(value > max)
			return value - max;

		return value;
	}
	
	public static Vector3 RotateToDirection(Vector3 rotateFrom, Vector3 rotateTo, Vector3 vector) {
		return Quaternion.FromToRotation(rotateFrom, rotateTo) * vector;
	}
	
	public static float Oscillate(float t, float speed, float diameter) {
		// The modulo runs on t*speed before the sine, so the wave jumps when it wraps at diameter.
		return Mathf.Sin((t*speed) % diameter);
	}
	
	public static float Oscillate(float t, float diameter) {
		// One full period takes 2*diameter units of t.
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
		// Integer division; limit 7 gives 51, not 51.43. Exact multiples and remainders of exactly
		// half return 0.
		float angleSnap = 360 / limit;
		float remainder = angle % angleSnap;
		
		if (remainder > 0 && remainder < angleSnap / 2) {
			return Mathf.RoundToInt(angle - remainder);
		} else if (remainder < angleSnap && remainder > angleSnap / 2) {
			return Mathf.RoundToInt(angle + (angleSnap - remainder));
		}
		
		return 0;
	}

	public static int SnapTo(Vector2 vector, int limit) {
		// Index of the nearest of limit evenly spaced directions, counted anticlockwise from +x;
		// adding limit keeps negative angles in range. With limit 4, (0,1) gives 1.
		int idraw = (Mathf.RoundToInt(Mathf.Atan2(vector.y, vector.x) / (Tau / limit)) + limit) % limit;
		return idraw;
	}

	public static Vector3 SnapTo(Vector3 v3, float snapAngle) {
		float angleV3 = Vector3.Angle (v3, Vector3.up);
		
		// Near-vertical vectors snap straight to up or down, where the cross product axis below
		// would be zero.
		if (angleV3 < snapAngle/2) {
			return Vector3.up * v3.magnitude;
		}
		if (angleV3 > 180-snapAngle/2) {
			return Vector3.down * v3.magnitude;
		}
		
		float num = Mathf.Round (angleV3/snapAngle);
		float snapTo = num * snapAngle - angleV3;
		Vector3 axis = Vector3.Cross (Vector3.up, v3);
		Quaternion q = Quaternion.AngleAxis (snapTo, axis);

		return q * v3;
	}

	public static float LineSize(int point, int distance) {
		// Integer division; distance 5 gives half 2, so point 4 returns 0.
		float half = distance / 2;
		if (point < half) {
			return (float)point / half;
		} else {
			return 1 - ((point - half) / half);
		}
	}

	// http://www.cboard.cprogramming.com/game-programming/88143-simple-ease-function.html
	public static float CustomTweening(float start, float end, float duration, float time) {
		float here = time / duration;
		time = here;
		
		// here and time are equal, so this is here squared.
		float timeSquared = here*time;
		float timeCubed = timeSquared * time;
		
		return start + end * ( (-4.7f)*timeCubed*timeSquared + 2.3f*timeSquared*timeSquared + 8.4f*timeCubed - 10f*timeSquared + 4*time);
	}

	public static float CustomTweening(float time) {
		return CustomTweening (0, 1, 1, time);
	}

	public static float CustomTween(float time) {
		// At time 1 the numerator is 0 and the result is 0; dividing by 0.4375 scales the peak.
		return (-5*Mathf.Pow(time, 4) + 10*Mathf.Pow(time, 3) - 8*Mathf.Pow(time, 2) + 3*time) / 0.4375f;
	}

}
