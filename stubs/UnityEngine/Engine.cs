// Stand-in for the Unity engine's player loop. Not part of Unity's API: the host program (example/, tests/)
// calls Engine.Frame to run one frame, Engine.Touch to press a finger for the next frame, Engine.RegisterScene
// to say what a scene holds, and Engine.Reset to clear all engine state between runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static int building_asset;
		static int suspended;
		static List<Component> awake_queue = new List<Component>();
		static List<Object> destroy_queue = new List<Object>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static List<Touch> pending_touches = new List<Touch>();

		/// <summary> Exceptions thrown by engine messages: logged and kept here, as the engine goes on. </summary>
		public static List<Exception> errors = new List<Exception>();

		/// <summary> Clears every object, scene, setting and clock back to a new start. </summary>
		public static void Reset()
		{
			// Whatever a static field still points at now compares equal to null.
			foreach (GameObject g in objects)
			{
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
			}
			objects.Clear();
			awake_queue.Clear();
			destroy_queue.Clear();
			scenes.Clear();
			pending_touches.Clear();
			errors.Clear();
			suspended = 0;
			building_asset = 0;
			Resources.cache.Clear();
			Time.reset();
			Input.touches.Clear();
			SceneManagement.SceneManager.reset();
			Screen.SetResolution(1920, 1080, true);
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}

		/// <summary> Says what the named scene holds: build creates its objects when it loads. </summary>
		public static void RegisterScene(string scene_name, Action build) { scenes[scene_name] = build; }

		/// <summary> Presses a finger at a screen position for the next frame. </summary>
		public static void Touch(int finger_id, Vector2 position)
		{
			pending_touches.Add(new Touch { fingerId = finger_id, position = position, phase = TouchPhase.Began });
		}

		/// <summary> Runs one frame of the given length in seconds. </summary>
		public static void Frame(float seconds)
		{
			Time.advance(seconds);
			Input.touches.Clear();
			Input.touches.AddRange(pending_touches);
			pending_touches.Clear();
			List<Behaviour> live = liveBehaviours();
			foreach (Behaviour b in live)
				if (b.isActiveAndEnabled && !b.destroyed && !b.started) { b.started = true; call(b, "Start", null); }
			if (Time.deltaTime > 0)
			{
				// FixedUpdate runs once per frame whose deltaTime is over 0, and Time.deltaTime
				// inside it is the frame's scaled step. Unity instead runs it zero or more times
				// per frame and reports fixedDeltaTime there.
				foreach (Behaviour b in live) if (b.isActiveAndEnabled && !b.destroyed) call(b, "FixedUpdate", null);
				foreach (GameObject g in objects.ToArray())
				{
					Rigidbody2D body = g.GetComponent<Rigidbody2D>();
					// Bodies only move by velocity times the frame's deltaTime, with no gravity
					// and no collisions, unlike Unity's physics step.
					if (body != null && g.activeInHierarchy) g.transform.position = g.transform.position + (Vector3)(body.velocity * Time.deltaTime);
				}
			}
			foreach (Behaviour b in live) if (b.isActiveAndEnabled && !b.destroyed && b.started) call(b, "Update", null);
			foreach (Behaviour b in live) if (b.isActiveAndEnabled && !b.destroyed && b.started) call(b, "LateUpdate", null);
			List<Object> doomed = new List<Object>(destroy_queue);
			destroy_queue.Clear();
			foreach (Object o in doomed) destroyNow(o);
			Input.touches.Clear();
		}

		/// <summary> Runs frames of the given length until the given time in seconds has passed. </summary>
		public static void Run(float seconds, float frame_length = 1f / 30f)
		{
			for (float t = 0; t < seconds - 1e-5f; t += frame_length) Frame(frame_length);
		}

		static List<Behaviour> liveBehaviours()
		{
			List<Behaviour> live = new List<Behaviour>();
			foreach (GameObject g in objects.ToArray())
				foreach (Component c in g.components) if (c is MonoBehaviour b) live.Add(b);
			return live;
		}

		//=================================== messages ===================================//
		internal static void call(Component target, string method_name, object argument)
		{
			if (target.destroyed) return;
			MethodInfo method = findMethod(target.GetType(), method_name, argument != null);
			if (method == null) return;
			try
			{
				method.Invoke(target, method.GetParameters().Length == 0 ? null : new object[] { argument });
			}
			catch (TargetInvocationException e)
			{
				errors.Add(e.InnerException);
				Debug.LogError(target.GetType().Name + "." + method_name + ": " + e.InnerException);
			}
		}

		static MethodInfo findMethod(Type type, string method_name, bool with_argument)
		{
			if (methods.TryGetValue((type, method_name), out MethodInfo cached)) return cached;
			MethodInfo found = null;
			for (Type t = type; t != null && found == null && t != typeof(Component); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == method_name && m.GetParameters().Length <= 1) { found = m; break; }
			methods[(type, method_name)] = found;
			return found;
		}

		static bool wantsMessages(Component c) { return c is MonoBehaviour && c.game_object.inScene; }

		static void wake(Component c)
		{
			if (!wantsMessages(c) || c.destroyed || !c.game_object.activeInHierarchy) return;
			if (!c.awoken) { c.awoken = true; call(c, "Awake", null); }
			if (c is Behaviour b && b.enabled && !b.enable_called && !b.destroyed && b.gameObject.activeInHierarchy)
			{
				b.enable_called = true;
				call(b, "OnEnable", null);
			}
		}

		static void sleep(Component c)
		{
			if (c.enable_called) { c.enable_called = false; call(c, "OnDisable", null); }
		}

		internal static void componentAdded(Component c)
		{
			if (suspended > 0) awake_queue.Add(c);
			else wake(c);
		}

		internal static void enabledChanged(Behaviour b)
		{
			if (!wantsMessages(b) || !b.awoken) { if (suspended == 0) wake(b); return; }
			if (b.enabled) wake(b); else sleep(b);
		}

		internal static List<Component> enabledBehaviours(GameObject root)
		{
			List<Component> list = new List<Component>();
			foreach (Component c in root.GetComponentsInChildren<Component>()) if (c.enable_called) list.Add(c);
			return list;
		}

		internal static void activationChanged(GameObject root, List<Component> enabled_before)
		{
			if (suspended > 0) return;
			foreach (Component c in root.GetComponentsInChildren<Component>())
			{
				if (c.game_object.activeInHierarchy) wake(c);
				else if (enabled_before.Contains(c)) sleep(c);
			}
		}

		/// <summary> Holds Awake and OnEnable back while a scene or prefab copy is built, then sends them. </summary>
		internal static void suspend() { suspended++; }
		internal static void resume()
		{
			if (--suspended > 0) return;
			List<Component> queued = new List<Component>(awake_queue);
			awake_queue.Clear();
			foreach (Component c in queued) wake(c);
		}

		//=================================== objects ===================================//
		internal static List<Object> findObjects(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject g in objects.ToArray())
			{
				if (g.destroyed || !g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) found.Add(g);
				foreach (Component c in g.components) if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
			}
			return found;
		}

		internal static void destroy(Object target, bool immediate)
		{
			if (ReferenceEquals(target, null) || target.destroyed) return;
			if (immediate) destroyNow(target);
			else if (!destroy_queue.Contains(target)) destroy_queue.Add(target);
		}

		static void destroyNow(Object target)
		{
			if (target.destroyed) return;
			if (target is GameObject g)
			{
				foreach (Transform child in g.transform.children.ToArray()) destroyNow(child.gameObject);
				foreach (Component c in g.components.ToArray()) if (!(c is Transform)) destroyNow(c);
				if (g.transform.parent_transform != null) g.transform.parent_transform.children.Remove(g.transform);
				g.destroyed = true;
				g.transform.destroyed = true;
				objects.Remove(g);
			}
			else if (target is Component c)
			{
				if (c is Transform) { destroyNow(c.gameObject); return; }
				sleep(c);
				if (c.awoken) call(c, "OnDestroy", null);
				c.destroyed = true;
				c.game_object.components.Remove(c);
			}
			else target.destroyed = true;
		}

		internal static void unloadScene()
		{
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && g.transform.parent_transform == null && !g.keep_on_load) destroyNow(g);
		}

		internal static bool buildScene(string scene_name)
		{
			if (!scenes.TryGetValue(scene_name, out Action build)) return false;
			suspend();
			try { build(); } finally { resume(); }
			return true;
		}

		//=================================== copies ===================================//
		internal static Object instantiate(Object original, Transform parent, bool placed = false, Vector3 position = default(Vector3), Quaternion rotation = default(Quaternion))
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			suspend();
			try
			{
				GameObject copy = copyTree(source, map);
				copy.name = source.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> pair in map)
					if (pair.Key is Component from) copyFields(from, (Component)pair.Value, map);
				if (parent != null) copy.transform.SetParent(parent, false);
				if (placed) { copy.transform.position = position; copy.transform.rotation = rotation; }
			}
			finally { resume(); }
			return map[original];
		}

		static GameObject copyTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.active_self = source.active_self;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component added = (Component)Activator.CreateInstance(c.GetType(), true);
				added.game_object = copy;
				copy.components.Add(added);
				map[c] = added;
				if (suspended > 0) awake_queue.Add(added);
			}
			foreach (Transform child in source.transform.children)
				copyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
			return copy;
		}

		static void copyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// This copies every instance field, private ones and dictionaries too, and
					// skips only [NonSerialized] and delegate fields. Unity's Instantiate copies
					// only serialized fields (public or [SerializeField]) and does not serialize
					// dictionaries, so a clone here can keep values that a Unity clone would lose.
					if (f.IsDefined(typeof(NonSerializedAttribute)) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					f.SetValue(to, remap(f.GetValue(from), map));
				}
		}

		static object remap(object value, Dictionary<Object, Object> map)
		{
			if (value == null) return null;
			if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (value is Events.UnityEvent unity_event) return unity_event.copy(target => (Object)remap(target, map));
			if (value is Array array)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(remap(array.GetValue(i), map), i);
				return copy;
			}
			Type type = value.GetType();
			if (type.IsGenericType && value is IList list)
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in list) copy.Add(remap(item, map));
				return copy;
			}
			if (type.IsGenericType && value is IDictionary dictionary)
			{
				IDictionary copy = (IDictionary)Activator.CreateInstance(type);
				foreach (DictionaryEntry entry in dictionary) copy[entry.Key] = remap(entry.Value, map);
				return copy;
			}
			return value;
		}
	}
}
