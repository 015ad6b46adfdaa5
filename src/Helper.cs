/*
 * Utilities for Unity objects: gizmo lines and points placed relative to a transform, layer masks
 * built from layer names or indices, vertex queries on a transform's mesh, and factories for child
 * GameObjects with a LineRenderer or legacy particle components. Every Layermask overload funnels
 * into the int[] version, and each Inverse variant complements that result. World-space vertex
 * lists come from a SkinnedMeshRenderer's shared mesh or a MeshFilter's mesh and are converted in
 * place by TransformPointsIn.
 */
using UnityEngine;

public struct Helper {

	/// <summary>
	/// Both endpoints are offset by position in local space before TransformPoint, so the gizmo
	/// follows the transform's rotation and scale.
	/// </summary>
	public static void DrawLine(Transform transform, Vector3 transformPointA, Vector3 transformPointB = default(Vector3), Vector3 position = default(Vector3)) {
		Gizmos.DrawLine(transform.TransformPoint(position + transformPointA),
		                transform.TransformPoint(position + transformPointB));
	}

	public static Vector3 GetPoint(Transform transform, Vector3 transformPoint, Vector3 position = default(Vector3)) {
		return transform.TransformPoint(position + transformPoint);
	}

	public static int Layermask(string layerName) {
		return Layermask(LayerMask.NameToLayer(layerName));
	}
	public static int LayermaskInverse(string layerName) {
		return ~Layermask(layerName);
	}

	public static int Layermask(params string[] layerNames) {
		int[] layers = new int[layerNames.Length];

		for(int i = 0; i < layers.Length; i++) {
			layers[i] = LayerMask.NameToLayer(layerNames[i]);
		}

		return Layermask(layers);
	}
	public static int LayermaskInverse(params string[] layerNames) {
		return ~Layermask(layerNames);
	}
	
	public static int Layermask(int layer) {
		return Layermask(new int[] {layer});
	}
	public static int LayermaskInverse(int layer) {
		return ~Layermask(layer);
	}

	/// <summary>
	/// Sets bit n for each layer index n; {0, 3} gives 1 | 8 = 9, and LayermaskInverse then yields
	/// ~9, every bit except 0 and 3. Expects at least one entry, since layers[0] is read
	/// unconditionally, and writes the shifted bits back into the passed array.
	/// </summary>
	public static int Layermask(int[] layers) {
		int mask = 1 << layers[0]; 
		
		for(int i = 1; i < layers.Length; i++) {
			layers[i] = 1 << layers[i]; 
			mask |= layers[i];
		}

		return mask;
	}
	public static int LayermaskInverse(int[] layers) {
		return ~Layermask(layers);
	}

	public static bool LayerInLayer(string[] inLayer, int layer) {
		return LayerInLayer(Layermask(inLayer), layer);
	}

	/// <summary>
	/// True when the layer's bit is set in the mask; mask 9 with layer 3 gives 9 &amp; 8 = 8, so
	/// true.
	/// </summary>
	public static bool LayerInLayer(int inLayer, int layer) {
		return (inLayer & (1 << layer)) != 0;
	}

	/// <summary>
	/// Compares squared distances in the mesh's local space, skipping square roots, then returns
	/// the winner in world space; a mesh with no vertices yields the transform's own world
	/// position.
	/// </summary>
	public static Vector3 NearestVertexTo(Vector3 point, Transform onTransform) {
		// convert point to local space
		point = onTransform.InverseTransformPoint( point );
		
		Mesh mesh = onTransform.GetComponent<MeshFilter>().mesh;
		float minDistanceSqr = Mathf.Infinity;
		Vector3 nearestVertex = Vector3.zero;
		// scan all vertices to find nearest
		foreach (Vector3 vertex in mesh.vertices) {
			Vector3 diff = point - vertex;
			float distSqr = diff.sqrMagnitude;
			if (distSqr < minDistanceSqr) {
				minDistanceSqr = distSqr;
				nearestVertex = vertex;
			}
		}
		// convert nearest vertex back to world space
		return onTransform.TransformPoint(nearestVertex);
	}
	
	public static Vector3[] GetWorldPointsIn(Transform fromTransform) {
		// A SkinnedMeshRenderer takes precedence over a MeshFilter when both are present.
		if (fromTransform.GetComponent<SkinnedMeshRenderer>()) {
			return TransformPointsIn(GetLocalPointsIn(fromTransform.GetComponent<SkinnedMeshRenderer>()), fromTransform);
		} else {
			return TransformPointsIn(GetLocalPointsIn(fromTransform.GetComponent<MeshFilter>()), fromTransform);
		}
	}
	
	public static Vector3[] GetLocalPointsIn(MeshFilter fromMesh) {
		return fromMesh.mesh.vertices;
	}
	public static Vector3[] GetLocalPointsIn(SkinnedMeshRenderer fromMesh) {
		return fromMesh.sharedMesh.vertices;
	}
	
	/// <summary>
	/// Overwrites each entry of list with its world position and returns that same array.
	/// </summary>
	static private Vector3[] TransformPointsIn(Vector3[] list, Transform onTransform) {
		for(int i = 0; i < list.Length; i++) {
			list[i] = onTransform.TransformPoint(list[i]);
		}
		
		return list;
	}

	public static LineRenderer BuildLineRenderer(string name, Material texture, Transform parent) {
		GameObject LINE = new GameObject(name);
		LINE.transform.parent = parent;

		LineRenderer laser = LINE.AddComponent<LineRenderer>();
		laser.material = texture;
		laser.castShadows = false;
		laser.receiveShadows = false;

		return laser;
	}

	public static ParticleEmitter BuildLegacyParticleSystem(string name, Material texture, Transform parent) {
		GameObject PARTICLE = new GameObject(name);
		PARTICLE.transform.parent = parent;

		ParticleEmitter ret = (ParticleEmitter)PARTICLE.AddComponent("EllipsoidParticleEmitter");
		// Emission starts off, so nothing appears until the caller enables it.
		ret.emit = false;
		
		#pragma warning disable
		ParticleAnimator animator = PARTICLE.AddComponent<ParticleAnimator>();
		// Fades alpha across the five colour-animation keys from 1 down to 0; SetAll can recolour
		// these keys later without touching that fade.
		Color[] SPARK_Colors = animator.colorAnimation;
		SPARK_Colors[0].a = 1f;
		SPARK_Colors[1].a = 0.9f; 
		SPARK_Colors[2].a = 0.7f; 
		SPARK_Colors[3].a = 0.3f; 
		SPARK_Colors[4].a = 0f; 
		animator.colorAnimation = SPARK_Colors;

		ParticleRenderer SPARK_renderer = PARTICLE.AddComponent<ParticleRenderer>();
		SPARK_renderer.material = texture;
		SPARK_renderer.castShadows = false;
		SPARK_renderer.receiveShadows = false;
		#pragma warning restore

		return ret;
	}

	/// <summary>
	/// Replaces the RGB of every entry in place, keeps each alpha, and returns the same array.
	/// </summary>
	public static Color[] SetAll(Color[] colours, Color newColour) {
		for(int j = 0; j < colours.Length; j++) {
			colours[j] = new Color(newColour.r,
		                               newColour.g,
		                               newColour.b,
		                               colours[j].a);
		}
		return colours;
	}
}
