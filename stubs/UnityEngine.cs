// Stand-in for the Unity engine (UnityEngine and UnityEngine.UI), in the Unity 4 form the scripts
// use. It is not the engine: a plain scene of GameObjects, a frame step, box physics in 2D and the
// value types, with only the members that the scripts and the host call. Engine is no Unity class:
// it is the host's handle on the scenes and the frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static List<GameObject> objects = new List<GameObject>();
		internal static string levelToLoad;

		public static void LoadLevel(string name)
		{
			objects.Clear();
			scenes[name]();
			Application.loadedLevelName = name;
			Awake();
		}

		internal static void Awake()
		{
			foreach (MonoBehaviour b in Behaviours())
				if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
		}

		public static void Frame()
		{
			Input.NextFrame();
			foreach (MonoBehaviour b in Behaviours())
				if (!b.started) { b.started = true; Send(b, "Start"); }
			Physics();
			foreach (MonoBehaviour b in Behaviours()) Send(b, "Update");
			foreach (MonoBehaviour b in Behaviours()) Send(b, "OnGUI");
			if (levelToLoad == null) return;
			string name = levelToLoad;
			levelToLoad = null;
			if (scenes.ContainsKey(name)) LoadLevel(name);
			else Debug.LogError("Level '" + name + "' couldn't be loaded: it is not in the build");
		}

		public static void Quit() { foreach (MonoBehaviour b in Behaviours()) Send(b, "OnApplicationQuit"); }

		public static void Pause() { foreach (MonoBehaviour b in Behaviours()) Send(b, "OnApplicationPause"); }

		internal static IEnumerable<T> Active<T>() => objects.ToArray().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>().ToArray());

		static IEnumerable<MonoBehaviour> Behaviours() => Active<MonoBehaviour>();

		static void Send(MonoBehaviour b, string message, params object[] args)
		{
			MethodInfo method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null) method.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		static void Physics()
		{
			BoxCollider2D[] colliders = Active<BoxCollider2D>().ToArray();
			foreach (Rigidbody2D body in Active<Rigidbody2D>().ToArray())
			{
				body.velocity.y -= 9.81f * body.gravityScale * Time.deltaTime;
				if (!Moved(body, colliders, new Vector3(body.velocity.x * Time.deltaTime, 0, 0))) body.velocity.x = 0;
				if (!Moved(body, colliders, new Vector3(0, body.velocity.y * Time.deltaTime, 0))) body.velocity.y = 0;
			}
			foreach (BoxCollider2D trigger in colliders.Where(c => c.isTrigger))
				foreach (BoxCollider2D other in colliders)
					if (other.gameObject != trigger.gameObject && trigger.Overlaps(other))
						foreach (MonoBehaviour b in trigger.gameObject.components.OfType<MonoBehaviour>().ToArray())
							Send(b, "OnTriggerStay2D", other);
		}

		static bool Moved(Rigidbody2D body, BoxCollider2D[] colliders, Vector3 step)
		{
			body.transform.position += step;
			bool blocked = body.gameObject.GetComponents<BoxCollider2D>().Any(c => !c.isTrigger
				&& colliders.Any(o => o.gameObject != body.gameObject && !o.isTrigger && c.Overlaps(o)));
			if (blocked) body.transform.position -= step;
			return !blocked;
		}
	}

	public class Object
	{
		public string name;

		/// <summary>
		/// Destroy acts at once, removing the object and its children from the scene, while Unity
		/// waits until the end of the frame. It also casts to GameObject, so a component passed
		/// here throws, while Unity would remove only that component.
		/// </summary>
		public static void Destroy(Object obj)
		{
			GameObject go = (GameObject) obj;
			go.transform.parent = null;
			foreach (Transform child in go.transform.children.ToArray()) Destroy(child.gameObject);
			Engine.objects.Remove(go);
		}

		public static Object FindObjectOfType(Type type) => Engine.Active<Component>().FirstOrDefault(type.IsInstanceOfType);
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public bool activeSelf = true;
		public Transform transform;
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public Camera camera => GetComponent<Camera>();

		/// <summary>As in Unity, a component on an object that turns active gets its Awake now.</summary>
		public void SetActive(bool value)
		{
			activeSelf = value;
			if (value) Engine.Awake();
		}

		/// <summary>
		/// No Awake runs here: it waits for Engine.Awake on a level load or SetActive(true). Unity
		/// wakes a component added to an active object right away.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();

		/// <summary>
		/// Find searches inactive objects too, and a single name matches only roots. Unity finds
		/// only active objects, but at any depth.
		/// </summary>
		public static GameObject Find(string path)
		{
			string[] names = path.Split(new[] { '/' }, 2);
			GameObject root = Engine.objects.FirstOrDefault(o => o.transform.parent == null && o.name == names[0]);
			if (root == null || names.Length == 1) return root;
			Transform child = root.transform.FindChild(names[1]);
			return child == null ? null : child.gameObject;
		}

		public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag);
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public Rigidbody2D rigidbody2D => gameObject.GetComponent<Rigidbody2D>();
		public Component GetComponent(string type) => gameObject.GetComponent(type);
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started;
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 eulerAngles;
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
			}
		}

		public Transform FindChild(string path)
		{
			Transform found = this;
			foreach (string name in path.Split('/'))
				found = found?.children.FirstOrDefault(c => c.gameObject.name == name);
			return found;
		}
	}

	/// <summary>Orthographic; a screen point in pixels (origin bottom-left) maps onto the view around the camera.</summary>
	public class Camera : Component
	{
		public float orthographicSize = 5;

		/// <summary>
		/// This throws when no object has the tag, while Unity's Camera.main gives null.
		/// </summary>
		public static Camera main => GameObject.FindGameObjectWithTag("MainCamera").camera;

		public Vector3 ScreenToWorldPoint(Vector3 point)
		{
			float height = orthographicSize * 2, width = height * Screen.width / Screen.height;
			return transform.position + new Vector3((point.x / Screen.width - 0.5f) * width, (point.y / Screen.height - 0.5f) * height, point.z);
		}
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1;
	}

	public class Collider2D : Component
	{
		public bool isTrigger;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		public Vector2 center;

		internal bool Overlaps(BoxCollider2D other)
		{
			float dx = transform.position.x + center.x - other.transform.position.x - other.center.x;
			float dy = transform.position.y + center.y - other.transform.position.y - other.center.y;
			return Mathf.Abs(dx) < (size.x + other.size.x) / 2 - 0.001f && Mathf.Abs(dy) < (size.y + other.size.y) / 2 - 0.001f;
		}
	}

	public class Sprite : Object { }

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
	}

	public class Animator : Component
	{
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) => bools[name] = value;
		public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
	}

	public class ParticleSystem : Component
	{
		public Color startColor;
		public int emitted;
		public void Emit(int count) => emitted += count;
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color black => new Color(0, 0, 0);
		public static Color clear => new Color(0, 0, 0, 0);

		public static Color Lerp(Color from, Color to, float t)
		{
			t = Math.Clamp(t, 0, 1);
			return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
		}
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(Vector2 p) => p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
	}

	public static class Mathf
	{
		public static float Abs(float f) => Math.Abs(f);
		public static float Max(float a, float b) => Math.Max(a, b);
		public static float Min(float a, float b) => Math.Min(a, b);
		public static float Ceil(float f) => (float) Math.Ceiling(f);
		public static int RoundToInt(float f) => (int) Math.Round(f);
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		/// <summary>The maximum is excluded.</summary>
		public static int Range(int min, int max) => random.Next(min, max);
		/// <summary>The maximum is included.</summary>
		public static float Range(float min, float max) => min + (float) random.NextDouble() * (max - min);
	}

	public static class Time
	{
		/// <summary>
		/// Every frame lasts a fixed 1/60 s, unlike Unity, where each frame's length varies; 60
		/// frames make one second here.
		/// </summary>
		public static float deltaTime => 1f / 60;
	}

	public static class Screen
	{
		/// <summary>
		/// These sizes are fixed, unlike Unity, which reports the real screen.
		/// </summary>
		public static int width => 800;
		public static int height => 480;
	}

	/// <summary>The host sets the pointer and the left button; a press and a release show for one frame.</summary>
	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool mouseHeld;
		static bool held, down, up;

		internal static void NextFrame()
		{
			down = mouseHeld && !held;
			up = !mouseHeld && held;
			held = mouseHeld;
		}

		/// <summary>
		/// The button number is ignored, so every button reads as the left one; Unity tells the
		/// buttons apart.
		/// </summary>
		public static bool GetMouseButton(int button) => held;
		public static bool GetMouseButtonDown(int button) => down;
		public static bool GetMouseButtonUp(int button) => up;
	}

	public static class GUI
	{
		/// <summary>GUI coordinates start at the top left of the screen.</summary>
		public static bool Button(Rect rect, string text) =>
			Input.GetMouseButtonDown(0) && rect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
	}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		/// <summary>
		/// Nothing is written to disk, unlike Unity's PlayerPrefs.
		/// </summary>
		static Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt(string key) => ints.TryGetValue(key, out int value) ? value : 0;
		public static void SetInt(string key, int value) => ints[key] = value;
		public static bool HasKey(string key) => ints.ContainsKey(key);
	}

	public static class Application
	{
		public static string persistentDataPath = Directory.GetCurrentDirectory();
		public static string loadedLevelName;

		/// <summary>The level loads at the end of the frame.</summary>
		public static void LoadLevel(string name) => Engine.levelToLoad = name;
	}

	/// <summary>Sprites only: Resources/path.png beside the program, named by its path.</summary>
	public static class Resources
	{
		/// <summary>
		/// The type argument is ignored and a Sprite comes back for any existing png, while Unity
		/// loads an asset of the type asked for.
		/// </summary>
		public static Object Load(string path, Type type) =>
			File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png")) ? new Sprite { name = path } : null;
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
		public Color color;
	}

	public class Image : Component
	{
		public Sprite sprite;
	}
}
