// Stand-in for the Unity player loop: the scene's objects, script callbacks found by name,
// coroutines, simulated time, deferred destruction, level loading, and the small interface the
// start program (player/) uses to register scenes and bundles, step frames and read the GUI.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static readonly List<string> pendingLevels = new List<string>();

		/// <summary>Scene builders by name, called by Application.LoadLevel(Additive).</summary>
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		/// <summary>Asset bundles by file name, yielded by a WWW on a file:// URL ending in that name.</summary>
		public static readonly Dictionary<string, AssetBundle> Bundles = new Dictionary<string, AssetBundle>();
		public static bool QuitRequested;

		public static GameObject NewAsset(string name) { return new GameObject(name, true); }
		public static IEnumerable<GameObject> SceneObjects { get { return objects.Where(g => !g.destroyed && g.active); } }

		public static void LoadLevelNow(string name, bool additive)
		{
			if (!Scenes.ContainsKey(name)) { Debug.LogError("Level '" + name + "' couldn't be loaded"); return; }
			if (!additive)
			{
				foreach (GameObject go in objects.ToArray())
					if (go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
			}
			Scenes[name]();
		}
		internal static void QueueLevel(string name, bool additive) { pendingLevels.Add((additive ? "+" : "") + name); }

		/// <summary>Runs one frame.</summary>
		public static void Step()
		{
			Time.BeginFrame();
			Input.BeginFrame();
			MonoBehaviour[] live = Behaviours().ToArray();
			foreach (MonoBehaviour b in live)
				if (!b.started && Alive(b)) { b.started = true; Call(b, "Start"); }
			foreach (MonoBehaviour b in live) if (Alive(b)) Call(b, "Update");
			RunCoroutines();
			foreach (MonoBehaviour b in live) if (Alive(b)) Call(b, "LateUpdate");
			Animation.Advance(); AudioSource.Advance();
			GUI.BeginFrame();
			// This stub calls each OnGUI once per frame with a single event; Unity calls OnGUI
			// several times a frame, once per event such as Layout, Repaint and each input event.
			foreach (MonoBehaviour b in Behaviours().Where(b => b.started).OrderBy(b => b.guiDepth).ToArray())
			{
				if (!Alive(b) || FindMethod(b.GetType(), "OnGUI", false) == null) continue;
				GUI.depth = b.guiDepth;
				GUI.BeginScript(b);
				Call(b, "OnGUI");
				b.guiDepth = GUI.depth;
			}
			GUI.EndFrame();
			foreach (var d in destroyQueue.ToArray())
				if (d.Value <= Time.time) { destroyQueue.Remove(d); DestroyNow(d.Key); }
			objects.RemoveAll(g => g.destroyed);
			foreach (string level in pendingLevels.ToArray())
			{
				pendingLevels.Remove(level);
				LoadLevelNow(level.TrimStart('+'), level.StartsWith("+"));
			}
		}

		static bool Alive(Behaviour b) { return !b.destroyed && b.enabled && b.gameObject.active; }
		static IEnumerable<MonoBehaviour> Behaviours()
		{
			return objects.ToArray().Where(g => !g.destroyed && g.active).SelectMany(g => g.components.ToArray()).OfType<MonoBehaviour>();
		}

		static void Call(MonoBehaviour b, string method) { Invoke(b, method, null); }

		internal static MethodInfo FindMethod(Type type, string name, bool withArg)
		{
			string key = type.FullName + ":" + name + ":" + withArg;
			if (methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				var candidates = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1).ToList();
				found = candidates.FirstOrDefault(m => m.GetParameters().Length == (withArg ? 1 : 0)) ?? candidates.FirstOrDefault();
			}
			return methods[key] = found;
		}

		/// <summary>Calls a method by name, as a message does; an IEnumerator result starts as a coroutine.
		/// An exception is logged and the caller goes on.</summary>
		internal static bool Invoke(Component c, string name, object arg)
		{
			MethodInfo m = FindMethod(c.GetType(), name, arg != null);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			try
			{
				object result = m.Invoke(c, args);
				if (result is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e, name);
			}
			catch (TargetInvocationException ex) { LogException(ex.InnerException); }
			catch (ArgumentException ex) { LogException(ex); }
			return true;
		}

		public static void LogException(Exception ex)
		{
			Console.Error.WriteLine(ex.GetType().FullName + ": " + ex.Message + "\n" + ex.StackTrace);
		}

		internal static Type FindType(string name)
		{
			if (types.TryGetValue(name, out Type t)) return t;
			t = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); } })
				.FirstOrDefault(x => (x.Name == name || x.FullName == name) && typeof(Component).IsAssignableFrom(x));
			return types[name] = t;
		}

		internal static void Awake(Component c)
		{
			if (c is MonoBehaviour b && !b.awoken) { b.awoken = true; Invoke(b, "Awake", null); }
		}
		internal static void AwakeAll(GameObject go)
		{
			foreach (Transform t in go.transform.SelfAndDescendants().ToArray())
				if (t.gameObject.active)
					foreach (MonoBehaviour b in t.gameObject.components.OfType<MonoBehaviour>().ToArray())
						Awake(b);
		}

		/// <summary>As Unity's serialization does, gives a script's public strings, arrays and GUIStyles a
		/// value when they have none, and names each GUIStyle after its field.</summary>
		internal static void InitSerialized(Component c)
		{
			if (!(c is MonoBehaviour)) return;
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				object v = f.GetValue(c);
				if (f.FieldType == typeof(GUIStyle)) { if (v == null) f.SetValue(c, v = new GUIStyle()); if (((GUIStyle)v).name == "") ((GUIStyle)v).name = f.Name; }
				else if (v == null && f.FieldType == typeof(string)) f.SetValue(c, "");
				else if (v == null && f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine co = new Coroutine { routine = routine, owner = owner, methodName = methodName };
			coroutines.Add(co);
			Resume(co);
			return co;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (co.owner.destroyed || !co.owner.gameObject.active) { co.done = true; continue; }
				if (co.waitingFor is WaitForSeconds && Time.time < co.waitUntil) continue;
				if (co.waitingFor is WWW w && !w.isDone) continue;
				if (co.waitingFor is Coroutine inner && !inner.done) continue;
				Resume(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		static void Resume(Coroutine co)
		{
			try
			{
				if (!co.routine.MoveNext()) { co.done = true; return; }
			}
			catch (Exception ex) { co.done = true; LogException(ex); return; }
			object y = co.routine.Current;
			if (y is IEnumerator nested) y = StartCoroutine(co.owner, nested, null);
			co.waitingFor = y;
			if (y is WaitForSeconds ws) co.waitUntil = Time.time + ws.seconds;
		}

		internal static void QueueDestroy(Object obj, float at) { destroyQueue.Add(new KeyValuePair<Object, float>(obj, at)); }

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			// Destroying a Transform is silently ignored here; Unity refuses it too but logs an
			// error.
			if (obj is Transform) return;
			// No OnDisable or OnDestroy message is sent in this stub, for a component or for a
			// GameObject tree below, unlike Unity, which sends both to the destroyed scripts.
			if (obj is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); return; }
			if (obj is GameObject go)
			{
				foreach (Transform t in go.transform.SelfAndDescendants().ToArray())
				{
					t.gameObject.destroyed = true;
					foreach (Component comp in t.gameObject.components) comp.destroyed = true;
				}
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				return;
			}
			obj.destroyed = true;
		}

		/// <summary>Object.Instantiate: copies a GameObject with its children and components (fields
		/// copied, references inside the copied tree pointed at the copies), then runs Awake.</summary>
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original is Component comp)
			{
				GameObject copy = (GameObject)Clone(comp.gameObject, position, rotation);
				return copy.components[comp.gameObject.components.IndexOf(comp)];
			}
			if (!(original is GameObject src))
			{
				Object o = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
				o.name = original.name + "(Clone)";
				return o;
			}
			var map = new Dictionary<Object, Object>();
			GameObject root = CopyTree(src, null, map);
			root.name = src.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Key is Component from && !(from is Transform))
				{
					CopyFields(from, (Component)pair.Value, map);
					if (from is Animation a) ((Animation)pair.Value).CopyStates(a);
				}
			if (position.HasValue) root.transform.position = position.Value;
			if (rotation.HasValue) root.transform.rotation = rotation.Value;
			// Only Awake runs on the copy here; Unity also calls OnEnable on its enabled scripts
			// right after Awake.
			if (root.active) AwakeAll(root);
			return root;
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			go.SetActiveSelf(src.ActiveSelf);
			map[src] = go;
			Transform t = go.transform;
			map[src.transform] = t;
			t.localPosition = src.transform.localPosition; t.localRotation = src.transform.localRotation; t.localScale = src.transform.localScale;
			if (parent != null) { t.SetParentRaw(parent); }
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = go;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform.children) CopyTree(child.gameObject, t, map);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Only public fields are copied, unlike Unity, which also copies private
					// fields marked [SerializeField].
					if (!f.IsPublic || f.IsNotSerialized) continue;
					object v = f.GetValue(from);
					if (v is Object o && map.TryGetValue(o, out Object mapped)) v = mapped;
					else if (v is ICloneable c && !(v is string)) v = c.Clone();
					else if (v != null && !(v is Object) && f.FieldType.IsClass && !(v is string)) continue;
					f.SetValue(to, v);
				}
		}
	}
}
