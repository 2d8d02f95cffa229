// A plain stand-in for the Unity engine, not the engine itself: only the members that the game's
// scripts and its start call. There is no rendering and no collision detection; Engine runs the
// frames that the start asks for, and a child's rotation is not composed with its parent's.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => new Vector3(Mathf.Lerp(a.x, b.x, t), Mathf.Lerp(a.y, b.y, t), Mathf.Lerp(a.z, b.z, t));

		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
	}

	/// <summary>The stand-in keeps a rotation as its euler angles.</summary>
	public struct Quaternion
	{
		public Vector3 eulerAngles;
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color Lerp(Color a, Color b, float t) => new Color(Mathf.Lerp(a.r, b.r, t), Mathf.Lerp(a.g, b.g, t), Mathf.Lerp(a.b, b.b, t), Mathf.Lerp(a.a, b.a, t));

		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
	}

	public static class Mathf
	{
		public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);

		/// <summary>Lerp that takes the shorter way round the circle.</summary>
		public static float LerpAngle(float a, float b, float t)
		{
			float delta = Repeat(b - a, 360);
			if (delta > 180)
			{
				delta -= 360;
			}
			return a + delta * Math.Clamp(t, 0f, 1f);
		}

		internal static float Repeat(float t, float length) => t - MathF.Floor(t / length) * length;

		public static float Round(float f) => MathF.Round(f);
		public static int RoundToInt(float f) => (int)MathF.Round(f);
		public static int CeilToInt(float f) => (int)MathF.Ceiling(f);
		public static float Sin(float f) => MathF.Sin(f);
	}

	public static class Random
	{
		static System.Random generator = new System.Random(0);

		public static int seed { set { generator = new System.Random(value); } }

		/// <summary>Excludes the larger bound; the bounds may come in either order.</summary>
		public static int Range(int min, int max) => min == max ? min : Math.Min(min, max) + generator.Next(Math.Abs(max - min));

		/// <summary>Includes both ends.</summary>
		public static float Range(float min, float max) => Mathf.Lerp(min, max, generator.Next(int.MaxValue) / (float)(int.MaxValue - 1));
	}

	public static class Time
	{
		public static float time => Engine.frameCount * Engine.Step;
		public static float deltaTime => Engine.Step;
	}

	public enum KeyCode { W, A, S, D, UpArrow, DownArrow, LeftArrow, RightArrow, Escape }

	public static class Input
	{
		internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), heldBefore = new HashSet<KeyCode>();

		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !heldBefore.Contains(key);
	}

	/// <summary>Kept in PlayerPrefs.txt in the working directory, one key=value a line.</summary>
	public static class PlayerPrefs
	{
		const string path = "PlayerPrefs.txt";
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					foreach (string line in File.Exists(path) ? File.ReadAllLines(path) : new string[0])
					{
						int split = line.IndexOf('=');
						if (split > 0)
						{
							values[line.Substring(0, split)] = line.Substring(split + 1);
						}
					}
				}
				return values;
			}
		}

		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static int GetInt(string key) => HasKey(key) ? int.Parse(Values[key], CultureInfo.InvariantCulture) : 0;
		public static float GetFloat(string key) => HasKey(key) ? float.Parse(Values[key], CultureInfo.InvariantCulture) : 0;
		public static void SetInt(string key, int value) => Values[key] = value.ToString(CultureInfo.InvariantCulture);
		public static void SetFloat(string key, float value) => Values[key] = value.ToString(CultureInfo.InvariantCulture);
		public static void DeleteAll() => Values.Clear();
		public static void Save() => File.WriteAllLines(path, Values.Select(pair => pair.Key + "=" + pair.Value));
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadLevel(string name) => Engine.pending = Engine.scenes.FindIndex(scene => scene.name == name);
		public static void LoadLevel(int index) => Engine.pending = index;

		/// <summary>Calls a function of the web page that hosts the game: here, printed.</summary>
		public static void ExternalCall(string functionName, params object[] args) => Console.WriteLine("ExternalCall " + functionName + "(" + string.Join(", ", args) + ")");

		/// <summary>Saves PlayerPrefs, as the engine does when the program quits.</summary>
		public static void Quit() => PlayerPrefs.Save();
	}

	public static class RenderSettings
	{
		public static Color fogColor;
		public static float fogEndDistance = 300;
	}

	public class Object
	{
		public string name { get; set; }

		/// <summary>A new object in the scene with the original's name and scale.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject(source.name);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.transform.localScale = source.transform.localScale;
			return copy;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();

		/// <summary>A new object goes into the loaded scene.</summary>
		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public Transform transform { get; }
		public bool activeSelf { get; private set; } = true;

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
		public void SetActive(bool value) => activeSelf = value;

		/// <summary>Calls the method of that name, private too, on every behaviour of this object.</summary>
		public void SendMessage(string methodName) => SendMessage(methodName, new object[0]);
		public void SendMessage(string methodName, object value) => SendMessage(methodName, new[] { value });

		void SendMessage(string methodName, object[] args)
		{
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
			{
				Engine.Call(behaviour, methodName, args);
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component
	{
		internal bool started;
	}

	/// <summary>Euler angles read back within 0..360.</summary>
	public class Transform : Component
	{
		Vector3 euler;

		public Transform parent;
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}

		public Vector3 localEulerAngles
		{
			get => euler;
			set => euler = new Vector3(Mathf.Repeat(value.x, 360), Mathf.Repeat(value.y, 360), Mathf.Repeat(value.z, 360));
		}

		public Vector3 eulerAngles { get => localEulerAngles; set => localEulerAngles = value; }
		public Quaternion rotation { get => new Quaternion { eulerAngles = euler }; set => localEulerAngles = value.eulerAngles; }
	}

	/// <summary>The stand-in's physics moves the body by its velocity each frame.</summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
	}

	public class Collision
	{
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Material(string name) { this.name = name; }

		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }

		public Color GetColor(string name) => colors.TryGetValue(name, out Color value) ? value : default;
		public void SetColor(string name, Color value) => colors[name] = value;

		public override string ToString() => name + " " + string.Join(" ", colors.Select(pair => pair.Key + " " + pair.Value));
	}

	public class Sprite : Object
	{
	}

	/// <summary>Remembers the state it was told to play.</summary>
	public class Animator : Component
	{
		public string state { get; private set; }

		public void Play(string stateName) => state = stateName;
	}

	public class AudioSource : Component
	{
		public float volume = 1;
	}

	/// <summary>
	/// The stand-in's frame loop, driven by the start: it loads the scenes by build index and runs
	/// one frame of 0.02 s at a time.
	/// </summary>
	public static class Engine
	{
		public const float Step = 0.02f;
		internal static int frameCount;
		internal static int pending = -1;
		internal static readonly List<(string name, Action build)> scenes = new List<(string name, Action build)>();

		/// <summary>The loaded scene's objects, active or not.</summary>
		public static readonly List<GameObject> objects = new List<GameObject>();

		public static void AddScene(string name, Action build) => scenes.Add((name, build));

		public static void Hold(IEnumerable<KeyCode> keys) => Input.held = new HashSet<KeyCode>(keys);

		/// <summary>The behaviours of the active objects.</summary>
		public static MonoBehaviour[] Behaviours() => objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();

		/// <summary>Runs one frame; true when a scene was loaded at its end.</summary>
		public static bool Frame()
		{
			frameCount++;
			foreach (GameObject o in objects.ToArray())
			{
				Rigidbody body = o.GetComponent<Rigidbody>();
				if (body != null && o.activeSelf)
				{
					o.transform.position += body.velocity * Step;
				}
			}
			foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started))
			{
				behaviour.started = true;
				Call(behaviour, "Start", new object[0]);
			}
			foreach (MonoBehaviour behaviour in Behaviours())
			{
				Call(behaviour, "Update", new object[0]);
			}
			Input.heldBefore = new HashSet<KeyCode>(Input.held);
			if (pending < 0)
			{
				return false;
			}
			objects.Clear();
			Application.loadedLevel = pending;
			pending = -1;
			scenes[Application.loadedLevel].build();
			foreach (MonoBehaviour behaviour in Behaviours())
			{
				Call(behaviour, "Awake", new object[0]);
			}
			return true;
		}

		internal static void Call(MonoBehaviour behaviour, string methodName, object[] args)
		{
			BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			MethodInfo method = behaviour.GetType().GetMethod(methodName, flags, null, args.Select(a => a.GetType()).ToArray(), null);
			method?.Invoke(behaviour, flags | BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}

	public class Slider : Component
	{
		float current;

		public float maxValue = 1;

		/// <summary>Held within 0..maxValue.</summary>
		public float value { get => current; set => current = Math.Clamp(value, 0, maxValue); }
	}

	public class Image : Component
	{
		public Sprite sprite;
	}
}
