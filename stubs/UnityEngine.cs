// Stand-in for the Unity engine: only the members that the game calls, with a plain world of
// objects and components, no rendering, physics or sound. World (below) is the host's part: the
// scene load and the player loop that Unity runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
	}

	public class GameObject : Object
	{
		readonly List<Component> components = new List<Component>();

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			transform = AddComponent<Transform>();
		}

		public Transform transform { get; }
		public bool activeSelf { get; private set; } = true;

		public void SetActive(bool value) { activeSelf = value; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			var component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			if (component is MonoBehaviour behaviour) World.behaviours.Add(behaviour);
			return component;
		}

		/// <summary>The scene's objects carry whatever component the code asks them for.</summary>
		public T GetComponent<T>() where T : Component
		{
			// Unlike Unity, where GetComponent gives null for a missing component, this stub adds
			// the component and returns it.
			return components.OfType<T>().FirstOrDefault() ?? AddComponent<T>();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var coroutine = new Coroutine(routine);
			World.coroutines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}
	}

	public class Transform : Component
	{
		public Vector3 localPosition { get; set; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public override string ToString() { return $"({x}, {y}, {z})"; }
	}

	public struct Bounds
	{
		public Vector3 min { get; set; }
		public Vector3 max { get; set; }
	}

	public class Collider : Behaviour { }

	public class Collider2D : Behaviour
	{
		public Bounds bounds { get; set; }
	}

	public class SpriteRenderer : Behaviour { }

	public class ParticleSystem : Component
	{
		/// <summary>
		/// Play and Stop are empty in this stub; Unity's ParticleSystem.Play starts emitting
		/// particles.
		/// </summary>
		public void Play() { }
		public void Stop() { }
	}

	public class Animator : Behaviour
	{
		/// <summary>
		/// Does nothing here; Unity's Animator.Play switches to the named state.
		/// </summary>
		public void Play(string stateName) { }
	}

	/// <summary>No lens: a world point is its own screen point.</summary>
	public class Camera : Behaviour
	{
		public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
	}

	public static class Screen
	{
		/// <summary>
		/// The size is fixed at 1080 by 1920 in this stub; Unity reports the real screen size.
		/// </summary>
		public static int width => 1080;
		public static int height => 1920;
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine("log: " + message); }
	}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void SetString(string key, string value) { values[key] = value; }
		public static string GetString(string key) { return values.TryGetValue(key, out var value) ? (string)value : ""; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static int GetInt(string key) { return values.TryGetValue(key, out var value) ? (int)value : 0; }
		public static void DeleteAll() { values.Clear(); }
	}

	public static class Time
	{
		public static float time { get; internal set; }
		/// <summary>
		/// Every frame lasts exactly 1/60 s here, while Unity's deltaTime is the measured time of
		/// the last frame.
		/// </summary>
		public static float deltaTime => World.Step;
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine
	{
		readonly IEnumerator routine;
		float wake;
		Coroutine inner;
		int frame = -1;

		internal Coroutine(IEnumerator routine) { this.routine = routine; }

		internal bool done { get; private set; }

		/// <summary>Runs up to the next yield when what it waits for is over, once a step.</summary>
		internal void Step()
		{
			if (done || frame == World.frame || Time.time < wake || (inner != null && !inner.done)) return;
			frame = World.frame;
			inner = null;
			if (!routine.MoveNext())
			{
				done = true;
				return;
			}
			if (routine.Current is WaitForSeconds wait) wake = Time.time + wait.seconds;
			inner = routine.Current as Coroutine;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public class TextAsset : Object
	{
		public string text { get; set; }
	}

	public static class Resources
	{
		/// <summary>Reads Resources/NAME.txt beside the program.</summary>
		public static T Load<T>(string path) where T : TextAsset, new()
		{
			// Reads a text file from disk and throws if it is missing, whereas Unity loads from
			// the built Resources assets and gives null for an unknown path.
			return new T { name = path, text = System.IO.File.ReadAllText(System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt")) };
		}
	}

	/// <summary>
	/// The host's part of Unity: the scene load and the player loop. The world is static; Clear
	/// empties it for a new scene.
	/// </summary>
	public static class World
	{
		public const float Step = 1f / 60;
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		internal static int frame;

		public static void Clear()
		{
			behaviours.Clear();
			coroutines.Clear();
			started.Clear();
			frame = 0;
			Time.time = 0;
		}

		/// <summary>
		/// Makes one GameObject for each behaviour type, fills their empty serialized fields, lets
		/// set give the scene's values, then runs Awake on each.
		/// </summary>
		public static List<MonoBehaviour> Load(Action<List<MonoBehaviour>> set, params Type[] types)
		{
			var scene = types.Select(t => (MonoBehaviour)new GameObject(t.Name).AddComponent(t)).ToList();
			foreach (var behaviour in scene) Fill(behaviour, scene);
			set?.Invoke(scene);
			foreach (var behaviour in scene) Call(behaviour, "Awake");
			return scene;
		}

		static void Fill(object target, List<MonoBehaviour> scene)
		{
			for (var type = target.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
			{
				foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (field.GetValue(target) != null || !(field.IsPublic || field.IsDefined(typeof(SerializeField)))) continue;
					var kind = field.FieldType;
					object value = null;
					if (kind == typeof(GameObject)) value = new GameObject(field.Name);
					else if (typeof(Component).IsAssignableFrom(kind)) value = (object)scene.FirstOrDefault(kind.IsInstanceOfType) ?? new GameObject(field.Name).AddComponent(kind);
					else if (kind == typeof(Events.UnityEvent)) value = new Events.UnityEvent();
					else if (kind.IsGenericType && kind.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(kind);
					else if (kind.IsDefined(typeof(SerializableAttribute), false) && kind.Assembly == target.GetType().Assembly)
					{
						value = Activator.CreateInstance(kind);
						Fill(value, scene);
					}
					if (value != null) field.SetValue(target, value);
				}
			}
		}

		/// <summary>Calls Awake, Start or Update, found through the base types too, private ones included.</summary>
		static object Call(MonoBehaviour behaviour, string method)
		{
			var key = (behaviour.GetType(), method);
			if (!messages.TryGetValue(key, out var found))
			{
				for (var type = key.Item1; type != null && found == null; type = type.BaseType)
				{
					found = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
				}
				messages[key] = found;
			}
			return found?.Invoke(behaviour, null);
		}

		/// <summary>One step of 1/60 s: Start where due, Update, then the coroutines.</summary>
		public static void Frame()
		{
			frame++;
			Time.time = frame * Step;
			var live = behaviours.Where(b => b.enabled && b.gameObject.activeSelf).ToList();
			foreach (var behaviour in live.Where(started.Add).ToList())
			{
				if (Call(behaviour, "Start") is IEnumerator routine) behaviour.StartCoroutine(routine);
			}
			foreach (var behaviour in live) Call(behaviour, "Update");
			foreach (var coroutine in coroutines.ToList()) coroutine.Step();
			coroutines.RemoveAll(c => c.done);
		}

		/// <summary>Runs the game for the given seconds.</summary>
		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / Step); i++) Frame();
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		event UnityAction calls;
		public void AddListener(UnityAction call) { calls += call; }
		public void Invoke() { calls?.Invoke(); }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>
		/// Only prints the name; Unity's LoadScene replaces the loaded scene.
		/// </summary>
		public static void LoadScene(string sceneName) { Console.WriteLine("scene: " + sceneName); }
	}
}
