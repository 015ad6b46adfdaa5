// Stand-in for the Unity engine: sound, animation, particles, cameras, lights, renderers,
// materials, textures and meshes. Plain state: nothing is played, simulated or drawn; what a
// script sets it can read back, and clips and animation states run for their length.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; internal set; }
		/// <summary>A blank clip of the given length (host).</summary>
		public static AudioClip Blank(string name, float length) { return new AudioClip { name = name, length = length }; }
	}

	public class AudioSource : Behaviour
	{
		float startedAt;
		bool playing, paused;

		public AudioClip clip { get; set; }
		public float volume { get; set; }
		public bool playOnAwake { get; set; }
		/// <summary>
		/// playOnAwake is stored but never acted on, so nothing plays until Play is called; Unity
		/// starts a source that has a clip and playOnAwake when it wakes.
		/// </summary>
		public AudioSource() { volume = 1f; playOnAwake = true; }

		public bool isPlaying
		{
			get { return playing && !paused && clip != null && Time.time - startedAt <= clip.length; }
		}
		public void Play() { playing = true; paused = false; startedAt = Time.time; }
		public void Stop() { playing = false; paused = false; }
		public void Pause() { paused = true; }
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		/// <summary>
		/// volumeScale is ignored here, unlike Unity, which scales the one-shot's volume by it.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale) { Host.Sounds.Add(name + ": " + (clip == null ? "null" : clip.name)); }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Host.Sounds.Add(position + ": " + (clip == null ? "null" : clip.name)); }
	}

	public class AnimationClip : Object
	{
		public float length { get; internal set; }
		/// <summary>A blank clip of the given length (host).</summary>
		public static AnimationClip Blank(string name, float length) { return new AnimationClip { name = name, length = length }; }
	}

	public class TrackedReference { }

	public class AnimationState : TrackedReference
	{
		internal AnimationClip clip;
		internal float startedAt;
		internal bool playing;
		public float speed { get; set; }
		internal AnimationState() { speed = 1f; }
		/// <summary>
		/// No wrap mode is kept, so every state stops after its clip length divided by the absolute
		/// speed; in Unity a looping clip plays on until it is stopped.
		/// </summary>
		internal bool IsPlaying { get { return playing && (Time.time - startedAt) * Math.Abs(speed) < clip.length; } }
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		readonly List<string> played = new List<string>();

		public AnimationClip clip { get; set; }
		/// <summary>Adds a named state (host, and Unity's AddClip).</summary>
		public void AddClip(AnimationClip clip, string newName)
		{
			states[newName] = new AnimationState { clip = clip };
			if (this.clip == null) this.clip = clip;
		}
		/// <summary>The names of the states played so far, in order (host).</summary>
		public List<string> Played { get { return played; } }

		public AnimationState this[string name] { get { AnimationState s; return states.TryGetValue(name, out s) ? s : null; } }
		public AnimationClip GetClip(string name) { AnimationState s = this[name]; return s == null ? null : s.clip; }
		public bool isPlaying { get { foreach (AnimationState s in states.Values) if (s.IsPlaying) return true; return false; } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.IsPlaying; }

		public bool Play()
		{
			if (clip == null) return false;
			foreach (KeyValuePair<string, AnimationState> s in states) if (s.Value.clip == clip) return Play(s.Key);
			return false;
		}
		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			if (s == null) { Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
			Stop();
			return Blend(s, animation);
		}
		public void CrossFade(string animation) { Play(animation); }
		/// <summary>
		/// fadeLength is ignored: the new state starts at once and every other state stops, where
		/// Unity fades them over that time.
		/// </summary>
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void Blend(string animation) { AnimationState s = this[animation]; if (s != null) Blend(s, animation); }
		bool Blend(AnimationState s, string name)
		{
			s.playing = true;
			s.startedAt = Time.time;
			played.Add(name);
			return true;
		}
		public void Stop() { foreach (AnimationState s in states.Values) s.playing = false; }
	}

	public class ParticleSystem : Component
	{
		bool playing = true;
		public bool enableEmission { get; set; }
		public Color startColor { get; set; }
		public bool isPlaying { get { return playing; } }
		/// <summary>Particles emitted so far (host).</summary>
		public int Emitted { get; private set; }
		public ParticleSystem() { enableEmission = true; startColor = Color.white; }
		public void Play() { playing = true; }
		/// <summary>Ends the system, as its duration does (host).</summary>
		public void Finish() { playing = false; }
		public void Emit(int count) { Emitted += count; }
	}

	public class ParticleEmitter : Component
	{
		public bool emit { get; set; }
		/// <summary>Particles emitted so far (host).</summary>
		public int Emitted { get; private set; }
		public void Emit(Vector3 pos, Vector3 velocity, float size, float energy, Color color, float rotation, float angularVelocity) { Emitted++; }
	}
	internal class EllipsoidParticleEmitter : ParticleEmitter { }

	public class ParticleAnimator : Component
	{
		public Color[] colorAnimation { get; set; }
		public ParticleAnimator() { colorAnimation = new Color[5]; }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; }
		public Camera() { fieldOfView = 60f; }
	}

	public class Light : Behaviour
	{
		public float intensity { get; set; }
		public float range { get; set; }
		public Light() { intensity = 1f; range = 10f; }
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader here, unlike Unity, where a shader that is not found gives
		/// null.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object
	{
		public int width { get; internal set; }
		public int height { get; internal set; }
	}

	public class Texture2D : Texture
	{
		/// <summary>A blank texture (host).</summary>
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		internal Texture2D() : this(4, 4) { }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public Color color { get; set; }
		public Shader shader { get; set; }
		public int renderQueue { get; set; }
		public Material() { color = Color.white; renderQueue = 2000; }
		internal Material Copy()
		{
			Material m = new Material { name = name + " (Instance)", color = color, shader = shader, renderQueue = renderQueue };
			foreach (KeyValuePair<string, Texture> t in textures) m.textures[t.Key] = t.Value;
			foreach (KeyValuePair<string, Vector2> o in offsets) m.offsets[o.Key] = o.Value;
			return m;
		}

		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset
		{
			get { Vector2 o; return offsets.TryGetValue("_MainTex", out o) ? o : Vector2.zero; }
			set { SetTextureOffset("_MainTex", value); }
		}
		public Texture GetTexture(string propertyName) { Texture t; return textures.TryGetValue(propertyName, out t) ? t : null; }
		public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
	}

	public abstract class Renderer : Component
	{
		Material[] shared = { new Material() };
		bool instanced;

		public bool enabled { get; set; }
		public bool castShadows { get; set; }
		public bool receiveShadows { get; set; }
		protected Renderer() { enabled = true; castShadows = true; receiveShadows = true; }

		// The first read gives this renderer its own copies, as Unity does.
		public Material material
		{
			get { return materials[0]; }
			set { shared = new[] { value }; instanced = true; }
		}
		public Material[] materials
		{
			get
			{
				if (!instanced)
				{
					Material[] copies = new Material[shared.Length];
					for (int i = 0; i < shared.Length; i++) copies[i] = shared[i] == null ? null : shared[i].Copy();
					shared = copies;
					instanced = true;
				}
				return (Material[])shared.Clone();
			}
			set { shared = (Material[])value.Clone(); instanced = true; }
		}
		/// <summary>The materials as the scene gave them (host).</summary>
		public Material[] sharedMaterials { get { return shared; } set { shared = value; instanced = false; } }
	}

	public class MeshRenderer : Renderer { }
	public class LineRenderer : Renderer { }
	public class ParticleRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
	}

	public class Mesh : Object
	{
		List<int[]> subMeshes = new List<int[]> { new int[0] };

		Vector3[] vertexList = new Vector3[0], normalList = new Vector3[0];
		Vector2[] uvList = new Vector2[0];

		// As in Unity, the arrays are copied on the way in and on the way out.
		public Vector3[] vertices { get { return (Vector3[])vertexList.Clone(); } set { vertexList = (Vector3[])value.Clone(); } }
		public Vector3[] normals { get { return (Vector3[])normalList.Clone(); } set { normalList = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])uvList.Clone(); } set { uvList = (Vector2[])value.Clone(); } }

		public int[] triangles
		{
			get { List<int> all = new List<int>(); foreach (int[] s in subMeshes) all.AddRange(s); return all.ToArray(); }
			set { subMeshes = new List<int[]> { (int[])value.Clone() }; }
		}
		public int subMeshCount { get { return subMeshes.Count; } }
		public int[] GetTriangles(int submesh) { return (int[])subMeshes[submesh].Clone(); }
		public void SetTriangles(int[] triangles, int submesh)
		{
			while (subMeshes.Count <= submesh) subMeshes.Add(new int[0]);
			subMeshes[submesh] = (int[])triangles.Clone();
		}
		/// <summary>
		/// The body is empty, so the arrays keep their order, where Unity may reorder vertices and
		/// triangles for rendering.
		/// </summary>
		public void Optimize() { }
		public void RecalculateNormals()
		{
			Vector3[] n = new Vector3[vertexList.Length];
			int[] t = triangles;
			for (int i = 0; i + 2 < t.Length; i += 3)
			{
				Vector3 face = Vector3.Cross(vertexList[t[i + 1]] - vertexList[t[i]], vertexList[t[i + 2]] - vertexList[t[i]]);
				n[t[i]] += face; n[t[i + 1]] += face; n[t[i + 2]] += face;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			normals = n;
		}
		/// <summary>
		/// Each instance contributes all of its triangles, and its normals are copied
		/// untransformed. Unity takes only the submesh named by the instance's subMeshIndex and
		/// turns the normals by the matrix as well.
		/// </summary>
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
		{
			List<Vector3> v = new List<Vector3>(), nrm = new List<Vector3>();
			List<Vector2> uvs = new List<Vector2>();
			List<int> tris = new List<int>();
			List<int[]> subs = new List<int[]>();
			foreach (CombineInstance c in combine)
			{
				if (c.mesh == null) continue;
				int offset = v.Count;
				foreach (Vector3 p in c.mesh.vertices) v.Add(useMatrices && c.transform.m != null ? c.transform.MultiplyPoint3x4(p) : p);
				nrm.AddRange(c.mesh.normals);
				uvs.AddRange(c.mesh.uv);
				int[] ct = c.mesh.triangles;
				int[] shifted = new int[ct.Length];
				for (int i = 0; i < ct.Length; i++) shifted[i] = ct[i] + offset;
				if (mergeSubMeshes) tris.AddRange(shifted); else subs.Add(shifted);
			}
			vertices = v.ToArray(); normals = nrm.ToArray(); uv = uvs.ToArray();
			subMeshes = mergeSubMeshes ? new List<int[]> { tris.ToArray() } : subs;
		}
		internal Mesh Copy()
		{
			Mesh m = new Mesh { name = name + " Instance", vertices = vertexList, normals = normalList, uv = uvList };
			m.subMeshes = new List<int[]>(subMeshes);
			return m;
		}
	}

	public struct CombineInstance
	{
		public Mesh mesh { get; set; }
		public Matrix4x4 transform { get; set; }
	}

	public class MeshFilter : Component
	{
		Mesh shared;
		bool instanced;
		// The first read of mesh gives this object its own copy, as Unity does.
		public Mesh mesh
		{
			get
			{
				if (!instanced) { shared = shared == null ? new Mesh() : shared.Copy(); instanced = true; }
				return shared;
			}
			set { shared = value; instanced = true; }
		}
		public Mesh sharedMesh { get { return shared; } set { shared = value; instanced = false; } }
	}
}
