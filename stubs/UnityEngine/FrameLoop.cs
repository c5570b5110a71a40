// Stand-in for the Unity engine (UnityEngine): the player loop. Messages sent by name by reflection
// (Awake, OnEnable, Start, Update, FixedUpdate, OnDisable, OnDestroy ...), coroutines, Invoke timers,
// delayed destroys, scene loads, and Time. FrameLoop is the host side (not a Unity API): the example
// and the tests run frames of a fixed step with it, so runs are repeatable.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Time {
		public static float time { get { return (float)FrameLoop.now; } }
		public static float deltaTime { get; internal set; }
		internal static int frameCount;
	}

	public class YieldInstruction {}
	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal double resumeAt;
		internal int frame;
		internal bool done;
	}

	public static class FrameLoop {
		/// <summary>Seconds per frame (fixed step).</summary>
		public static float step = 1f / 30f;
		internal static double now;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<InvokeItem> invokes = new List<InvokeItem>();
		static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
		const double Eps = 1e-6;

		internal class InvokeItem { internal MonoBehaviour owner; internal string name; internal double at; internal float repeat; }

		/// <summary>Runs the given number of frames: Start for new components, Update, coroutines,
		/// Invoke timers, delayed destroys (and a pending level load), FixedUpdate.</summary>
		public static void Run(int frames) {
			for (int i = 0; i < frames; i++) Frame();
		}
		static void Frame() {
			now += step;
			Time.deltaTime = step;
			Time.frameCount++;
			WWW.CompletePending();
			foreach (MonoBehaviour b in Scripts())
				if (b.awoken && !b.started && Live(b)) {
					b.started = true;
					Call(b, "Start", null);
				}
			foreach (MonoBehaviour b in Scripts()) if (b.started && Live(b)) Call(b, "Update", null);
			foreach (Coroutine co in coroutines.ToArray())
				if (!co.done && co.frame != Time.frameCount && Ready(co)) Advance(co);
			coroutines.RemoveAll(c => c.done);
			foreach (InvokeItem inv in invokes.ToArray())
				if (inv.at <= now + Eps && invokes.Contains(inv)) {
					if (inv.repeat < 0) invokes.Remove(inv);
					else inv.at += Math.Max(inv.repeat, step);
					if (inv.owner != null) Call(inv.owner, inv.name, null);
					else invokes.Remove(inv);
				}
			foreach (var d in destroys.ToArray())
				if (d.Value <= now + Eps) { destroys.Remove(d); DestroyNow(d.Key); }
			if (Application.pendingLevel != null) LoadLevelNow();
			foreach (MonoBehaviour b in Scripts()) if (b.started && Live(b)) Call(b, "FixedUpdate", null);
		}
		static List<MonoBehaviour> Scripts() {
			return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
		}
		static bool Live(Behaviour b) { return !b.destroyed && b.enabledFlag && b.go.activeInHierarchy; }

		/// <summary>The OS pauses or resumes the app: OnApplicationPause(paused) to every live component.</summary>
		public static void Pause(bool paused) {
			foreach (MonoBehaviour b in Scripts()) if (!b.destroyed) Call(b, "OnApplicationPause", paused);
		}
		/// <summary>The OS quits the app: OnApplicationQuit to every live component, then PlayerPrefs are saved.</summary>
		public static void Quit() {
			foreach (MonoBehaviour b in Scripts()) if (!b.destroyed) Call(b, "OnApplicationQuit", null);
			PlayerPrefs.Save();
		}
		/// <summary>A new app run: every object gone (no messages), placeholders and loaded prefabs forgotten,
		/// no coroutines/invokes/destroys/requests pending, PlayerPrefs to be read again from the file,
		/// Application records and Social's platform cleared, Random seeded with 0 and log callbacks removed.</summary>
		public static void Reset() {
			foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
			objects.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroys.Clear();
			Placeholders.byName.Clear();
			levels.Clear();
			Resources.prefabs.Clear();
			// Time.time runs on (the process's clock): what the game's statics keep from an earlier run stays in the past
			Time.deltaTime = 0;
			Time.frameCount = 0;
			WWW.pending.Clear();
			PlayerPrefs.store = null;
			Application.Reset();
			Social.Active = null;
			Random.InitState(0);
		}

		// Messages by name, public or private, declared anywhere in the class chain.
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static MethodInfo Method(Type type, string name, bool withArg) {
			string key = type.FullName + ":" + name + ":" + withArg;
			if (methods.TryGetValue(key, out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType) {
				var found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition).ToList();
				m = found.FirstOrDefault(x => x.GetParameters().Length == (withArg ? 1 : 0)) ?? found.FirstOrDefault();
			}
			return methods[key] = m;
		}
		internal static bool Call(Component c, string name, object arg) {
			MethodInfo m = Method(c.GetType(), name, arg != null);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1) {
				Type pt = ps[0].ParameterType;
				args = new[] { arg ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
			}
			try {
				object r = m.Invoke(c, args);
				if (r is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
			}
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
			catch (ArgumentException ex) { Debug.LogException(ex); }
			return true;
		}

		// Awake (first time the object is active), then OnEnable if enabled.
		internal static void Wake(Component c) {
			if (!c.awoken) {
				c.awoken = true;
				Call(c, "Awake", null);
			}
			if (c is Behaviour b && b.enabledFlag && !c.destroyed && c.go.activeInHierarchy) Call(c, "OnEnable", null);
		}
		internal static void Activate(GameObject root) {
			foreach (GameObject g in root.Tree().ToList())
				if (g.activeInHierarchy)
					foreach (Component c in g.components.ToArray())
						if (!c.destroyed && !(c is Transform)) Wake(c);
		}
		internal static void Deactivated(GameObject g) {
			foreach (Component c in g.components.ToArray()) {
				if (c is Behaviour b && b.enabledFlag && b.awoken && !c.destroyed) Call(c, "OnDisable", null);
				if (c is MonoBehaviour mb) StopCoroutines(mb);
			}
		}

		internal static void DestroyLater(Object obj, float t) {
			if ((object)obj != null) destroys.Add(new KeyValuePair<Object, double>(obj, now + t));
		}
		internal static void DestroyNow(Object obj) {
			if ((object)obj == null || obj.destroyed) return;
			if (obj is GameObject go) {
				bool active = go.activeInHierarchy;
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) Remove(c, active);
				go.transform.parentT?.children.Remove(go.transform);
				go.transform.parentT = null;
				objects.Remove(go);
			}
			else if (obj is Component c && !(obj is Transform)) {
				Remove(c, c.go != null && c.go.activeInHierarchy);
				c.go?.components.Remove(c);
			}
			obj.destroyed = true;
		}
		static void Remove(Component c, bool active) {
			if (c.destroyed) return;
			if (active && c is Behaviour b && b.enabledFlag && b.awoken) Call(c, "OnDisable", null);
			if (c.awoken && !(c is Transform)) Call(c, "OnDestroy", null);
			if (c is MonoBehaviour mb) { StopCoroutines(mb); invokes.RemoveAll(i => i.owner == mb); }
			c.destroyed = true;
		}

		// Application.LoadLevel takes effect at the end of the frame: every root object not kept by
		// DontDestroyOnLoad is destroyed, then the survivors get OnLevelWasLoaded(level index).
		static readonly List<string> levels = new List<string>();
		static void LoadLevelNow() {
			string name = Application.pendingLevel;
			Application.pendingLevel = null;
			foreach (GameObject g in objects.ToArray())
				if (g.transform.parentT == null && !g.keep) DestroyNow(g);
			if (!levels.Contains(name)) levels.Add(name);
			Application.loadedLevelName = name;
			Application.isLoadingLevel = false;
			foreach (MonoBehaviour b in Scripts()) if (!b.destroyed) Call(b, "OnLevelWasLoaded", levels.IndexOf(name));
		}

		// Coroutines: run to the first yield at once, then resumed each frame when what they wait for is over.
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			if (routine == null) return null;
			if (!owner.go.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner };
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}
		static void StopCoroutines(MonoBehaviour owner) {
			foreach (Coroutine co in coroutines.ToArray())
				if (co.owner == owner) { co.done = true; coroutines.Remove(co); }
		}
		static bool Ready(Coroutine co) {
			if (co.owner == null) { co.done = true; return false; }
			if (co.wait is WaitForSeconds) return now + Eps >= co.resumeAt;
			if (co.wait is WWW w) return w.isDone;
			if (co.wait is Coroutine other) return other.done;
			return true;
		}
		static void Advance(Coroutine co) {
			co.frame = Time.frameCount;
			while (!co.done) {
				if (co.stack.Count == 0) { co.done = true; return; }
				IEnumerator e = co.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); co.done = true; return; }
				if (co.done) return;
				if (!more) { co.stack.Pop(); continue; }
				object y = e.Current;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				co.wait = y;
				if (y is WaitForSeconds ws) co.resumeAt = now + ws.seconds;
				return;
			}
		}
		internal static void AddInvoke(MonoBehaviour owner, string name, float time, float repeat) {
			invokes.Add(new InvokeItem { owner = owner, name = name, at = now + time, repeat = repeat });
		}
	}
}
