// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component, Transform, Behaviour, MonoBehaviour.
// A plain object graph: names, tags, active state, parents and children, components, Instantiate, Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object {
		string objName = "";
		internal bool destroyed;
		public virtual string name { get { return objName; } set { objName = value; } }

		public static bool operator ==(Object a, Object b) {
			bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return o is Object ob ? this == ob : o == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj, float t = 0f) { FrameLoop.DestroyLater(obj, t); }
		public static void DestroyObject(Object obj, float t = 0f) { FrameLoop.DestroyLater(obj, t); }
		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// The root of the target's hierarchy is kept even when the target is a child; Unity
			// applies DontDestroyOnLoad only to root objects and logs a warning for a child.
			if (go != null) go.transform.root.gameObject.keep = true;
		}
		public static T FindObjectOfType<T>() where T : Object {
			foreach (GameObject go in FrameLoop.objects)
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is T t && !c.destroyed) return t;
			return null;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return Clone(original, t => { t.position = position; t.rotation = rotation; });
		}
		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null); }

		// Instantiate: a new hierarchy with copies of every component, serialized-like fields copied and
		// references inside the copied hierarchy pointed at the copies; placed, then Awake/OnEnable.
		static Object Clone(Object original, Action<Transform> place) {
			if (!(original is GameObject) && !(original is Component)) {
				// A memberwise copy, so reference fields such as a Material's table of floats stay
				// shared with the original, whereas Unity's Instantiate of such an asset gives an
				// independent copy.
				Object copy = (Object)original.MemberwiseClone();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			GameObject root = Build(src, null, map);
			root.name = src.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			place?.Invoke(root.transform);
			if (root.activeInHierarchy) FrameLoop.Activate(root);
			return map[original];
		}
		static GameObject Build(GameObject src, Transform parent, Dictionary<Object, Object> map) {
			var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, placeholder = src.placeholder };
			go.activeSelfFlag = src.activeSelfFlag;
			map[src] = go;
			map[src.transform] = go.transform;
			Transform t = go.transform, s = src.transform;
			if (parent != null) { t.parentT = parent; parent.children.Add(t); }
			t.localPosition = s.localPosition; t.localRotation = s.localRotation; t.localScale = s.localScale;
			foreach (Component c in src.components)
				if (!(c is Transform)) {
					var n = (Component)Activator.CreateInstance(c.GetType(), true);
					n.go = go;
					if (c is Behaviour b) ((Behaviour)n).enabledFlag = b.enabledFlag;
					go.components.Add(n);
					map[c] = n;
				}
			foreach (Transform child in s.children) Build(child.gameObject, t, map);
			return go;
		}
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map) {
			// Only public fields are read, and [NonSerialized] is not checked; Unity also copies
			// private fields marked [SerializeField] and skips [NonSerialized] ones, so a clone
			// here can differ from Unity's either way.
			for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && Serializable(f.FieldType)) f.SetValue(to, CopyValue(f.GetValue(from), map));
		}
		static object CopyValue(object v, Dictionary<Object, Object> map) {
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			if (v is Array a && a.Rank == 1) {
				var b = (Array)a.Clone();
				for (int i = 0; i < a.Length; i++) b.SetValue(CopyValue(a.GetValue(i), map), i);
				return b;
			}
			if (v is IList l && v.GetType().IsGenericType) {
				var n = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in l) n.Add(CopyValue(e, map));
				return n;
			}
			// A plain [Serializable] class instance, on its own or as an array or list element,
			// comes back as the same instance, so original and clone share it; Unity's Instantiate
			// gives the clone its own copy.
			return v;
		}
		internal static bool Serializable(Type t) {
			// Any value type counts as serializable here, so public struct fields are always
			// copied; Unity copies only its built-in structs and structs marked [Serializable].
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
			return PlainSerializable(t);
		}
		internal static bool PlainSerializable(Type t) {
			return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsGenericType && !typeof(Object).IsAssignableFrom(t)
				&& !(t.Namespace ?? "").StartsWith("System") && t.GetConstructor(Type.EmptyTypes) != null;
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true, keep, placeholder, asset;
		/// <summary>
		/// A plain field that accepts any string, whereas assigning a tag not defined in the
		/// project throws in Unity.
		/// </summary>
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; }

		public GameObject(string name) : this(name, false) {}
		internal GameObject(string name, bool asset) {
			this.name = name;
			this.asset = asset;
			transform = new Transform { go = this, awoken = true };
			components.Add(transform);
			if (!asset) FrameLoop.objects.Add(this);
		}

		public bool activeSelf { get { return activeSelfFlag; } }
		public bool activeInHierarchy {
			get {
				if (!activeSelfFlag || destroyed) return false;
				Transform p = transform.parentT;
				return p == null ? !asset : p.gameObject.activeInHierarchy;
			}
		}
		public void SetActive(bool value) {
			if (activeSelfFlag == value) return;
			if (!value) {
				List<GameObject> wereActive = Tree().Where(g => g.activeInHierarchy).ToList();
				activeSelfFlag = false;
				foreach (GameObject g in wereActive) FrameLoop.Deactivated(g);
			} else {
				activeSelfFlag = true;
				if (activeInHierarchy) FrameLoop.Activate(this);
			}
		}
		internal IEnumerable<GameObject> Tree() {
			yield return this;
			foreach (Transform c in transform.children.ToArray())
				foreach (GameObject g in c.gameObject.Tree()) yield return g;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType) {
			var c = (Component)Activator.CreateInstance(componentType, true);
			c.go = this;
			components.Add(c);
			if (placeholder) Placeholders.Fill(c);
			if (activeInHierarchy) FrameLoop.Wake(c);
			return c;
		}

		// A placeholder (a scene object nobody wrote) answers GetComponent by adding the component.
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) {
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return placeholder && CanAdd(type) ? AddComponent(type) : null;
		}
		public Component GetComponent(string type) {
			foreach (Component c in components)
				if (c.GetType().Name == type && !c.destroyed) return c;
			if (!placeholder) return null;
			Type t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(type) ?? a.GetType("UnityEngine." + type)).FirstOrDefault(x => x != null);
			return t != null && CanAdd(t) ? AddComponent(t) : null;
		}
		static bool CanAdd(Type t) { return typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters && t != typeof(Transform); }

		public T GetComponentInChildren<T>(bool includeInactive = false) {
			T[] all = Found<T>(includeInactive);
			if (all.Length > 0) return all[0];
			return placeholder ? GetComponent<T>() : default(T);
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
			T[] all = Found<T>(includeInactive);
			if (all.Length > 0 || !placeholder) return all;
			T c = GetComponent<T>();
			return c == null ? all : new[] { c };
		}
		T[] Found<T>(bool includeInactive) {
			return Tree().Where(g => includeInactive || g.activeInHierarchy)
				.SelectMany(g => g.components).Where(c => c is T && !c.destroyed).Cast<T>().ToArray();
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			Send(methodName, value, options);
		}
		void Send(string methodName, object value, SendMessageOptions options) {
			bool received = false;
			if (activeInHierarchy)
				foreach (Component c in components.ToArray())
					if (!c.destroyed) received |= FrameLoop.Call(c, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// A scene object looked up by name: the live active one, else the placeholder made on first look-up.
		public static GameObject Find(string name) {
			// The name is compared whole, so a path such as "Parent/Child" never matches here;
			// Unity's GameObject.Find walks the hierarchy when the name contains a slash.
			foreach (GameObject go in FrameLoop.objects)
				if (go.name == name && go.activeInHierarchy) return go;
			if (Placeholders.byName.TryGetValue(name, out GameObject p) && p != null) return p;
			// Unity returns null in this case; here the caller always gets an object.
			return Placeholders.byName[name] = Placeholders.Make(name, null);
		}
	}

	public class Component : Object {
		internal GameObject go;
		internal bool awoken, started;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go?.transform; } }
		public override string name { get { return go?.name; } set { if (go != null) go.name = value; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(string type) { return go.GetComponent(type); }
	}

	public class Behaviour : Component {
		internal bool enabledFlag = true;
		public bool enabled {
			get { return enabledFlag; }
			set {
				if (enabledFlag == value) return;
				enabledFlag = value;
				if (awoken && go != null && go.activeInHierarchy) FrameLoop.Call(this, value ? "OnEnable" : "OnDisable", null);
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		public Coroutine StartCoroutine(IEnumerator routine) { return FrameLoop.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string methodName) {
			MethodInfo m = FrameLoop.Method(GetType(), methodName, false);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return FrameLoop.StartCoroutine(this, (IEnumerator)m.Invoke(this, null));
		}

		public void Invoke(string methodName, float time) { FrameLoop.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { FrameLoop.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke(string methodName) { FrameLoop.invokes.RemoveAll(i => i.owner == this && i.name == methodName); }
	}

	public class Transform : Component {
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent {
			get { return parentT; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				parentT?.children.Remove(this);
				parentT = value;
				value?.children.Add(this);
				// Position and rotation are kept in world space, but localScale is left unchanged,
				// so the world scale changes under a scaled parent; Unity's parent setter keeps
				// the world scale as well.
				position = p;
				rotation = r;
			}
		}
		internal Transform root { get { return parentT == null ? this : parentT.root; } }
		public Transform GetChild(int index) { return children[index]; }

		Vector3 lossyScale { get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }
		public Vector3 position {
			get { return parentT == null ? localPosition : parentT.position + parentT.rotation * Vector3.Scale(parentT.lossyScale, localPosition); }
			set {
				if (parentT == null) { localPosition = value; return; }
				Vector3 s = parentT.lossyScale, v = Quaternion.Inverse(parentT.rotation) * (value - parentT.position);
				localPosition = new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
			}
		}
		public Quaternion rotation {
			get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
		public void Translate(Vector3 translation) { position += rotation * translation; }
		public void Rotate(Vector3 eulerAngles) { localRotation = localRotation * Quaternion.Euler(eulerAngles); }

		// Find/FindChild by name or path; a child nobody made is a placeholder made on first look-up.
		public Transform Find(string name) {
			Transform t = this;
			foreach (string part in name.Split('/')) {
				Transform next = t.children.FirstOrDefault(c => c.name == part && !c.destroyed);
				// Unity returns null when a part of the path is missing; here the walk never stops
				// early, so the result is never null.
				t = next ?? Placeholders.Make(part, t).transform;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }
	}

	// Scene placeholders: blank objects standing for what the scene (engine data) would hold.
	internal static class Placeholders {
		internal static readonly Dictionary<string, GameObject> byName = new Dictionary<string, GameObject>();
		static int depth;

		internal static GameObject Make(string name, Transform parent, bool asset = false) {
			var g = new GameObject(name, asset) { placeholder = true };
			if (parent != null) { g.transform.parentT = parent; parent.children.Add(g.transform); }
			return g;
		}
		// Null public fields of engine-object type (and null elements of sized arrays/lists) get further placeholders.
		internal static void Fill(Component c) {
			if (depth > 4) return;
			depth++;
			try { FillObject(c, c.transform, typeof(Component)); } finally { depth--; }
		}
		static void FillObject(object o, Transform owner, Type stop) {
			for (Type t = o.GetType(); t != stop && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)) {
					if (f.IsInitOnly) continue;
					object v = f.GetValue(o);
					if (v == null) { object m = Make(f.FieldType, f.Name, owner); if (m != null) f.SetValue(o, m); }
					else if (v is IList list && (v is Array a ? a.Rank == 1 : f.FieldType.IsGenericType)) {
						Type et = v is Array ? f.FieldType.GetElementType() : f.FieldType.GetGenericArguments()[0];
						for (int i = 0; i < list.Count; i++) {
							if (list[i] == null) list[i] = Make(et, f.Name + i, owner);
							else if (Object.PlainSerializable(et)) Nested(list[i], owner);
						}
					}
					else if (Object.PlainSerializable(f.FieldType)) Nested(v, owner);
				}
		}
		static void Nested(object o, Transform owner) {
			if (depth > 6) return;
			depth++;
			try { FillObject(o, owner, typeof(object)); } finally { depth--; }
		}
		static object Make(Type t, string name, Transform owner) {
			if (t == typeof(GameObject)) return Make(name, owner);
			if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters) {
				GameObject g = Make(name, owner);
				return t == typeof(Transform) ? g.transform : g.GetComponent(t);
			}
			if (Object.PlainSerializable(t)) {
				object inst = Activator.CreateInstance(t);
				Nested(inst, owner);
				return inst;
			}
			return null;
		}
	}
}
