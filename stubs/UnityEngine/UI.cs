// Stand-in for the Unity engine's UI, events, audio mixer and scene management types. The UI holds its
// values and runs its listeners; nothing is drawn. Scenes are built by what the host registered for them.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public class UnityEvent
	{
		/// <summary> Listeners wired in a prefab: copied with it, their targets pointing into the copy. </summary>
		internal List<KeyValuePair<Object, MethodInfo>> persistent = new List<KeyValuePair<Object, MethodInfo>>();
		[NonSerialized] List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void Invoke()
		{
			foreach (KeyValuePair<Object, MethodInfo> p in persistent.ToArray()) p.Value.Invoke(p.Key, null);
			foreach (UnityAction call in listeners.ToArray()) call();
		}
		internal void addPersistent(Object target, string method_name)
		{
			MethodInfo method = target.GetType().GetMethod(method_name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null) throw new ArgumentException("no method " + method_name + " on " + target.GetType().Name);
			persistent.Add(new KeyValuePair<Object, MethodInfo>(target, method));
		}
		internal UnityEvent copy(Func<Object, Object> remap_target)
		{
			UnityEvent copy = (UnityEvent)Activator.CreateInstance(GetType());
			foreach (KeyValuePair<Object, MethodInfo> p in persistent) copy.persistent.Add(new KeyValuePair<Object, MethodInfo>(remap_target(p.Key), p.Value));
			return copy;
		}
	}
}

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.Networking { }

namespace UnityEngine.Audio
{
	public class AudioMixerGroup : Object { }
}

namespace UnityEngine.UI
{
	public class Graphic : EventSystems.UIBehaviour
	{
		public Color color = new Color(1, 1, 1);
	}
	public class Text : Graphic
	{
		public string text = "";
	}
	public class Image : Graphic { }
	public class Selectable : EventSystems.UIBehaviour { }
	public class Button : Selectable
	{
		public class ButtonClickedEvent : Events.UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}
	public class Slider : Selectable
	{
		[SerializeField] float slider_value;
		public float maxValue = 1;
		/// <summary> Kept between 0 and maxValue. </summary>
		public float value { get { return slider_value; } set { slider_value = Mathf.Clamp(value, 0, maxValue); } }
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public class SceneManager
	{
		static Scene active_scene;
		public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

		internal static void reset() { sceneLoaded = null; active_scene = new Scene(); }
		public static Scene GetActiveScene() { return active_scene; }

		/// <summary> Unloads the current scene's objects (those kept by DontDestroyOnLoad stay), builds the
		/// named scene from what the host registered for it, then raises sceneLoaded. </summary>
		public static void LoadScene(string scene_name)
		{
			Engine.unloadScene();
			active_scene = new Scene { name = scene_name };
			if (!Engine.buildScene(scene_name)) Debug.Log("Warning: scene '" + scene_name + "' holds nothing here");
			sceneLoaded?.Invoke(active_scene, LoadSceneMode.Single);
		}
	}
}
