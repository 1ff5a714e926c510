//Stand-in for the Unity engine: plain versions of the members the game calls, no renderer.
//Sounds are lines on the console; the camera looks straight down on the board.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement { }
namespace UnityEngine.UI { }

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// The copy's behaviours get no Awake in this stub, unlike Unity, which calls Awake on each
		/// instantiated behaviour.
		/// </summary>
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)	//Copies the object and its components
		{
			GameObject copy = new GameObject(original.name + "(Clone)");
			foreach (Component component in original.components)
			{
				Component clone = (Component)component.MemberwiseClone();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		public static void Destroy(Object obj)
		{
			// This stub removes the object from the scene at once, unlike Unity, which destroys it
			// after the current frame's updates.
			PlayerLoop.objects.Remove(obj as GameObject);
		}
	}

	public class GameObject : Object
	{
		public Transform transform;
		public bool activeSelf = true;
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			PlayerLoop.objects.Add(this);
		}

		public void SetActive(bool value) { activeSelf = value; }

		public T GetComponent<T>() where T : class { return components.OfType<T>().FirstOrDefault(); }

		public Component AddComponent(System.Type type)
		{
			Component component = (Component)System.Activator.CreateInstance(type);
			component.gameObject = this;
			if (component is Transform rect)
			{
				transform = rect;	//A UI object's transform is its RectTransform
			}
			else
			{
				components.Add(component);
			}
			return component;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation;
		List<Transform> children = new List<Transform>();

		/// <summary>
		/// This stub adds Euler angles, which matches Unity's composed rotation only for a turn
		/// about a single axis.
		/// </summary>
		public void Rotate(Vector3 eulers) { rotation = Quaternion.Euler(rotation.eulerAngles + eulers); }
		public void Translate(Vector3 translation) { position += translation; }
		public Transform Find(string name) { return children.Find(child => child.gameObject.name == name); }
		public void SetParent(Transform parent) { parent.children.Add(this); }
	}

	public class RectTransform : Transform { }
	public class Collider : Component { }

	public class AudioSource : Component
	{
		public float volume = 1;

		public void Play() { System.Console.WriteLine("sound: " + gameObject.name); }	//The speaker's stand-in
		public void Stop() { }
	}

	public class Camera : Component
	{
		public static Camera main;	//The camera the scene made last

		public Camera() { main = this; }

		public Ray ScreenPointToRay(Vector3 position) { return new Ray { origin = new Vector3(position.x, 100, position.y) }; }
	}

	public class Coroutine
	{
		internal IEnumerator routine;
		internal float wake;	//Game time after which it resumes
	}

	public class MonoBehaviour : Component
	{
		public Coroutine StartCoroutine(IEnumerator routine)	//Runs to the first yield now, then on from frame to frame
		{
			Coroutine coroutine = new Coroutine { routine = routine };
			PlayerLoop.routines.Add(coroutine);
			PlayerLoop.Resume(coroutine);
			return coroutine;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static Vector3 operator /(Vector3 a, float d) { return a * (1 / d); }
	}

	public struct Quaternion	//Held as Euler angles, in degrees from 0 to 360
	{
		public Vector3 eulerAngles;

		public static Quaternion Euler(Vector3 euler)
		{
			return new Quaternion { eulerAngles = new Vector3(Mathf.Repeat(euler.x, 360), Mathf.Repeat(euler.y, 360), Mathf.Repeat(euler.z, 360)) };
		}
	}

	public struct Ray
	{
		public Vector3 origin;	//Every ray points straight down
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit)	//Hits the topmost active object with a Collider within half a unit of the ray
		{
			hit = new RaycastHit();
			foreach (GameObject obj in PlayerLoop.objects)
			{
				Vector3 offset = obj.transform.position - ray.origin;
				Collider collider = obj.GetComponent<Collider>();
				if (collider != null && obj.activeSelf && offset.x * offset.x + offset.z * offset.z <= 0.25f
					&& (hit.collider == null || obj.transform.position.y > hit.collider.transform.position.y))
				{
					hit.collider = collider;
				}
			}
			return hit.collider != null;
		}
	}

	public enum TouchPhase { Began }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input	//Reports the click or touch that the host set for this frame
	{
		public static Vector3 mousePosition;
		public static int touchCount;
		internal static bool mouseButtonDown;
		internal static Touch touch;

		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseButtonDown; }
		public static Touch GetTouch(int index) { return touch; }
	}

	public static class Mathf
	{
		public const float PI = (float)System.Math.PI;

		public static float Sin(float f) { return (float)System.Math.Sin(f); }
		public static float Max(float a, float b) { return System.Math.Max(a, b); }
		public static float Repeat(float t, float length) { return t - (float)System.Math.Floor(t / length) * length; }
		public static float MoveTowards(float current, float target, float maxDelta) { return System.Math.Abs(target - current) <= maxDelta ? target : current + System.Math.Sign(target - current) * maxDelta; }
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static float value { get { return (float)random.NextDouble(); } }
		public static float Range(float min, float max) { return min + (max - min) * value; }
		public static int Range(int min, int max) { return random.Next(min, max); }	//The max is excluded
		public static void InitState(int seed) { random = new System.Random(seed); }
	}

	public static class Time
	{
		/// <summary>
		/// This stub fixes every frame at 1/60 s, unlike Unity, where deltaTime is each frame's
		/// real duration.
		/// </summary>
		public const float deltaTime = 1 / 60f;	//Every frame lasts 1/60 s
	}

	public static class Debug
	{
		public static void Log(object message) { System.Console.WriteLine(message); }
	}

	public static class PlayerLoop	//Loads the scene and runs its frames, as the engine does for the host
	{
		public static List<GameObject> objects = new List<GameObject>();	//Every object in the scene
		internal static List<Coroutine> routines = new List<Coroutine>();
		static float time;	//Game time since the start

		public static void Load()	//Calls each MonoBehaviour's Awake once
		{
			routines.Clear();
			Send("Awake");
		}

		public static void Frame()	//Calls Update on each MonoBehaviour of an active object, resumes coroutines, then clears the click or touch
		{
			time += Time.deltaTime;
			Coroutine[] waiting = routines.ToArray();
			Send("Update");
			foreach (Coroutine coroutine in waiting)
			{
				if (time >= coroutine.wake)
				{
					Resume(coroutine);
				}
			}
			Input.mouseButtonDown = false;
			Input.touchCount = 0;
		}

		public static void Click(Vector2 position, bool touch)	//Sets a mouse click, or a touch, at a screen point for the next frame
		{
			if (touch)
			{
				Input.touchCount = 1;
				Input.touch = new Touch { phase = TouchPhase.Began, position = position };
			}
			else
			{
				Input.mouseButtonDown = true;
				Input.mousePosition = position;
			}
		}

		internal static void Resume(Coroutine coroutine)	//Runs the coroutine to its next yield, or drops it at its end
		{
			if (!coroutine.routine.MoveNext())
			{
				routines.Remove(coroutine);
				return;
			}
			WaitForSeconds wait = coroutine.routine.Current as WaitForSeconds;
			coroutine.wake = time + (wait == null ? 0 : wait.seconds);
		}

		static void Send(string message)
		{
			foreach (GameObject obj in objects.ToArray())
			{
				foreach (MonoBehaviour behaviour in obj.components.OfType<MonoBehaviour>().ToArray())
				{
					if (obj.activeSelf)
					{
						behaviour.GetType().GetMethod(message, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)?.Invoke(behaviour, null);
					}
				}
			}
		}
	}
}
