// Stand-in for Unity's player loop: not Unity API, the engine side that the host and the tests drive.
// RunFrame runs one frame in Unity's order: Start for new scripts, FixedUpdate, Update, coroutines,
// LateUpdate, OnPreRender and OnPostRender on cameras, OnGUI, destroys, then a pending level load.
// LoadScene asks SceneBuilder (the host) to build the named scene with no script woken, then wakes them
// all, as a loaded scene does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		public static Action<string> SceneBuilder;
		public static bool QuitRequested;

		internal static List<GameObject> m_Objects = new List<GameObject>();
		internal static List<Object> m_PendingDestroy = new List<Object>();
		internal static string m_PendingLevel;
		static bool m_Building;
		static int m_Frame;
		static readonly Dictionary<string, int> m_LevelIndex = new Dictionary<string, int>();
		static readonly Dictionary<(Type, string), MethodInfo> m_Methods = new Dictionary<(Type, string), MethodInfo>();

		// Destroys every object and clears the engine's static state: a test starts from an empty world.
		public static void Reset()
		{
			foreach (GameObject go in m_Objects.ToArray()) DestroyNow(go);
			m_Objects.Clear();
			m_PendingDestroy.Clear();
			m_PendingLevel = null;
			QuitRequested = false;
			Time.Reset();
			Input.Reset();
			Application.loadedLevelName = "";
		}

		// An asset outside the scene (the UI prefab): no script of it wakes, and no Find reaches it.
		public static void MakePrefab(GameObject go) { go.m_Prefab = true; }

		internal static IEnumerable<GameObject> SceneObjects()
		{
			foreach (GameObject go in m_Objects.ToArray())
				if (go.InScene) yield return go;
		}

		static IEnumerable<MonoBehaviour> Scripts()
		{
			foreach (GameObject go in SceneObjects())
				foreach (Component c in go.m_Components.ToArray())
					if (c is MonoBehaviour mb && !mb.m_Destroyed) yield return mb;
		}

		static bool Live(Behaviour b) { return !b.m_Destroyed && b.m_Enabled && b.gameObject.activeInHierarchy && b.gameObject.InScene; }

		public static void LoadScene(string name)
		{
			foreach (GameObject go in SceneObjects())
				if (!go.transform.root.gameObject.m_Kept) DestroyNow(go);
			// Unity passes the scene's build-settings index to OnLevelWasLoaded, but here a
			// scene's number is the order in which it was first loaded, counting from 0.
			if (!m_LevelIndex.ContainsKey(name)) m_LevelIndex[name] = m_LevelIndex.Count;
			Application.loadedLevelName = name;
			m_Building = true;
			List<GameObject> before = new List<GameObject>(m_Objects);
			try { SceneBuilder?.Invoke(name); }
			finally { m_Building = false; }
			foreach (GameObject go in m_Objects.ToArray())
				if (!before.Contains(go) && go.InScene && go.activeInHierarchy)
					foreach (Component c in go.m_Components.ToArray()) Wake(c);
			foreach (MonoBehaviour mb in Scripts())
				if (mb.gameObject.activeInHierarchy) Call(mb, "OnLevelWasLoaded", m_LevelIndex[name]);
		}

		public static void RunFrame(float deltaTime)
		{
			Time.Advance(deltaTime);
			m_Frame++;
			foreach (MonoBehaviour mb in Scripts())
				if (Live(mb) && mb.m_Awake && !mb.m_Started)
				{
					mb.m_Started = true;
					Call(mb, "Start", null);
				}
			// FixedUpdate runs exactly once a frame whatever the delta, where Unity runs it once
			// for each fixed step that fits, zero or more times.
			Each("FixedUpdate");
			Each("Update");
			// A coroutine that ran to a yield in this frame (started or resumed) next resumes in a later frame.
			foreach (MonoBehaviour mb in Scripts())
				foreach (Coroutine co in mb.m_Coroutines.ToArray())
					if (co.m_Frame != m_Frame && Ready(co)) Step(co);
			Each("LateUpdate");
			foreach (GameObject go in SceneObjects())
			{
				Camera cam = go.GetComponent<Camera>();
				if (cam != null && Live(cam) && go.activeInHierarchy)
				{
					go.SendMessage("OnPreRender");
					go.SendMessage("OnPostRender");
				}
			}
			// OnGUI is called once a frame here, while Unity calls it for each GUI event, at least
			// once for layout and once for repaint.
			Each("OnGUI");
			// Objects are destroyed after the render and GUI calls here, while Unity finishes its
			// destroys after Update and before rendering.
			foreach (Object o in m_PendingDestroy.ToArray()) DestroyNow(o);
			m_PendingDestroy.Clear();
			Input.EndFrame();
			if (m_PendingLevel != null)
			{
				string level = m_PendingLevel;
				m_PendingLevel = null;
				LoadScene(level);
			}
		}

		// Built-in components (Animation, AudioSource, NavMeshAgent) keep time through their own Update too.
		static void Each(string message)
		{
			foreach (GameObject go in SceneObjects())
				foreach (Component c in go.m_Components.ToArray())
					if (c is Behaviour b && Live(b) && (!(b is MonoBehaviour mb) || mb.m_Started)) Call(b, message, null);
		}

		internal static void Added(Component c)
		{
			if (!m_Building && c.gameObject.InScene && c.gameObject.activeInHierarchy) Wake(c);
		}

		static void Wake(Component c)
		{
			if (!(c is MonoBehaviour mb) || mb.m_Awake || mb.m_Destroyed) return;
			mb.m_Awake = true;
			Call(mb, "Awake", null);
			if (mb.m_Enabled && !mb.m_Destroyed) Call(mb, "OnEnable", null);
		}

		internal static void ActivationChanged(GameObject go, bool nowActive)
		{
			if (m_Building || !go.InScene) return;
			foreach (Component c in go.m_Components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.m_Destroyed) continue;
				if (nowActive) { if (!mb.m_Awake) Wake(mb); else if (mb.m_Enabled) Call(mb, "OnEnable", null); }
				else
				{
					if (mb.m_Awake && mb.m_Enabled) Call(mb, "OnDisable", null);
					mb.StopAllCoroutines();
				}
			}
			foreach (Transform child in go.transform)
				if (child.gameObject.m_ActiveSelf) ActivationChanged(child.gameObject, nowActive);
		}

		internal static void DestroyNow(Object o)
		{
			if (o == null) return;
			if (o is GameObject go)
			{
				foreach (Transform child in go.transform) DestroyNow(child.gameObject);
				foreach (Component c in go.m_Components.ToArray()) DestroyNow(c);
				if (go.transform.parent != null) go.transform.parent.m_Children.Remove(go.transform);
				go.m_Destroyed = true;
				m_Objects.Remove(go);
			}
			else if (o is Component c)
			{
				if (c is MonoBehaviour mb && mb.m_Awake && c.gameObject.InScene)
				{
					if (mb.m_Enabled && c.gameObject.activeInHierarchy) Call(mb, "OnDisable", null);
					mb.StopAllCoroutines();
					Call(mb, "OnDestroy", null);
				}
				c.m_Destroyed = true;
				if (!(c is Transform)) c.gameObject.m_Components.Remove(c);
			}
			else o.m_Destroyed = true;
		}

		static bool Ready(Coroutine co)
		{
			if (co.m_Done) return false;
			if (!co.m_Owner.gameObject.activeInHierarchy || co.m_Owner.m_Destroyed) return false;
			object w = co.m_Waiting;
			if (w is WaitForSeconds ws) return Time.time >= ws.m_Seconds;
			if (w is Coroutine inner) return inner.m_Done;
			return true;
		}

		internal static void Step(Coroutine co)
		{
			co.m_Frame = m_Frame;
			try
			{
				if (co.m_Routine.MoveNext())
				{
					object w = co.m_Routine.Current;
					// The wait is kept as the time it ends.
					co.m_Waiting = w is WaitForSeconds ws ? new WaitForSeconds(Time.time + ws.m_Seconds) : w;
					return;
				}
			}
			catch (Exception e) { Debug.LogException(e); }
			co.m_Done = true;
			co.m_Owner.m_Coroutines.Remove(co);
		}

		// Calls a script's message by reflection (private ones too); an exception is logged and the frame goes on.
		internal static void Call(Component target, string name, object arg)
		{
			Type type = target.GetType();
			if (!m_Methods.TryGetValue((type, name), out MethodInfo m))
			{
				for (Type t = type; t != null && m == null; t = t.BaseType)
					foreach (MethodInfo cand in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (cand.Name == name && cand.GetParameters().Length <= 1) { m = cand; break; }
				m_Methods[(type, name)] = m;
			}
			if (m == null) return;
			try
			{
				object result = m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null);
				if (result is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}

		// Instantiate: a deep copy of the hierarchy; references to objects inside it point at their copies.
		internal static GameObject Clone(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			bool building = m_Building;
			m_Building = true;
			GameObject copy;
			try { copy = CopyTree(original, null, map); }
			finally { m_Building = building; }
			copy.name = original.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component src && !(src is Transform)) CopyFields(src, (Component)pair.Value, map);
			if (!m_Building && copy.InScene)
				foreach (KeyValuePair<Object, Object> pair in map)
					if (pair.Value is Component c && c.gameObject.activeInHierarchy) Wake(c);
			return copy;
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name);
			go.m_ActiveSelf = src.m_ActiveSelf;
			go.layer = src.layer;
			map[src] = go;
			map[src.transform] = go.transform;
			Transform t = go.transform;
			if (parent != null) { t.parent = parent; }
			t.localPosition = src.transform.localPosition;
			t.localRotation = src.transform.localRotation;
			t.localScale = src.transform.localScale;
			foreach (Component c in src.m_Components)
				if (!(c is Transform) && !c.m_Destroyed) map[c] = go.AddComponent(c.GetType());
			foreach (Transform child in src.transform) CopyTree(child.gameObject, t, map);
			return go;
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			if (src is Behaviour b) ((Behaviour)dst).m_Enabled = b.m_Enabled;
			// For a script type only public, writable fields are copied, so private fields marked
			// SerializeField stay at their defaults, unlike Unity's Instantiate; fields of engine
			// types are all copied.
			for (Type t = src.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (t.Assembly == typeof(Object).Assembly ? t != typeof(MonoBehaviour) : f.IsPublic && !f.IsInitOnly && Serialized(f.FieldType))
						f.SetValue(dst, Remap(f.GetValue(src), map));
		}

		// The field types that Unity's serializer keeps: a dictionary or a delegate is left to the script.
		static bool Serialized(Type t)
		{
			if (t.IsArray) return Serialized(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serialized(t.GetGenericArguments()[0]);
			// Any value type passes here, while Unity keeps primitives, enums and its own structs
			// but a user struct only when it is marked Serializable.
			return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || (t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t));
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : value;
			if (value is Array a)
			{
				Array c = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) c.SetValue(Remap(a.GetValue(i), map), i);
				return c;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList c = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) c.Add(Remap(item, map));
				return c;
			}
			return value;
		}
	}
}
