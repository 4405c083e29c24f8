// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform). Written for this project from how the game calls it; it renders nothing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		string object_name;

		public virtual string name { get { return object_name; } set { object_name = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool a_null = ReferenceEquals(a, null) || a.destroyed;
			bool b_null = ReferenceEquals(b, null) || b.destroyed;
			if (a_null || b_null) return a_null && b_null;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.instantiate(original, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Engine.instantiate(original, parent); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			Object copy = Engine.instantiate(original, null, true, position, rotation);
			return (T)copy;
		}
		public static void Destroy(Object obj) { Engine.destroy(obj, false); }
		public static void DestroyImmediate(Object obj) { Engine.destroy(obj, true); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject game_object = obj as GameObject ?? (obj as Component)?.gameObject;
			if (game_object != null) game_object.transform.root.gameObject.keep_on_load = true;
		}
		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (Object found in Engine.findObjects(typeof(T))) return (T)found;
			return null;
		}
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Engine.findObjects(typeof(T)).ConvertAll(o => (T)o).ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool active_self = true;
		[NonSerialized] internal bool is_asset;
		[NonSerialized] internal bool keep_on_load;
		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			is_asset = Engine.building_asset > 0;
			Transform t = new Transform();
			t.game_object = this;
			components.Add(t);
			if (!is_asset) Engine.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeInHierarchy
		{
			get
			{
				Transform parent = transform.parent;
				return active_self && (parent == null || parent.gameObject.activeInHierarchy);
			}
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		internal bool inScene { get { return !is_asset && !destroyed; } }

		public void SetActive(bool value)
		{
			if (active_self == value) return;
			List<Component> before = Engine.enabledBehaviours(this);
			active_self = value;
			Engine.activationChanged(this, before);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type, true);
			component.game_object = this;
			components.Add(component);
			Engine.componentAdded(component);
			return component;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in components) if (!c.destroyed && c is T typed) found.Add(typed);
			return found.ToArray();
		}
		public T GetComponentInChildren<T>() { return transform.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return transform.GetComponentsInChildren<T>(); }
		public T GetComponentInParent<T>() { return transform.GetComponentInParent<T>(); }

		/// <summary> Calls the named method on every component of this object, as the engine would for a
		/// physics message such as OnCollisionEnter2D. </summary>
		public void SendMessage(string method_name, object value)
		{
			foreach (Component c in components.ToArray()) Engine.call(c, method_name, value);
		}

		public static GameObject Find(string name)
		{
			// Compares whole names only. Unity also reads a name containing '/' as a path through
			// the hierarchy, so such a name matches here only an object literally called that.
			foreach (GameObject g in Engine.objects.ToArray()) if (!g.destroyed && g.activeInHierarchy && g.name == name) return g;
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag)
		{
			// Any tag without an active match gives null here, even one that was never defined.
			// Unity throws for a tag that is not defined.
			foreach (GameObject g in Engine.objects.ToArray()) if (!g.destroyed && g.activeInHierarchy && g.tag == tag) return g;
			return null;
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject game_object;
		[NonSerialized] internal bool awoken, started, enable_called;

		public GameObject gameObject { get { return game_object; } }
		public Transform transform { get { return game_object.transform; } }
		public string tag { get { return game_object.tag; } set { game_object.tag = value; } }
		public override string name { get { return game_object.name; } set { game_object.name = value; } }

		public T GetComponent<T>() { return game_object.GetComponent<T>(); }
		public T GetComponentInChildren<T>()
		{
			foreach (T found in GetComponentsInChildren<T>()) return found;
			return default(T);
		}
		/// <summary>
		/// Collects from inactive objects too, since collect never checks activity. Unity by
		/// default skips components on inactive objects.
		/// </summary>
		public T[] GetComponentsInChildren<T>()
		{
			List<T> found = new List<T>();
			collect(transform, found);
			return found.ToArray();
		}
		static void collect<T>(Transform t, List<T> found)
		{
			foreach (Component c in t.game_object.components) if (!c.destroyed && c is T typed) found.Add(typed);
			foreach (Transform child in t.children.ToArray()) collect(child, found);
		}
		public T GetComponentInParent<T>()
		{
			// Walks up through inactive objects as well. Unity by default returns a component only
			// from an active object.
			for (Transform t = transform; t != null; t = t.parent)
			{
				T found = t.game_object.GetComponent<T>();
				if (found != null) return found;
			}
			return default(T);
		}
	}

	public class Behaviour : Component
	{
		[SerializeField] bool behaviour_enabled = true;
		public bool enabled
		{
			get { return behaviour_enabled; }
			set
			{
				if (behaviour_enabled == value) return;
				behaviour_enabled = value;
				Engine.enabledChanged(this);
			}
		}
		public bool isActiveAndEnabled { get { return behaviour_enabled && game_object.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component, IEnumerable
	{
		public Vector3 local_position = Vector3.zero;
		public Quaternion local_rotation = Quaternion.identity;
		public Vector3 local_scale = Vector3.one;
		[NonSerialized] internal Transform parent_transform;
		[NonSerialized] internal List<Transform> children = new List<Transform>();

		public Transform parent { get { return parent_transform; } }
		public Transform root { get { return parent_transform == null ? this : parent_transform.root; } }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public Vector3 localPosition { get { return local_position; } set { local_position = value; } }
		public Quaternion localRotation { get { return local_rotation; } set { local_rotation = value; } }
		public Vector3 localScale { get { return local_scale; } set { local_scale = value; } }
		public Vector3 position
		{
			get { return parent_transform == null ? local_position : parent_transform.TransformPoint(local_position); }
			set { local_position = parent_transform == null ? value : parent_transform.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parent_transform == null ? local_rotation : parent_transform.rotation * local_rotation; }
			set { local_rotation = parent_transform == null ? value : Quaternion.Inverse(parent_transform.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return parent_transform == null ? local_scale : Vector3.Scale(parent_transform.lossyScale, local_scale); } }

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 local = local_position + local_rotation * Vector3.Scale(local_scale, point);
			return parent_transform == null ? local : parent_transform.TransformPoint(local);
		}
		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 local = parent_transform == null ? point : parent_transform.InverseTransformPoint(point);
			Vector3 unrotated = Quaternion.Inverse(local_rotation) * (local - local_position);
			return new Vector3(unrotated.x / local_scale.x, unrotated.y / local_scale.y, unrotated.z / local_scale.z);
		}
		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

		public void SetParent(Transform new_parent, bool world_position_stays)
		{
			Vector3 world_position = position;
			Quaternion world_rotation = rotation;
			if (parent_transform != null) parent_transform.children.Remove(this);
			parent_transform = new_parent;
			if (new_parent != null) new_parent.children.Add(this);
			if (world_position_stays)
			{
				position = world_position;
				rotation = world_rotation;
			}
		}
		public void SetAsLastSibling()
		{
			if (parent_transform == null) return;
			parent_transform.children.Remove(this);
			parent_transform.children.Add(this);
		}
		public void Translate(Vector3 translation) { position = position + rotation * translation; }
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion turn = Quaternion.AngleAxis(angle, axis);
			position = point + turn * (position - point);
			rotation = turn * rotation;
		}
	}
}
