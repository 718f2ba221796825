// Stand-in for the Unity engine: objects, components, behaviours, and Instantiate/Destroy.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public class Object {
		string objectName;
		public virtual string name { get { return objectName; } set { objectName = value; } }
		internal bool destroyed;

		internal virtual bool IsGone { get { return destroyed; } }
		static bool IsNull(Object o) { return (object)o == null || o.IsGone; }

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : (object)a == (object)b; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return this == o as Object; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		/// <summary>Copies the whole tree of original into the level, fields as they are, and returns
		/// the copy's counterpart of original.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject source = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
			var made = new List<MonoBehaviour>();
			GameObject copy = source.CopyTree(null, made);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.Awaken(made);
			if (original is GameObject) return copy;
			return copy.components[source.components.IndexOf((Component)original)];
		}

		/// <summary>Removes the object at the end of the frame.</summary>
		public static void Destroy(Object obj) {
			GameObject go = obj as GameObject;
			// Only GameObjects are queued, so a Component passed here stays in place, unlike
			// Unity, which removes that component.
			if (go != null) Engine.pendingDestroy.Add(go);
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool inLevel;
		public string tag = "Untagged";
		public Transform transform;

		/// <summary>A new object belongs to the loaded level.</summary>
		public GameObject(string name) {
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			inLevel = true;
			Engine.objects.Add(this);
		}
		GameObject() { }

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour) Engine.Awaken(new List<MonoBehaviour> { c as MonoBehaviour });
			return c;
		}

		public T GetComponent<T>() where T : class {
			foreach (Component c in components) if (c is T) return c as T;
			return null;
		}

		/// <summary>Self first, then the children depth first.</summary>
		public T GetComponentInChildren<T>() where T : class {
			T found = GetComponent<T>();
			if (found != null) return found;
			foreach (Transform child in transform.children) {
				found = child.gameObject.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return null;
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Light light { get { return GetComponent<Light>(); } }

		/// <summary>An object of the level, by name.</summary>
		public static GameObject Find(string name) {
			// Only an exact name matches here, while Unity's Find also takes a path with '/'
			// separators.
			foreach (GameObject go in Engine.objects) if (go.name == name && !go.destroyed) return go;
			return null;
		}

		internal GameObject CopyTree(Transform parent, List<MonoBehaviour> made) {
			// Every copy keeps its source's name here, while Unity appends (Clone) to the name of
			// the root of an instantiated tree.
			GameObject copy = new GameObject { name = name, tag = tag, inLevel = true };
			Engine.objects.Add(copy);
			foreach (Component c in components) {
				Component cc = c is Transform ? new Transform {
					localPosition = transform.localPosition, localRotation = transform.localRotation, localScale = transform.localScale
				} : c.Copy();
				cc.gameObject = copy;
				copy.components.Add(cc);
				if (cc is MonoBehaviour) made.Add((MonoBehaviour)cc);
			}
			copy.transform = (Transform)copy.components[components.IndexOf(transform)];
			copy.transform.parentTransform = parent;
			if (parent != null) parent.children.Add(copy.transform);
			foreach (Transform child in transform.children) child.gameObject.CopyTree(copy.transform, made);
			return copy;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		internal override bool IsGone { get { return destroyed || gameObject == null || gameObject.destroyed; } }
		/// <summary>
		/// In this shallow copy, fields that refer to other objects of the tree still point at the
		/// originals, whereas Unity's Instantiate redirects them to the copies.
		/// </summary>
		internal Component Copy() { return (Component)MemberwiseClone(); }

		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : class { return gameObject.GetComponentInChildren<T>(); }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Camera camera { get { return gameObject.camera; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Light light { get { return gameObject.light; } }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	/// <summary>Scripts' Awake, Start, FixedUpdate and Update are found by name, public or not.</summary>
	public class MonoBehaviour : Behaviour {
		internal bool started;
	}

	public class WaitForEndOfFrame { }
}
