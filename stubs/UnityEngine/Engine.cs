// Stand-in for the Unity engine (a plain one, for this project's console host): the scene, the object
// lifecycle (messages, Instantiate, Destroy, activation, level loads), coroutines and the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> deferred = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();
		static bool buildingLevel;
		internal static int pendingLevel = -1;
		internal static int frame;
		internal static double scaledClock, unscaledClock;
		const double Epsilon = 1e-5;

		// ---- messages ----

		internal static MethodInfo FindMethod(Type type, string name)
		{
			(Type, string) key = (type, name);
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			methods[key] = m;
			return m;
		}

		internal static bool Call(MonoBehaviour mb, string message)
		{
			MethodInfo m = FindMethod(mb.GetType(), message);
			if (m == null) return false;
			try
			{
				IEnumerator routine = m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, null, null) as IEnumerator;
				if (routine != null) StartCoroutine(mb, routine);
			}
			catch (Exception e) { Report(e); }
			return true;
		}

		internal static void Report(Exception e)
		{
			Console.Error.WriteLine(e.ToString());
		}

		internal static void SendMessage(GameObject go, string name)
		{
			if (!go.activeInHierarchy) return;
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.destroyed) received |= Call(mb, name);
			}
			if (!received) Debug.Log("SendMessage " + name + " has no receiver!");
		}

		// ---- components and activation ----

		static Component Create(GameObject go, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = go;
			go.components.Add(c);
			return c;
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			Component c = Create(go, type);
			ApplyDefaults(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !go.isPrefab) Register(mb);
			return c;
		}

		static void Register(MonoBehaviour mb)
		{
			behaviours.Add(mb);
			if (buildingLevel) deferred.Add(mb);
			else if (mb.go.activeInHierarchy) Wake(mb);
		}

		static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake");
			}
			if (mb.running) Call(mb, "OnEnable");
		}

		static List<MonoBehaviour> SubtreeBehaviours(GameObject go)
		{
			List<MonoBehaviour> found = new List<MonoBehaviour>();
			CollectInChildren(go, found, true);
			return found;
		}

		internal static void CollectInChildren<T>(GameObject go, List<T> found, bool includeInactive = false) where T : Component
		{
			foreach (Component c in go.components)
				if (!c.destroyed && c is T) found.Add((T)c);
			foreach (Transform child in go.transform.children)
				if (!child.destroyed && (includeInactive || child.go.activeInHierarchy)) CollectInChildren(child.go, found, includeInactive);
		}

		internal static void ChangeActive(GameObject go, bool value)
		{
			if (!value)
			{
				List<MonoBehaviour> wasRunning = SubtreeBehaviours(go).Where(mb => mb.awoken && mb.running).ToList();
				go.SetActiveFlag(false);
				foreach (MonoBehaviour mb in wasRunning) Call(mb, "OnDisable");
				return;
			}
			go.SetActiveFlag(true);
			if (!go.activeInHierarchy) return;
			foreach (MonoBehaviour mb in SubtreeBehaviours(go))
				if (mb.go.activeInHierarchy && !deferred.Contains(mb)) Wake(mb);
		}

		// ---- finding ----

		internal static GameObject Find(string path)
		{
			string[] parts = path.Split('/');
			foreach (GameObject go in objects)
			{
				if (go.destroyed || go.name != parts[parts.Length - 1] || !go.activeInHierarchy) continue;
				Transform t = go.transform;
				bool match = true;
				for (int i = parts.Length - 2; i >= 0 && match; i--)
				{
					t = t.parent;
					match = t != null && t.name == parts[i];
				}
				if (match) return go;
			}
			return null;
		}

		/// <summary>
		/// Only components are searched here, so asking for GameObject gives an empty array, while
		/// Unity's FindObjectsOfType also returns active GameObjects.
		/// </summary>
		internal static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in objects)
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components)
					if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
			}
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
			return (Object[])result;
		}

		// ---- Instantiate and the serialized fields ----

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject src = original as GameObject;
			// Only a GameObject can be cloned here, and any other Object, a component included,
			// throws this error. Unity's Instantiate also accepts a component: it copies that
			// component's whole GameObject and returns the copied component.
			if (!Object.Alive(src)) throw new ArgumentException("The Object you want to instantiate is null.");
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CloneTree(src, null, map, pairs);
			root.name = src.name + "(Clone)";
			root.transform.localPosition = position ?? src.transform.position;
			root.transform.localRotation = rotation ?? src.transform.rotation;
			foreach (KeyValuePair<Component, Component> p in pairs)
			{
				foreach (FieldInfo f in SerializedFields(p.Key.GetType()))
					f.SetValue(p.Value, CopyValue(f.GetValue(p.Key), map));
				ApplyDefaults(p.Value);
			}
			if (!root.isPrefab)
				foreach (KeyValuePair<Component, Component> p in pairs)
					if (p.Value is MonoBehaviour) Register((MonoBehaviour)p.Value);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject g = new GameObject(src.name);
			g.SetActiveFlag(src.activeSelf);
			g.layer = src.layer;
			g.transform.SetParentKeepLocal(parent);
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localRotation = src.transform.localRotation;
			g.transform.localScale = src.transform.localScale;
			map[src] = g;
			map[src.transform] = g.transform;
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				Component d = Create(g, c.GetType());
				map[c] = d;
				pairs.Add(new KeyValuePair<Component, Component>(c, d));
			}
			foreach (Transform child in src.transform.children)
				CloneTree(child.go, g.transform, map, pairs);
			return g;
		}

		// Public fields not marked [NonSerialized] and [SerializeField] ones, of this class and its bases.
		static FieldInfo[] SerializedFields(Type type)
		{
			FieldInfo[] result;
			if (fields.TryGetValue(type, out result)) return result;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && ((f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute), false)) || f.IsDefined(typeof(SerializeField), false)) && !IsSkipped(f.FieldType))
						list.Add(f);
			fields[type] = result = list.ToArray();
			return result;
		}

		// Types the serializer leaves alone (the copy keeps its own initializer value).
		static bool IsSkipped(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return false;
			if (t.IsArray) return t.GetArrayRank() != 1 || IsSkipped(t.GetElementType());
			if (IsList(t)) return IsSkipped(t.GetGenericArguments()[0]);
			// Every struct is kept and copied by value here, while Unity serializes only
			// [Serializable] structs and its own built-in ones. Lists of lists and arrays of lists
			// also pass here, though Unity skips them.
			if (t.IsValueType) return false;
			return !IsSerializableClass(t);
		}

		static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		static bool IsSerializableClass(Type t)
		{
			return t.IsClass && !t.IsArray && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false)
				&& !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly
				&& t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			if (v == null) return null;
			Object o = v as Object;
			if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			Type t = v.GetType();
			if (t.IsArray)
			{
				Array src = (Array)v;
				Array dst = Array.CreateInstance(t.GetElementType(), src.Length);
				for (int i = 0; i < src.Length; i++) dst.SetValue(CopyValue(src.GetValue(i), map), i);
				return dst;
			}
			if (IsList(t))
			{
				IList src = (IList)v;
				IList dst = (IList)Activator.CreateInstance(t);
				foreach (object e in src) dst.Add(CopyValue(e, map));
				return dst;
			}
			if (IsSerializableClass(t))
			{
				object copy = Activator.CreateInstance(t, true);
				foreach (FieldInfo f in SerializedFields(t)) f.SetValue(copy, CopyValue(f.GetValue(v), map));
				return copy;
			}
			return v;
		}

		// What the serializer gives a null field: a new instance of a serializable class, an empty array
		// or list, an empty string; engine object references stay null.
		static void ApplyDefaults(object obj)
		{
			foreach (FieldInfo f in SerializedFields(obj.GetType()))
			{
				if (f.GetValue(obj) != null) continue;
				Type t = f.FieldType;
				object v = null;
				if (t == typeof(string)) v = "";
				else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
				else if (IsList(t)) v = Activator.CreateInstance(t);
				else if (IsSerializableClass(t))
				{
					v = Activator.CreateInstance(t, true);
					ApplyDefaults(v);
				}
				if (v != null) f.SetValue(obj, v);
			}
		}

		// ---- Destroy ----

		internal static void QueueDestroy(Object obj, float t)
		{
			if (Object.Alive(obj)) destroys.Add(new KeyValuePair<Object, double>(obj, scaledClock + t));
		}

		static void ProcessDestroys()
		{
			for (int i = 0; i < destroys.Count;)
			{
				if (destroys[i].Value <= scaledClock + Epsilon)
				{
					Object obj = destroys[i].Key;
					destroys.RemoveAt(i);
					DestroyNow(obj);
				}
				else i++;
			}
		}

		// Callers destroy GameObjects only.
		static void DestroyNow(Object obj)
		{
			// A component queued for destruction is dropped here with no effect, while Unity's
			// Destroy removes that component from its GameObject.
			GameObject g = obj as GameObject;
			if (!Object.Alive(g) || g.isPrefab) return;
			List<MonoBehaviour> all = SubtreeBehaviours(g);
			foreach (MonoBehaviour mb in all.Where(mb => mb.awoken && mb.running).ToList()) Call(mb, "OnDisable");
			foreach (MonoBehaviour mb in all) if (mb.awoken) Call(mb, "OnDestroy");
			g.transform.SetParentKeepLocal(null);
			MarkDestroyed(g);
			objects.RemoveAll(o => o.destroyed);
		}

		static void MarkDestroyed(GameObject g)
		{
			g.destroyed = true;
			foreach (Component c in g.components) c.destroyed = true;
			foreach (Transform child in g.transform.children) MarkDestroyed(child.go);
		}

		/// <summary>
		/// A component passed as target fails this cast, while Unity's DontDestroyOnLoad accepts a
		/// component and keeps its GameObject.
		/// </summary>
		internal static void KeepAcrossLoads(Object target)
		{
			((GameObject)target).transform.root.go.keepOnLoad = true;
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			if (Step(c)) coroutines.Add(c);
			return c;
		}

		// Runs the routine to its next yield; false when it has ended.
		static bool Step(Coroutine c)
		{
			c.lastStepFrame = frame;
			try
			{
				if (!c.routine.MoveNext()) return false;
			}
			catch (Exception e) { Report(e); return false; }
			// Only WaitForSeconds delays the routine here; any other yielded value resumes it in
			// the next frame's pass after Update. That includes a Coroutine or WaitForEndOfFrame,
			// which in Unity wait for the nested routine to finish or for the end of the frame.
			WaitForSeconds w = c.routine.Current as WaitForSeconds;
			c.resumeAt = w != null ? scaledClock + w.seconds : double.MinValue;
			return true;
		}

		static void ResumeCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				bool alive = !c.owner.destroyed && c.owner.go.activeInHierarchy;
				if (!alive) { coroutines.Remove(c); continue; }
				if (c.lastStepFrame >= frame || scaledClock + Epsilon < c.resumeAt) continue;
				if (!Step(c)) coroutines.Remove(c);
			}
		}

		// ---- frame and level loads ----

		internal static void RunFrame()
		{
			frame++;
			Time.unscaledDeltaTime = EngineHost.FrameStep;
			Time.deltaTime = EngineHost.FrameStep * Time.timeScale;
			unscaledClock += EngineHost.FrameStep;
			scaledClock += Time.deltaTime;

			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.awoken && !mb.started && mb.running) { mb.started = true; Call(mb, "Start"); }
			// A press or release reaches the buttons before Update; the drawing pass after LateUpdate takes no click.
			if (Input.frameMouseDown || Input.frameMouseUp) GuiPass(true);
			Pass("Update");
			ResumeCoroutines();
			Pass("LateUpdate");
			GuiPass(false);
			// Each Rigidbody steps once per frame by deltaTime, after LateUpdate and the GUI pass,
			// and no FixedUpdate message is ever sent. Unity instead runs FixedUpdate and physics
			// on a fixed timestep before Update.
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is Rigidbody) ((Rigidbody)c).Step(Time.deltaTime);
			ProcessDestroys();
			behaviours.RemoveAll(mb => mb.destroyed);
			if (pendingLevel >= 0) LoadLevelNow();
			Input.EndFrame();
		}

		/// <summary>
		/// OnGUI runs once per frame here, twice on a press or release frame, while Unity calls it
		/// once per GUI event, layout included.
		/// </summary>
		static void GuiPass(bool mouseEvent)
		{
			GUI.BeginFrame(mouseEvent);
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && mb.running && FindMethod(mb.GetType(), "OnGUI") != null)
				{
					GUI.BeginScript(mb);
					Call(mb, "OnGUI");
				}
			GUI.EndFrame();
		}

		static void Pass(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && mb.running) Call(mb, message);
		}

		static void LoadLevelNow()
		{
			int index = pendingLevel;
			pendingLevel = -1;
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
			behaviours.RemoveAll(mb => mb.destroyed);
			Application.loadedLevel = index;
			buildingLevel = true;
			try
			{
				if (EngineHost.BuildLevel != null) EngineHost.BuildLevel(index);
			}
			finally { buildingLevel = false; }
			List<MonoBehaviour> added = new List<MonoBehaviour>(deferred);
			deferred.Clear();
			foreach (MonoBehaviour mb in added)
				if (!mb.destroyed && mb.go.activeInHierarchy) Wake(mb);
		}

		internal static void Reset()
		{
			foreach (GameObject go in objects) MarkDestroyed(go);
			objects.Clear();
			behaviours.Clear();
			deferred.Clear();
			coroutines.Clear();
			destroys.Clear();
			buildingLevel = false;
			pendingLevel = -1;
			frame = 0;
			scaledClock = unscaledClock = 0;
		}
	}
}
