// Stand-in for the Unity engine: the built-in components the scripts use. Nothing is drawn; the
// renderers keep what the scripts set, and a text's size follows its characters.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine {

	public class Texture : Object { }

	/// <summary>A placeholder image of one colour.</summary>
	public class Texture2D : Texture {
		internal Color colour;
		public Color GetPixel(int x, int y) { return colour; }
	}

	public class Sprite : Object { }

	public class Material : Object {
		public Texture mainTexture;
		internal Dictionary<string, Color> colours = new Dictionary<string, Color>();
		public Material() { }
		public Material(Material source) { name = source.name; mainTexture = source.mainTexture; colours = new Dictionary<string, Color>(source.colours); }
		public void SetColor(string property, Color colour) { colours[property] = colour; }
		public Color color {
			get { Color c; return colours.TryGetValue("_Color", out c) ? c : Color.white; }
			set { colours["_Color"] = value; }
		}
	}

	public class Renderer : Component {
		public bool enabled = true;
		Material shared;
		bool ownMaterial;

		/// <summary>As in Unity, the first use makes this renderer's own copy of the material.</summary>
		public Material material {
			get {
				if (!ownMaterial) { shared = shared == null ? new Material() : new Material(shared); ownMaterial = true; }
				return shared;
			}
			set { shared = value; ownMaterial = true; }
		}
		public Material sharedMaterial {
			get { if (shared == null) shared = new Material(); return shared; }
			set { shared = value; }
		}

		public virtual Bounds bounds {
			get {
				TextMesh text = GetComponent<TextMesh>();
				if (text == null) return new Bounds(transform.position, Vector3.zero);
				string[] lines = text.plainText.Split('\n');
				int longest = 0;
				foreach (string line in lines) longest = Math.Max(longest, line.Length);
				Vector3 scale = transform.lossyScale;
				float letter = 0.1f * text.characterSize;
				return new Bounds(transform.position, new Vector3(letter * scale.x * longest, letter * scale.y * lines.Length, 0));
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
	}

	public class LineRenderer : Renderer {
		Vector3[] positions = new Vector3[0];
		public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }

		/// <summary>Holds its positions, taken in world space.</summary>
		public override Bounds bounds {
			get {
				if (positions.Length == 0) return new Bounds(transform.position, Vector3.zero);
				Bounds b = new Bounds(positions[0], Vector3.zero);
				foreach (Vector3 p in positions) b.Encapsulate(p);
				return b;
			}
		}
	}

	public class TextMesh : Component {
		public string text = string.Empty;
		public float characterSize = 1;

		/// <summary>The text as shown: rich-text tags left out.</summary>
		public string plainText { get { return Regex.Replace(text ?? string.Empty, "<[^>]*>", string.Empty); } }
	}

	public class MeshFilter : Component {
		public Mesh mesh;
	}

	public class Mesh : Object {
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		public Vector3[] normals = new Vector3[0];

		/// <summary>Each vertex's normal is the normalised sum of its triangles' face normals.</summary>
		public void RecalculateNormals() {
			normals = new Vector3[vertices.Length];
			for (int i = 0; i + 2 < triangles.Length; i += 3) {
				Vector3 a = vertices[triangles[i]], b = vertices[triangles[i + 1]], c = vertices[triangles[i + 2]];
				Vector3 n = Vector3.Cross(b - a, c - a);
				normals[triangles[i]] += n;
				normals[triangles[i + 1]] += n;
				normals[triangles[i + 2]] += n;
			}
			for (int i = 0; i < normals.Length; i++) normals[i] = normals[i].normalized;
		}
	}

	public class Camera : Behaviour {
		public float fieldOfView = 60;

		/// <summary>The first enabled camera of the level tagged MainCamera.</summary>
		public static Camera main {
			get {
				foreach (GameObject go in Engine.objects) {
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled && go.tag == "MainCamera" && !go.destroyed) return c;
				}
				return null;
			}
		}

		/// <summary>A point in the camera's own axes: z ahead, y up.</summary>
		internal Vector3 InView(Vector3 point) { return Quaternion.Inverse(transform.rotation) * (point - transform.position); }

		/// <summary>Whether a point lies in front of the camera, within its field of view (16:9).</summary>
		internal bool Sees(Vector3 point) {
			Vector3 v = InView(point);
			if (v.z <= 0) return false;
			float tan = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return Math.Abs(v.y) <= v.z * tan && Math.Abs(v.x) <= v.z * tan * 16f / 9f;
		}
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;
		public bool loop;
		public void Play() { if (clip != null) Engine.Report("sound: " + clip.name + (loop ? " (loop)" : string.Empty)); }
		public void PlayOneShot(AudioClip oneShot) { Engine.Report("sound: " + oneShot.name); }
	}

	public class Light : Behaviour {
		public Color color = Color.white;
	}

	public class LensFlare : Behaviour {
		public Color color = Color.white;
	}

	/// <summary>Triggers start the events the host gave for them.</summary>
	public class Animator : Behaviour {
		internal List<AnimationEvent> events = new List<AnimationEvent>();
		public void SetTrigger(string trigger) { Engine.Trigger(this, trigger); }
	}

	/// <summary>An event of one of the Animator's clips: the method called, seconds after the trigger.</summary>
	internal class AnimationEvent {
		public string trigger, method;
		public float seconds;
	}

	public class Collider : Component {
		public bool enabled = true;
	}

	public class SphereCollider : Collider {
		public float radius = 0.5f;
	}

	public static class Physics {
		/// <summary>The enabled sphere colliders of the level whose spheres meet this one.</summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius) {
			var hits = new List<Collider>();
			foreach (GameObject go in Engine.objects) {
				SphereCollider c = go.GetComponent<SphereCollider>();
				if (c == null || !c.enabled || go.destroyed) continue;
				Vector3 s = go.transform.lossyScale;
				float reach = c.radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
				if (Vector3.Distance(position, go.transform.position) <= radius + reach) hits.Add(c);
			}
			return hits.ToArray();
		}
	}
}
