// A plain stand-in for the Unity 4.x engine, not the engine: only what the game's scripts call, enough to run them
// frame by frame from a host (example/). Nothing is drawn or heard; physics is boxes moved by their velocity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	// The host's side: it registers the levels and runs the frames.
	public static class Engine {
		internal static List<GameObject> objects = new List<GameObject>();
		internal static HashSet<GameObject> doomed = new HashSet<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>(), ignored = new HashSet<(Collider, Collider)>();
		internal static HashSet<string> shown = new HashSet<string>();
		internal static List<(string name, Action build)> levels = new List<(string, Action)>();
		internal static int frame;
		internal static int? pending;

		public static void AddLevel(string name, Action build) { levels.Add((name, build)); }

		public static void Reset() {
			objects.Clear(); doomed.Clear(); coroutines.Clear(); touching.Clear(); ignored.Clear(); levels.Clear();
			frame = 0; pending = null;
			Input.buttons.Clear(); Input.axes.Clear(); Input.previous.Clear(); Input.click = null;
		}

		internal static List<T> All<T>() => objects.Where(o => o.activeSelf && !o.destroyed).SelectMany(o => o.components.OfType<T>()).ToList();

		public static void Frame() {
			foreach (var body in All<Rigidbody>()) {
				if (body.useGravity) body.velocity += new Vector3(0, -9.81f, 0) * Time.deltaTime;
				body.transform.position += body.velocity * Time.deltaTime;
			}
			var colliders = All<Collider>();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
					if (colliders[i].Overlaps(colliders[j]) && !ignored.Contains((colliders[i], colliders[j]))) now.Add((colliders[i], colliders[j]));
			// Every overlapping pair gets OnTriggerEnter here, with or without a Rigidbody or
			// trigger flag; Unity sends trigger messages only when one of the colliders is a
			// trigger and one side has a Rigidbody.
			foreach (var pair in now.Where(p => !touching.Contains(p)).ToList()) Trigger("OnTriggerEnter", pair);
			foreach (var pair in touching.Where(p => !now.Contains(p) && !p.Item1.destroyed && !p.Item2.destroyed).ToList()) Trigger("OnTriggerExit", pair);
			touching = now;

			var behaviours = All<MonoBehaviour>();
			// Awake waits for the next frame here; Unity calls it as soon as an active object gets
			// the component.
			foreach (var b in behaviours.Where(b => !b.awake)) { b.awake = true; b.Send("Awake"); }
			foreach (var b in behaviours.Where(b => !b.started)) { b.started = true; b.Send("Start"); }
			foreach (var b in behaviours) b.Send("Update");
			foreach (var c in coroutines.ToList())
				if (c.resume <= frame && coroutines.Contains(c) && !c.owner.destroyed) c.Step();
			foreach (var b in behaviours) b.Send("OnGUI");

			foreach (var o in doomed) { o.Gone(); objects.Remove(o); }
			doomed.Clear();
			coroutines.RemoveAll(c => c.owner.destroyed);
			if (pending is int index) {
				foreach (var o in objects) o.Gone();
				objects.Clear(); coroutines.Clear(); touching.Clear(); ignored.Clear(); shown.Clear();
				pending = null;
				Console.WriteLine("Level " + levels[index].name);
				levels[index].build();
			}
			Input.previous = new HashSet<string>(Input.buttons);
			Input.click = null;
			frame++;
		}

		static void Trigger(string message, (Collider a, Collider b) pair) {
			foreach (var m in pair.a.gameObject.components.OfType<MonoBehaviour>().ToList()) m.Send(message, pair.b);
			foreach (var m in pair.b.gameObject.components.OfType<MonoBehaviour>().ToList()) m.Send(message, pair.a);
		}
	}

	public class Object {
		internal bool destroyed;
		public string name { get; set; }

		public static implicit operator bool(Object o) => o != null && !o.destroyed;

		public static void Destroy(Object target) {
			if (target is Component c) {
				// A component is removed at once here; Unity removes it at the end of the frame,
				// as this stub does for whole objects.
				c.gameObject.components.Remove(c);
				c.destroyed = true;
			} else {
				Engine.doomed.Add((GameObject)target);
			}
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			var source = (GameObject)original;
			// The clone here is always active and gets a shallow copy of every field, private ones
			// included; Unity keeps the original's active state and copies serialized fields.
			var copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
			copy.components = source.components.Select(c => c.CopyTo(copy)).ToList();
			// A field that points at one of the original's components points at the copy's.
			foreach (var c in copy.components)
				for (var type = c.GetType(); type != null; type = type.BaseType)
					foreach (var field in type.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
						if (field.GetValue(c) is Component r && r.gameObject == source) field.SetValue(c, copy.components[source.components.IndexOf(r)]);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Console.WriteLine("Instantiate " + copy.name + " " + position);
			return copy;
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		public string tag { get; set; }
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name) {
			this.name = name;
			AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public Transform transform => GetComponent<Transform>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Collider collider => GetComponent<Collider>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Renderer renderer => GetComponent<Renderer>();

		public void SetActive(bool value) { activeSelf = value; }
		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type) {
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.activeSelf && o.name == name);
		public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.activeSelf && o.tag == tag);

		internal void Gone() {
			destroyed = true;
			foreach (var c in components) c.destroyed = true;
		}
	}

	public class Component : Object {
		internal bool awake, started;
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public Collider collider => gameObject.collider;
		public AudioSource audio => gameObject.audio;
		public Renderer renderer => gameObject.renderer;
		public string tag => gameObject.tag;
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

		internal Component CopyTo(GameObject target) {
			var c = (Component)MemberwiseClone();
			c.gameObject = target;
			c.awake = c.started = false;
			return c;
		}
	}

	public class MonoBehaviour : Component {
		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) => Run(routine, null);

		// The method of that name with no parameters.
		public Coroutine StartCoroutine(string methodName) {
			// A missing method leaves method null and Invoke throws here; Unity only logs an
			// error.
			var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			return Run((IEnumerator)method.Invoke(this, null), methodName);
		}

		public void StopCoroutine(string methodName) { Engine.coroutines.RemoveAll(c => c.owner == this && c.name == methodName); }

		Coroutine Run(IEnumerator routine, string name) {
			var c = new Coroutine { owner = this, name = name, routine = routine };
			Engine.coroutines.Add(c);
			c.Step();
			return c;
		}

		// Messages are found by name on the class or a base class, private ones too.
		internal void Send(string message, params object[] args) {
			if (destroyed || !gameObject.activeSelf) return;
			for (var type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType) {
				var method = type.GetMethod(message, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (method != null) {
					method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : args, null);
					return;
				}
			}
		}
	}

	public class Coroutine {
		internal MonoBehaviour owner;
		internal string name;
		internal IEnumerator routine;
		internal int resume;

		// Runs up to the next yield; null waits for the next frame, WaitForSeconds for that much game time.
		internal void Step() {
			if (!routine.MoveNext()) {
				Engine.coroutines.Remove(this);
				return;
			}
			var wait = routine.Current as WaitForSeconds;
			// Waits are whole frames: 1 s is 50 frames, and anything under 0.03 s rounds to one;
			// Unity resumes on the first frame after the time has passed.
			resume = Engine.frame + Math.Max(1, (int)Math.Round((wait == null ? 0 : wait.seconds) / Time.deltaTime));
		}
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component {
		public Vector3 position { get; set; }
		public Quaternion rotation { get; set; }
		public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
		public Transform parent { get; set; }
	}

	public enum ForceMode { Force, Acceleration }

	public class Rigidbody : Component {
		public Vector3 velocity { get; set; }
		public bool useGravity { get; set; } = true;
		public float mass { get; set; } = 1;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) {
			velocity += (mode == ForceMode.Acceleration ? force : force / mass) * Time.deltaTime;
		}

		/// <summary>
		/// The position is ignored here, so no spin results, unlike Unity, which also adds torque.
		/// </summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForce(force); }
	}

	// A box around its object's position.
	public class Collider : Component {
		public Vector3 size { get; set; } = new Vector3(1, 1, 1);
		public Bounds bounds => new Bounds { size = size };

		internal bool Overlaps(Collider other) {
			var d = transform.position - other.transform.position;
			var s = (size + other.size) / 2;
			// Sizes here ignore the transform's scale and rotation, unlike Unity colliders; boxes
			// whose faces only touch do not overlap.
			return Math.Abs(d.x) < s.x && Math.Abs(d.y) < s.y && Math.Abs(d.z) < s.z;
		}
	}

	public struct Bounds {
		public Vector3 size;
	}

	public struct RaycastHit {
		public Vector3 point;
		public Collider collider;
		public Rigidbody rigidbody;
	}

	public static class Physics {
		public static void IgnoreCollision(Collider a, Collider b) {
			Engine.ignored.Add((a, b));
			Engine.ignored.Add((b, a));
		}

		// The nearest box that the ray enters within distance; a box that holds the ray's start is passed over.
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) {
			Collider found = null;
			foreach (var c in Engine.All<Collider>()) {
				float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
				for (int i = 0; i < 3; i++) {
					float from = ray.origin[i] - c.transform.position[i], half = c.size[i] / 2;
					float t1 = (-half - from) / ray.direction[i], t2 = (half - from) / ray.direction[i];
					enter = Math.Max(enter, Math.Min(t1, t2));
					exit = Math.Min(exit, Math.Max(t1, t2));
				}
				if (enter > 0 && enter <= exit && enter <= distance) {
					distance = enter;
					found = c;
				}
			}
			hit = new RaycastHit { point = ray.GetPoint(distance), collider = found, rigidbody = found?.rigidbody };
			return found;
		}
	}

	public class AudioSource : Component {
		public float time { get; set; }
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class ParticleSystem : Component {
		public bool enableEmission { get; set; }
	}

	public class Material {
		public Vector2 mainTextureOffset { get; set; }
	}

	public class Renderer : Component {
		public bool enabled { get; set; } = true;
		public Material material { get; } = new Material();
	}

	// Nothing is drawn.
	public class LineRenderer : Renderer {
		public void SetPosition(int index, Vector3 position) { }
	}

	public static class Input {
		// Set by the host for each frame.
		public static HashSet<string> buttons = new HashSet<string>();
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector2? click;
		internal static HashSet<string> previous = new HashSet<string>();

		public static bool GetButton(string buttonName) => buttons.Contains(buttonName);
		public static bool GetButtonDown(string buttonName) => buttons.Contains(buttonName) && !previous.Contains(buttonName);
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var value) ? value : 0;
	}

	public static class GUI {
		public static void Label(Rect position, string text) { Show("Label", position, text); }

		public static bool Button(Rect position, string text) {
			Show("Button", position, text);
			return Input.click is Vector2 p && p.x >= position.x && p.x < position.x + position.width && p.y >= position.y && p.y < position.y + position.height;
		}

		static void Show(string kind, Rect position, string text) {
			if (Engine.shown.Add(kind + text + position)) Console.WriteLine(kind + " \"" + text + "\" " + position);
		}
	}

	public static class Screen {
		/// <summary>
		/// Fixed here; Unity reports the actual screen or window size.
		/// </summary>
		public static int width => 800;
		public static int height => 600;
	}

	public static class Application {
		public static void LoadLevel(int index) { Engine.pending = index; }
		public static void LoadLevel(string name) { Engine.pending = Engine.levels.FindIndex(l => l.name == name); }
	}

	public static class Time {
		/// <summary>
		/// Fixed here, so Time.time is frame / 50; in Unity both follow real frame timing.
		/// </summary>
		public static float deltaTime => 0.02f;
		public static float time => Engine.frame / 50f;
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Random {
		static System.Random random = new System.Random();
		public static int Range(int min, int max) => random.Next(min, max);
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3();
		public float this[int i] => i == 0 ? x : i == 1 ? y : z;
		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		public Vector3 normalized => magnitude > 0 ? this / magnitude : zero;
		public void Normalize() { this = normalized; }
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
		public override string ToString() => string.Format("({0:0.0}, {1:0.0}, {2:0.0})", x, y, z);
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Quaternion {
		public Vector3 eulerAngles;
		public static Quaternion identity => new Quaternion();
		/// <summary>
		/// Only stores the angles; no rotation math is done, unlike Unity.
		/// </summary>
		public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
	}

	public struct Ray {
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 GetPoint(float distance) => origin + direction * distance;
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public override string ToString() => "(" + x + ", " + y + ", " + width + ", " + height + ")";
	}
}
