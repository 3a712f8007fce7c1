// Stand-in for the game engine (UnityEngine): a plain level of objects and components, run one
// frame at a time by Engine.Frame, with only the members that the scripts and the example call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	/// <summary>
	/// The level and its clock: not an engine member, the host's part that the example drives.
	/// </summary>
	public static class Engine {
		public static List<GameObject> objects = new List<GameObject>();
		internal static List<(MonoBehaviour behaviour, string method, double due, float repeat)> invokes = new();
		internal static List<Object> destroys = new List<Object>();
		internal static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
		internal static double time;

		public static void LoadEmptyLevel() {
			objects.Clear();
			invokes.Clear();
			destroys.Clear();
			started.Clear();
			GUI.boxes.Clear();
			time = 0;
		}

		public static void Frame(float deltaTime, bool leftButton = false) {
			Time.deltaTime = deltaTime;
			time += deltaTime;
			Input.leftButton = leftButton;
			var running = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
			foreach (var b in running.Where(b => started.Add(b))) {
				Call(b, "Start");
			}
			foreach (var i in invokes.Where(i => i.due <= time).OrderBy(i => i.due).ToList()) {
				if (invokes.Remove(i) && i.repeat > 0) {
					invokes.Add((i.behaviour, i.method, i.due + i.repeat, i.repeat));
				}
				Call(i.behaviour, i.method);
			}
			running.ForEach(b => Call(b, "Update"));
			GUI.boxes.Clear();
			running.ForEach(b => Call(b, "OnGUI"));
			foreach (var o in destroys.ToList()) {
				o.Remove();
			}
			destroys.Clear();
			Input.leftButton = false;
		}

		internal static void Call(MonoBehaviour b, string method, params object[] args) {
			// Finds only public methods by name and skips a missing one, while Unity also calls
			// private Start, Update and message methods.
			b.GetType().GetMethod(method)?.Invoke(b, args);
		}
	}

	public class Object {
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object o) {
			return o != null && !o.destroyed;
		}

		public static void Destroy(Object o) {
			Engine.destroys.Add(o);
		}

		public static void DestroyObject(Object o) {
			Object.Destroy(o);
		}

		internal virtual void Remove() {
			this.destroyed = true;
		}

		public override string ToString() {
			return this.name;
		}
	}

	public sealed class GameObject : Object {
		public string tag = "Untagged";
		public bool activeSelf = true;
		internal List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			Engine.objects.Add(this);
			this.AddComponent<Transform>();
		}

		public Transform transform => this.GetComponent<Transform>();
		public bool activeInHierarchy => this.activeSelf && (this.transform.parent == null || this.transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value) {
			this.activeSelf = value;
		}

		public T GetComponent<T>() where T : Component {
			return this.components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>() where T : Component {
			return this.components.OfType<T>().ToArray();
		}

		public T AddComponent<T>() where T : Component, new() {
			var c = new T { name = this.name, gameObject = this };
			this.components.Add(c);
			return c;
		}

		public void SendMessage(string methodName, object value) {
			// A message that no behaviour receives passes silently here, while Unity's SendMessage
			// logs an error by default.
			foreach (var b in this.components.OfType<MonoBehaviour>().ToList()) {
				Engine.Call(b, methodName, value);
			}
		}

		public static GameObject FindWithTag(string tag) {
			return Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
		}

		internal override void Remove() {
			base.Remove();
			Engine.objects.Remove(this);
			this.components.ForEach(c => c.destroyed = true);
			this.transform.SetParent(null);
			this.transform.children.ToList().ForEach(c => c.gameObject.Remove());
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => this.gameObject.transform;

		public string tag {
			get { return this.gameObject.tag; }
			set { this.gameObject.tag = value; }
		}

		public T GetComponent<T>() where T : Component {
			return this.gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		public void Invoke(string methodName, float time) {
			this.InvokeRepeating(methodName, time, 0);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate) {
			Engine.invokes.Add((this, methodName, Engine.time + time, repeatRate));
		}

		public void CancelInvoke(string methodName) {
			Engine.invokes.RemoveAll(i => i.behaviour == this && i.method == methodName);
		}
	}

	public class Transform : Component, IEnumerable {
		internal List<Transform> children = new List<Transform>();
		public Transform parent { get; private set; }
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		private Vector3 angles;

		public Vector3 position {
			// Adds positions only, ignoring the parents' rotation and scale, which Unity's
			// position takes into account.
			get { return this.parent ? this.parent.position + this.localPosition : this.localPosition; }
			set { this.localPosition = this.parent ? value - this.parent.position : value; }
		}

		public Vector3 localEulerAngles {
			get { return this.angles; }
			set { this.angles = new Vector3(Transform.Wrap(value.x), Transform.Wrap(value.y), Transform.Wrap(value.z)); }
		}

		/// <summary>
		/// v turned by the transform's angles: Z, then X, then Y.
		/// </summary>
		public Vector3 TransformDirection(Vector3 v) {
			// Only this transform's own angles turn v here, while Unity uses the world rotation,
			// parents included.
			double x = this.angles.x * Math.PI / 180, y = this.angles.y * Math.PI / 180, z = this.angles.z * Math.PI / 180;
			double ax = v.x * Math.Cos(z) - v.y * Math.Sin(z), ay = v.x * Math.Sin(z) + v.y * Math.Cos(z);
			double by = ay * Math.Cos(x) - v.z * Math.Sin(x), bz = ay * Math.Sin(x) + v.z * Math.Cos(x);
			return new Vector3((float)(ax * Math.Cos(y) + bz * Math.Sin(y)), (float)by, (float)(bz * Math.Cos(y) - ax * Math.Sin(y)));
		}

		public IEnumerator GetEnumerator() {
			return this.children.GetEnumerator();
		}

		public void SetParent(Transform p) {
			this.parent?.children.Remove(this);
			this.parent = p;
			p?.children.Add(this);
		}

		public void DetachChildren() {
			this.children.ToList().ForEach(c => c.SetParent(null));
		}

		public void Rotate(Vector3 eulers) {
			this.localEulerAngles = this.angles + eulers;
		}

		public void Translate(Vector3 translation) {
			this.localPosition = this.localPosition + this.TransformDirection(translation);
		}

		static float Wrap(float a) {
			a %= 360;
			return a < 0 ? a + 360 : a;
		}
	}

	public class Camera : Behaviour {
		public static Camera main => Engine.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);

		public Ray ScreenPointToRay(Vector3 pos) {
			// pos is ignored and the ray always runs straight ahead from the camera, while Unity
			// aims it through that screen point.
			return new Ray(this.transform.position, this.transform.TransformDirection(Vector3.forward));
		}
	}

	public struct Ray {
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) {
			this.origin = origin;
			this.direction = direction;
		}
	}

	public struct RaycastHit {
		public Collider collider;
	}

	public static class Physics {
		/// <summary>
		/// A collider is a ball of radius 0.25 at its object's position; the nearest one whose
		/// centre lies within maxDistance along the ray is hit.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) {
			hit = new RaycastHit();
			float nearest = maxDistance;
			foreach (var c in Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>())) {
				var d = c.transform.position - ray.origin;
				float along = Vector3.Dot(d, ray.direction);
				var across = d - ray.direction * along;
				if (Vector3.Dot(d, d) > 0.0625f && along >= 0 && along <= nearest && Vector3.Dot(across, across) <= 0.0625f) {
					nearest = along;
					hit.collider = c;
				}
			}
			return hit.collider != null;
		}
	}

	public class Collider : Component {
	}

	public class Collision {
		public GameObject gameObject;
	}

	public class Renderer : Component {
		public bool enabled = true;
	}

	public class Light : Behaviour {
		public float intensity = 1;
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		public bool isPlaying;

		public void Play() {
			this.isPlaying = true;
			Console.WriteLine("sound: " + this.name);
		}

		public void Stop() {
			this.isPlaying = false;
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) {
			Console.WriteLine("sound: " + clip.name);
		}
	}

	public class Animation : Behaviour {
		public string played;

		public void Play(string animation) {
			this.played = animation;
			Console.WriteLine("animation: " + this.name + " " + animation);
		}
	}

	public static class Input {
		internal static bool leftButton;
		/// <summary>
		/// This is always the screen centre here, while Unity reports where the mouse is.
		/// </summary>
		public static Vector3 mousePosition => new Vector3(Screen.width / 2, Screen.height / 2, 0);

		public static bool GetMouseButtonDown(int button) {
			return button == 0 && Input.leftButton;
		}
	}

	public static class Time {
		public static float deltaTime;
	}

	public static class Random {
		static System.Random random = new System.Random();

		public static int Range(int min, int max) {
			return Random.random.Next(min, max);
		}
	}

	public static class Screen {
		/// <summary>
		/// The size is fixed at 800 × 600 here, while Unity reports the real window size.
		/// </summary>
		public static int width = 800, height = 600;
	}

	public static class GUI {
		public static List<string> boxes = new List<string>();

		public static void Box(Rect position, string text) {
			// Keeps only the text, and Engine.Frame clears the list before each OnGUI pass, while
			// Unity draws the box at position.
			GUI.boxes.Add(text);
		}
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public struct Vector2 {
		public float x, y;
		public static Vector2 zero => new Vector2();

		public static implicit operator Vector3(Vector2 v) {
			return new Vector3(v.x, v.y, 0);
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 down => new Vector3(0, -1, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

		public static float Dot(Vector3 a, Vector3 b) {
			return a.x * b.x + a.y * b.y + a.z * b.z;
		}

		public override string ToString() {
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", this.x, this.y, this.z);
		}
	}

	public static class Debug {
		public static void LogError(object message) {
			Console.WriteLine("error: " + message);
		}
	}
}
