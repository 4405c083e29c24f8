// Stand-in for the Unity engine's built-in components and services (Time, Debug, Input, Camera, Screen,
// Application, audio, rendering, 2D physics, particles, animation). They hold what they are told and simulate
// nothing beyond it: no drawing, no sound, no collisions (the host sends OnCollisionEnter2D itself).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }

	public class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float fixedDeltaTime { get; set; }
		public static float timeScale { get; set; }
		internal static void reset() { time = deltaTime = unscaledTime = unscaledDeltaTime = 0; timeScale = 1; fixedDeltaTime = 0.02f; }
		internal static void advance(float seconds)
		{
			unscaledDeltaTime = seconds;
			unscaledTime += seconds;
			deltaTime = seconds * timeScale;
			time += deltaTime;
		}
		static Time() { reset(); }
	}

	public class Debug
	{
		/// <summary> Where log lines go; the console unless the host says otherwise. </summary>
		public static Action<string> log_handler = Console.WriteLine;
		public static void Log(object message) { log_handler(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Log("Error: " + message); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}
	public class Input
	{
		internal static List<Touch> touches = new List<Touch>();
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
	}

	public sealed class Screen
	{
		public static int width { get; private set; }
		public static int height { get; private set; }
		public static void SetResolution(int new_width, int new_height, bool fullscreen) { width = new_width; height = new_height; }
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public class Application
	{
		/// <summary> A setting here: the host says whether the network is reachable. </summary>
		public static NetworkReachability internetReachability { get; set; }
		/// <summary> The folder for save files: a setting, a temporary folder unless the host gives one. </summary>
		public static string persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-save");
	}

	public sealed class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public static Camera main
		{
			get
			{
				foreach (Object found in Engine.findObjects(typeof(Camera)))
				{
					Camera camera = (Camera)found;
					if (camera.enabled && camera.tag == "MainCamera") return camera;
				}
				return null;
			}
		}
		/// <summary> Orthographic mapping: the screen's height spans twice orthographicSize world units. </summary>
		public Vector3 ScreenToWorldPoint(Vector3 screen_point)
		{
			float units_per_pixel = 2 * orthographicSize / Screen.height;
			Vector3 p = transform.position;
			return new Vector3(p.x + (screen_point.x - Screen.width / 2f) * units_per_pixel,
				p.y + (screen_point.y - Screen.height / 2f) * units_per_pixel, p.z + screen_point.z);
		}
	}

	public sealed class AudioClip : Object
	{
		public float length;
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public Audio.AudioMixerGroup outputAudioMixerGroup;
		[NonSerialized] bool playing;
		[NonSerialized] float started_at;
		/// <summary> True from Play until the clip's length has passed (always while looping). </summary>
		public bool isPlaying { get { return playing && clip != null && (loop || Time.unscaledTime - started_at < clip.length); } }
		public void Play() { playing = true; started_at = Time.unscaledTime; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		/// <summary> The drawn size in world units at scale 1 (there is no sprite art here). </summary>
		public Vector2 size = Vector2.one;
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.Scale(size, transform.lossyScale)); } }
	}
	public sealed class SpriteRenderer : Renderer
	{
		public string sortingLayerName = "Default";
		public int sortingLayerID;
	}

	public enum CollisionDetectionMode2D { Discrete, Continuous }
	public sealed class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public bool isKinematic;
		public CollisionDetectionMode2D collisionDetectionMode;
		/// <summary> A continuous force for one physics step on a body of mass 1: the velocity changes by force times the step. </summary>
		public void AddForce(Vector2 force) { velocity = velocity + force * Time.fixedDeltaTime; }
	}
	public class Collider2D : Behaviour { }
	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
	}
	/// <summary> What OnCollisionEnter2D receives; the host makes it with the object that was hit into. </summary>
	public class Collision2D
	{
		public Collision2D(GameObject other) { gameObject = other; }
		public GameObject gameObject { get; private set; }
		public Transform transform { get { return gameObject.transform; } }
	}
	public struct JointMotor2D
	{
		public float motorSpeed;
	}
	public sealed class SliderJoint2D : Behaviour
	{
		public JointMotor2D motor;
	}

	public sealed class ParticleSystem : Component
	{
		[NonSerialized] public int times_played;
		public void Play() { times_played++; }
	}
	public class Animator : Behaviour
	{
		public void Play(string state_name, int layer, float normalized_time) { }
	}
}
