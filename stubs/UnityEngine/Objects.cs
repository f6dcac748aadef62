// Stand-in for the Unity engine: objects, components, the transform hierarchy and the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		public string name { get; set; }

		// A destroyed object tests false and equals null, as in the engine.
		public static implicit operator bool (Object o) => !(o is null) && !o.destroyed;
		/// <summary>
		/// Two different destroyed objects are equal here, while Unity compares them by instance
		/// and finds them unequal.
		/// </summary>
		public static bool operator == (Object a, Object b) => ReferenceEquals(a, b) || (!a && !b);
		public static bool operator != (Object a, Object b) => !(a == b);
		public override bool Equals (object o) => ReferenceEquals(this, o);
		public override int GetHashCode () => base.GetHashCode();

		// Copies the object with its children and components; references inside the copied
		// hierarchy point at the copies.
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			var copies = new Dictionary<Object, Object>();
			// Only a GameObject can be copied here, and the rotation is ignored; Unity also clones
			// from a component and applies the rotation.
			GameObject copy = Copy((GameObject)original, null, copies);
			foreach (Component c in copies.Values.OfType<Component>())
				foreach (FieldInfo f in Fields(c))
					if (f.GetValue(c) is Object o && copies.TryGetValue(o, out Object mapped))
						f.SetValue(c, mapped);
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			return copy;
		}

		static GameObject Copy (GameObject original, Transform parent, Dictionary<Object, Object> copies) {
			var copy = new GameObject(original.name) { tag = original.tag };
			copies[original] = copy;
			copies[original.transform] = copy.transform;
			copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localScale = original.transform.localScale;
			foreach (Component c in original.components.Skip(1)) {
				Component n = copy.AddComponent(c.GetType());
				copies[c] = n;
				// Only public instance fields are copied; Unity also copies private fields marked
				// SerializeField.
				foreach (FieldInfo f in Fields(c))
					f.SetValue(n, f.GetValue(c));
			}
			foreach (Transform child in original.transform)
				Copy(child.gameObject, copy.transform, copies);
			return copy;
		}

		static FieldInfo[] Fields (Component c) => c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance);

		// Removes the object and its children at the end of the frame.
		public static void Destroy (Object obj) {
			// Only a GameObject can be destroyed here; Unity's Destroy also takes a single
			// component.
			Engine.destroying.Add((GameObject)obj);
		}

		public static T[] FindObjectsOfType<T> () where T : Object =>
			Engine.scene.ToArray().SelectMany(g => g.components.Prepend<Object>(g)).OfType<T>().ToArray();
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene = true;
		public string tag = "Untagged";
		public Transform transform => (Transform)components[0];

		public GameObject (string name) {
			this.name = name;
			AddComponent<Transform>();
			Engine.scene.Add(this);
		}

		public T AddComponent<T> () where T : Component => (T)AddComponent(typeof(T));

		/// <summary>
		/// Awake is never sent in this stub, while Unity calls it before OnEnable.
		/// </summary>
		public Component AddComponent (Type type) {
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (inScene)
				Send(c, "OnEnable");
			return c;
		}

		public T GetComponent<T> () => components.OfType<T>().FirstOrDefault();

		public static GameObject Find (string name) => Engine.scene.FirstOrDefault(g => g && g.name == name);

		public void SendMessage (string methodName, SendMessageOptions options) {
			// The options are ignored, so RequireReceiver with no receiver passes silently here,
			// where Unity logs an error.
			SendAll(methodName);
		}

		// Calls the named method, private too, on one component if it has one.
		internal static void Send (Component c, string methodName, params object[] args) {
			MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if (m != null && m.GetParameters().Length == args.Length)
				m.Invoke(c, args);
		}

		internal void SendAll (string methodName, params object[] args) {
			foreach (Component c in components.ToArray())
				Send(c, methodName, args);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T> () => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component {
		internal bool started;
	}

	public class Transform : Component, IEnumerable {
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Vector3 position {
			// The parent's scale and rotation are not applied, while Unity's position goes through
			// the parent's full transform.
			get => parentTransform ? parentTransform.position + localPosition : localPosition;
			set => localPosition = parentTransform ? value - parentTransform.position : value;
		}

		// Keeps the world position, as the engine does.
		public Transform parent {
			get => parentTransform;
			set {
				Vector3 p = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = p;
			}
		}

		public IEnumerator GetEnumerator () => children.ToList().GetEnumerator();
	}

	/// <summary>
	/// The host's side of the engine: the scenes in build order, loading them and running frames.
	/// </summary>
	public static class Engine {
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<GameObject> destroying = new List<GameObject>();
		internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		internal static int pending = -1;

		// Registers a scene, or replaces the one of that name, whose objects build makes.
		public static void AddScene (string name, Action build) {
			int i = scenes.FindIndex(s => s.name == name);
			if (i < 0)
				scenes.Add((name, build));
			else
				scenes[i] = (name, build);
		}

		public static void Load (string name) {
			foreach (GameObject g in scene.ToArray())
				Remove(g);
			destroying.Clear();
			pending = -1;
			Application.loadedLevel = scenes.FindIndex(s => s.name == name);
			Application.loadedLevelName = name;
			scenes[Application.loadedLevel].build();
		}

		// Takes an object and its children out of the scene so that it stands for a prefab.
		public static GameObject Prefab (GameObject g) {
			g.inScene = false;
			scene.Remove(g);
			foreach (Transform child in g.transform)
				Prefab(child.gameObject);
			return g;
		}

		public static void Frame (float seconds) {
			Time.unscaledDeltaTime = seconds;
			Input.NextFrame();
			MonoBehaviour[] behaviours = Object.FindObjectsOfType<MonoBehaviour>();
			foreach (MonoBehaviour b in behaviours)
				if (b && !b.started) {
					b.started = true;
					GameObject.Send(b, "Start");
				}
			foreach (MonoBehaviour b in behaviours)
				if (b)
					GameObject.Send(b, "Update");
			Physics2D.Simulate();
			GUI.drawn.Clear();
			foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>())
				if (b.started)
					GameObject.Send(b, "OnGUI");
			foreach (GameObject g in destroying.ToArray())
				if (g) {
					g.transform.parent = null;
					Remove(g);
				}
			destroying.Clear();
			Input.keys.Clear();
			if (pending >= 0)
				Load(scenes[pending].name);
		}

		static void Remove (GameObject g) {
			if (!g)
				return;
			g.SendAll("OnDisable");
			g.SendAll("OnDestroy");
			g.destroyed = true;
			g.components.ForEach(c => c.destroyed = true);
			scene.Remove(g);
			foreach (Transform child in g.transform)
				Remove(child.gameObject);
		}
	}
}
