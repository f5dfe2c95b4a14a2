// Stand-in for the Unity engine, which can't run here: only the members the scripts and the
// example call, doing the real work (object tree, frame loop, maths, preferences, touches).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		/// <summary>
		/// Only a null reference counts as false here. Unity also treats a destroyed object as
		/// false.
		/// </summary>
		public static implicit operator bool(Object o) => (object)o != null;
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class GameObject : Object {
		readonly List<Component> components = new();
		public Transform transform { get; }
		public bool activeSelf { get; private set; } = true;
		internal bool activeInHierarchy => activeSelf && (!transform.parent || transform.parent.gameObject.activeInHierarchy);

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
		}
		public void SetActive(bool value) => activeSelf = value;
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		/// <summary>
		/// Awake is deferred to the next Engine.Frame here. Unity runs Awake at once when the
		/// component is added to an active object.
		/// </summary>
		public T AddComponent<T>() where T : Component, new() {
			var c = new T { gameObject = this };
			components.Add(c);
			if (c is MonoBehaviour b) Engine.behaviours.Add(b);
			return c;
		}
		/// <summary>
		/// A method that no behaviour has is skipped silently here. Unity's default logs an error
		/// for a message with no receiver.
		/// </summary>
		public void SendMessage(string methodName) {
			foreach (var b in components.OfType<MonoBehaviour>()) b.Call(methodName);
		}
	}

	public class MonoBehaviour : Component {
		internal bool awoken, started;
		public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.now + time));
		internal void Call(string method) => GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
			?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
	}

	/// <summary>The player loop of the loaded scene: Awake, Start, Update, due Invokes, LateUpdate.</summary>
	public static class Engine {
		internal static readonly List<MonoBehaviour> behaviours = new();
		internal static readonly List<(MonoBehaviour b, string method, float due)> invokes = new();
		internal static float now;

		/// <summary>Ends the running scene and its pending Invokes.</summary>
		public static void Unload() {
			behaviours.Clear();
			invokes.Clear();
		}

		public static void Frame(float deltaTime) {
			Time.deltaTime = deltaTime;
			now += deltaTime;
			var all = behaviours.Where(b => b.gameObject.activeInHierarchy).ToArray();
			foreach (var b in all.Where(b => !b.awoken)) { b.awoken = true; b.Call("Awake"); }
			foreach (var b in all.Where(b => !b.started)) { b.started = true; b.Call("Start"); }
			foreach (var b in all) b.Call("Update");
			foreach (var i in invokes.Where(i => i.due <= now).ToArray()) { invokes.Remove(i); i.b.Call(i.method); }
			foreach (var b in all) b.Call("LateUpdate");
		}
	}

	public class Transform : Component {
		readonly List<Transform> children = new();
		public Transform parent { get; private set; }
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		/// <summary>Keeps the local pose: the example passes false.</summary>
		public void SetParent(Transform parent, bool worldPositionStays) => (this.parent = parent).children.Add(this);
		public Vector3 position {
			get => parent ? parent.position + parent.rotation * localPosition : localPosition;
			set => localPosition = parent ? Quaternion.Inverse(parent.rotation) * (value - parent.position) : value;
		}
		public Quaternion rotation {
			get => parent ? parent.rotation * localRotation : localRotation;
			set => localRotation = parent ? Quaternion.Inverse(parent.rotation) * value : value;
		}
		public Vector3 localEulerAngles => localRotation.eulerAngles;
		public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero => default;
		public float magnitude => MathF.Sqrt(x * x + y * y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public static Vector2 Lerp(Vector2 a, Vector2 b, float t) {
			t = Mathf.Clamp(t, 0, 1);
			return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
		}
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		/// <summary>Equal within 1e-5, as the engine compares.</summary>
		public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
		public override bool Equals(object o) => o is Vector3 v && this == v;
		/// <summary>
		/// Every vector hashes to 0 here. Unity hashes the components.
		/// </summary>
		public override int GetHashCode() => 0;
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
			var d = target - current;
			float m = d.magnitude;
			return m <= maxDistanceDelta ? target : current + d * (maxDistanceDelta / m);
		}
		public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new Quaternion(0, 0, 0, 1);
		static Quaternion Axis(float ax, float ay, float az, float degrees) {
			float h = degrees * Mathf.Deg2Rad / 2, s = MathF.Sin(h);
			return new Quaternion(ax * s, ay * s, az * s, MathF.Cos(h));
		}
		/// <summary>Rotates about z, then x, then y, in degrees.</summary>
		public static Quaternion Euler(float x, float y, float z) => Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z);
		public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);
		/// <summary>Faces along forward with the world's up; a zero forward gives identity.</summary>
		public static Quaternion LookRotation(Vector3 forward) {
			float m = forward.magnitude;
			return m == 0 ? identity : Euler(-MathF.Asin(forward.y / m) * Mathf.Rad2Deg, MathF.Atan2(forward.x, forward.z) * Mathf.Rad2Deg, 0);
		}
		public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);
		public Vector3 eulerAngles => new Vector3(
			Angle(MathF.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1))),
			Angle(MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y))),
			Angle(MathF.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));
		static float Angle(float radians) => (radians * Mathf.Rad2Deg + 360) % 360;
		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		public static Vector3 operator *(Quaternion q, Vector3 v) {
			var r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
			return new Vector3(r.x, r.y, r.z);
		}
	}

	public static class Mathf {
		public const float Deg2Rad = MathF.PI / 180, Rad2Deg = 180 / MathF.PI;
		public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
		public static int Clamp(int value, int min, int max) => Math.Clamp(value, min, max);
	}

	public static class Time { public static float deltaTime { get; internal set; } }
	public struct Touch { public Vector2 position, deltaPosition; }
	/// <summary>
	/// Fixed at 1280 by 720 here. Unity reports the real screen size.
	/// </summary>
	public static class Screen { public static int width = 1280, height = 720; }
	public static class AudioListener { public static float volume = 1; }
	public static class Debug { public static void Log(object message) => Console.WriteLine(message); }

	public static class Input {
		/// <summary>The fingers on the screen this frame, set by the example.</summary>
		public static Touch[] touches = new Touch[0];
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int index) => touches[index];
	}

	public static class Application {
		/// <summary>The level last asked for, or the one the example built.</summary>
		public static string loadedLevelName;
		/// <summary>
		/// No objects are created or destroyed here: it only drops the running behaviours and
		/// changes the name. Unity destroys the current scene's objects and loads the new scene's.
		/// </summary>
		public static void LoadLevel(string name) {
			Engine.Unload();
			loadedLevelName = name;
		}
	}

	/// <summary>Kept in a plain text file, one "key=value" line each, so they survive a restart.</summary>
	public static class PlayerPrefs {
		public static string path = "playerprefs.txt";
		static Dictionary<string, string> prefs;
		static string loaded;
		static Dictionary<string, string> Prefs {
			get {
				if (loaded != path) prefs = File.Exists(loaded = path) ? File.ReadAllLines(path).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
				return prefs;
			}
		}
		/// <summary>
		/// Every set rewrites the whole file at once. Unity writes its preferences on quit or on
		/// PlayerPrefs.Save.
		/// </summary>
		static void Set(string key, IConvertible value) {
			Prefs[key] = value.ToString(CultureInfo.InvariantCulture);
			File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
		}
		public static bool HasKey(string key) => Prefs.ContainsKey(key);
		public static string GetString(string key) => Prefs.TryGetValue(key, out var v) ? v : "";
		public static int GetInt(string key) => int.TryParse(GetString(key), out var v) ? v : 0;
		public static float GetFloat(string key) => float.TryParse(GetString(key), NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : 0;
		public static void SetString(string key, string value) => Set(key, value);
		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetFloat(string key, float value) => Set(key, value);
	}

	public class Sprite : Object { }
	public class Rigidbody : Component { public bool freezeRotation; }

	public class Animator : Component {
		readonly Dictionary<string, int> ints = new();
		public string trigger;
		public void SetInteger(string name, int value) => ints[name] = value;
		public int GetInteger(string name) => ints.TryGetValue(name, out var v) ? v : 0;
		public void SetTrigger(string name) => trigger = name;
	}
}

namespace UnityEngine.UI {
	public class Image : Component { public Sprite sprite; }
	/// <summary>
	/// The value is stored unclamped and raises no event here. Unity's Slider clamps to its minimum
	/// and maximum and fires onValueChanged.
	/// </summary>
	public class Slider : Component { public float value; }
	public class Text : Component { public string text; }
}
