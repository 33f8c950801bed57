// Stand-in for the Unity engine: objects, components, messages and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
		public static bool operator ==(Object a, Object b) { bool x = a, y = b; return x == y && (!x || ReferenceEquals(a, b)); }
		public static bool operator !=(Object a, Object b) => !(a == b);

		/// <summary>Fields that point into the original point into the copy, which is active.</summary>
		public static Object Instantiate(Object original) {
			var map = new Dictionary<Object, Object>();
			GameObject copy = Copy(original as GameObject ?? ((Component)original).gameObject, null, map);
			foreach (Component c in map.Values.OfType<Component>())
				for (Type t = c.GetType(); t != null; t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(Members))
						if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object m)) f.SetValue(c, m);
			// Unity keeps a clone of an inactive original inactive; in this stub the copied root
			// is switched on either way.
			copy.SetActive(true);
			return map[original];
		}

		static GameObject Copy(GameObject o, Transform parent, Dictionary<Object, Object> map) {
			var c = new GameObject(o.name) { layer = o.layer, activeSelf = parent != null && o.activeSelf };
			map[o] = c;
			map[o.transform] = c.transform;
			c.transform.Attach(parent);
			c.transform.localPosition = o.transform.localPosition;
			c.transform.localScale = o.transform.localScale;
			c.transform.eulerAngles = o.transform.eulerAngles;
			foreach (Component k in o.components.Skip(1)) {
				// In this stub, MemberwiseClone leaves non-Object references such as lists shared
				// with the original and carries private fields over, whereas Unity copies only
				// serialized fields, each into the clone's own data.
				var n = (Component)k.MemberwiseClone();
				n.awake = n.started = false;
				if (n is Renderer r) r.material = new Material { color = r.material.color };
				c.components.Add(n);
				map[k] = n;
			}
			foreach (Transform t in o.transform.children) Copy(t.gameObject, c.transform, map);
			return c;
		}

		/// <summary>
		/// This stub accepts only GameObjects and removes them at once with OnDisable but no
		/// OnDestroy, whereas Unity also destroys components, waits until the frame ends and sends
		/// OnDestroy.
		/// </summary>
		public static void Destroy(Object o) {
			var g = (GameObject)o;
			if (g.activeInHierarchy) g.Walk(false);
			g.transform.Attach(null);
			Kill(g);
		}

		static void Kill(GameObject g) {
			g.destroyed = true;
			EngineHost.objects.Remove(g);
			foreach (Component c in g.components) c.destroyed = true;
			foreach (Transform t in g.transform.children) Kill(t.gameObject);
		}

		/// <summary>
		/// Does nothing in this stub; Unity keeps the object alive across scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object o) { }
		public static Object FindObjectOfType(Type type) => Active().FirstOrDefault(type.IsInstanceOfType);
		public static T[] FindObjectsOfType<T>() where T : Object => Active().OfType<T>().ToArray();
		static IEnumerable<Component> Active() => EngineHost.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components);
	}

	public class Component : Object {
		public GameObject gameObject;
		internal bool awake, started;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component {
		public void StartCoroutine(IEnumerator routine) { EngineHost.Resume(this, routine); }
	}

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		public int layer;
		public bool activeSelf { get; internal set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public Transform transform => (Transform)components[0];

		public GameObject(string name) {
			this.name = name;
			components.Add(new Transform { gameObject = this });
			EngineHost.objects.Add(this);
		}

		public T AddComponent<T>() where T : Component, new() {
			var c = new T { gameObject = this };
			components.Add(c);
			if (activeInHierarchy) Wake(c);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public void SetActive(bool value) {
			bool was = activeInHierarchy;
			activeSelf = value;
			if (was != activeInHierarchy) Walk(value);
		}

		internal void Walk(bool on) {
			foreach (Component c in components.ToArray()) {
				if (on) Wake(c); else Send(c, "OnDisable");
			}
			foreach (Transform t in transform.children.ToArray())
				if (t.gameObject.activeSelf) t.gameObject.Walk(on);
		}

		static void Wake(Component c) {
			if (!c.awake) { c.awake = true; Send(c, "Awake"); }
			Send(c, "OnEnable");
		}

		public void BroadcastMessage(string methodName, params object[] args) {
			foreach (Component c in components.ToArray()) Send(c, methodName, args);
			foreach (Transform t in transform.children.ToArray()) t.gameObject.BroadcastMessage(methodName, args);
		}

		internal static void Send(Component c, string message, params object[] args) {
			for (Type t = c.GetType(); t != null; t = t.BaseType) {
				MethodInfo m = t.GetMethods(Members)
					.FirstOrDefault(x => x.Name == message && x.GetParameters().Length == args.Length);
				if (m == null) continue;
				if (m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null) is IEnumerator routine) ((MonoBehaviour)c).StartCoroutine(routine);
				return;
			}
		}
	}

	public class Transform : Component {
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition, localScale = Vector3.one, eulerAngles;

		/// <summary>Setting it keeps world position and scale.</summary>
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position, s = lossyScale;
				Attach(value);
				position = p;
				localScale = Divide(s, ParentScale);
			}
		}

		internal void Attach(Transform p) {
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = p;
			if (p != null) p.children.Add(this);
		}

		Vector3 ParentScale => parentTransform == null ? Vector3.one : parentTransform.lossyScale;
		public Vector3 lossyScale => Vector3.Scale(ParentScale, localScale);

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + Vector3.Scale(ParentScale, localPosition); }
			set { localPosition = parentTransform == null ? value : Divide(value - parentTransform.position, ParentScale); }
		}

		/// <summary>The rotation is kept but moves no child.</summary>
		public void Rotate(Vector3 eulers) { eulerAngles += eulers; }

		static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(a.x / b.x, a.y / b.y, a.z / b.z);
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
