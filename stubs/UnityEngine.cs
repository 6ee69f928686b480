// Stand-in for the Unity 4 engine (UnityEngine): objects, components, the scripts' life cycle,
// a plain player loop and scene loading, as far as the game's scripts and the host call them.
// Unity itself is not rebuilt; Engine is the host's handle on this stand-in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class HideInInspector : Attribute
	{
	}

	public class SerializeField : Attribute
	{
	}

	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		internal virtual bool Gone { get { return destroyed; } }

		// A destroyed object compares equal to null, as in Unity.
		public static implicit operator bool (Object o)
		{
			return (object)o != null && !o.Gone;
		}

		public static bool operator == (Object a, Object b)
		{
			if (!a || !b)
				return !a && !b;
			return (object)a == (object)b;
		}

		public static bool operator != (Object a, Object b)
		{
			return !(a == b);
		}

		public static void Destroy (Object o)
		{
			// The argument is cast to GameObject, so passing a component throws here. Unity
			// removes just that component instead.
			Engine.doomed.Add((GameObject)o);
		}

		public static void DontDestroyOnLoad (Object o)
		{
			((GameObject)o).kept = true;
		}

		public static Object[] FindObjectsOfType (Type t)
		{
			return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.comps).Where(t.IsInstanceOfType).ToArray();
		}

		// Copies the original's GameObject with its children and components into the scene, and
		// returns the copy's counterpart of original.
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			GameObject copy = source.Copy();
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.Refresh(copy);
			int i = source.comps.IndexOf(original as Component);
			return i < 0 ? (Object)copy : copy.comps[i];
		}
	}

	public class GameObject : Object
	{
		internal List<Component> comps = new List<Component>();
		internal bool active = true, kept, prefab;
		public int layer;
		public string tag = "Untagged";
		public Transform transform;

		public GameObject (string name)
		{
			this.name = name;
			transform = Add(new Transform());
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get { return active && !destroyed && (transform.parent == null ? !prefab : transform.parent.gameObject.activeInHierarchy); }
		}

		T Add<T> (T c) where T : Component
		{
			c.gameObject = this;
			comps.Add(c);
			return c;
		}

		public T AddComponent<T> () where T : Component, new()
		{
			T c = Add(new T());
			Engine.Refresh(this);
			return c;
		}

		public T GetComponent<T> () where T : Component
		{
			return comps.OfType<T>().FirstOrDefault();
		}

		public void SetActive (bool value)
		{
			if (active == value)
				return;
			active = value;
			Engine.Refresh(this);
		}

		public static GameObject Find (string name)
		{
			return Engine.objects.Find(g => g.activeInHierarchy && g.name == name);
		}

		public static GameObject FindGameObjectWithTag (string tag)
		{
			return Engine.objects.Find(g => g.activeInHierarchy && g.tag == tag);
		}

		// Calls the method on every script of the object, public or private; inactive objects get
		// no messages.
		public void SendMessage (string method, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!Engine.Send(this, method) && options == SendMessageOptions.RequireReceiver)
				Debug.Log("SendMessage " + method + " has no receiver!");
		}

		internal GameObject Copy ()
		{
			GameObject g = new GameObject(name + "(Clone)");
			g.layer = layer;
			g.tag = tag;
			g.active = active;
			g.transform.localPosition = transform.localPosition;
			g.transform.localRotation = transform.localRotation;
			foreach (Component c in comps.Skip(1))
				g.Add(c.Copy());
			foreach (Transform t in transform.children)
				t.gameObject.Copy().transform.Attach(g.transform);
			return g;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		internal override bool Gone { get { return destroyed || gameObject.destroyed; } }

		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public T GetComponent<T> () where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		public void SendMessage (string method, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			gameObject.SendMessage(method, options);
		}

		internal virtual Component Copy ()
		{
			return (Component)MemberwiseClone();
		}
	}

	public class Behaviour : Component
	{
		bool on = true;
		internal bool awoken, live, started;

		public bool enabled
		{
			get { return on; }
			set { on = value; Sync(); }
		}

		// Brings the script in line with its object: Awake once the object is first active, then
		// OnEnable or OnDisable whenever it starts or stops running.
		internal void Sync ()
		{
			if (Engine.building)
				return;
			bool active = gameObject.activeInHierarchy;
			if (active && !awoken)
			{
				awoken = true;
				Engine.Call(this, "Awake");
			}
			if (live == (active && on))
				return;
			live = !live;
			Engine.Call(this, live ? "OnEnable" : "OnDisable");
		}

		internal override Component Copy ()
		{
			Behaviour b = (Behaviour)base.Copy();
			b.awoken = b.live = b.started = false;
			return b;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print (object message)
		{
			Debug.Log(message);
		}
	}

	public class Transform : Component
	{
		Transform up;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Vector3 position
		{
			get { return up == null ? localPosition : up.position + up.rotation * localPosition; }
			set { localPosition = up == null ? value : Quaternion.Inverse(up.rotation) * (value - up.position); }
		}

		public Quaternion rotation
		{
			get { return up == null ? localRotation : up.rotation * localRotation; }
			set { localRotation = up == null ? value : Quaternion.Inverse(up.rotation) * value; }
		}

		// Setting the parent keeps the world pose.
		public Transform parent
		{
			get { return up; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				Attach(value);
				position = p;
				rotation = r;
			}
		}

		internal void Attach (Transform p)
		{
			if (up != null)
				up.children.Remove(this);
			up = p;
			if (p != null)
				p.children.Add(this);
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild (int i)
		{
			return children[i];
		}

		public Transform Find (string name)
		{
			return children.Find(t => t.name == name);
		}

		public void Rotate (float x, float y, float z)
		{
			localRotation = (localRotation * Quaternion.Euler(x, y, z)).Normalized();
		}

		public void Rotate (Vector3 eulers)
		{
			Rotate(eulers.x, eulers.y, eulers.z);
		}
	}

	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
	}

	public static class Application
	{
		/// <summary>
		/// Nothing here reads this value, whereas Unity caps the frame rate with it.
		/// </summary>
		public static int targetFrameRate;

		// Loads a scene registered in Engine.scenes once Engine.loadTime has passed.
		public static AsyncOperation LoadLevelAsync (int index)
		{
			Engine.loading = new AsyncOperation();
			Engine.loadIndex = index;
			Engine.loadAt = Time.time + Engine.loadTime;
			return Engine.loading;
		}

		public static void LoadLevel (int index)
		{
			Engine.Load(index);
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// This is fixed at 0.02 and cannot be set, unlike Unity, where fixedDeltaTime is settable.
		/// </summary>
		public static float fixedDeltaTime { get { return 0.02f; } }
	}

	public static class Input
	{
		// Held buttons and axes, set by the host as a player would.
		public static HashSet<string> buttons = new HashSet<string>();
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 mousePosition;
		internal static HashSet<string> before = new HashSet<string>();

		public static bool GetButton (string name)
		{
			return buttons.Contains(name);
		}

		public static bool GetButtonDown (string name)
		{
			return buttons.Contains(name) && !before.Contains(name);
		}

		public static float GetAxis (string name)
		{
			// An axis that was never set gives 0 here. Unity throws for an axis that is not set
			// up.
			float v;
			axes.TryGetValue(name, out v);
			return v;
		}
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, int> ints = new Dictionary<string, int>();

		public static int GetInt (string key)
		{
			int v;
			ints.TryGetValue(key, out v);
			return v;
		}

		public static void SetInt (string key, int value)
		{
			// Values live only in memory and are lost when the process ends, unlike Unity, which
			// saves PlayerPrefs to disk.
			ints[key] = value;
		}
	}

	public static class LayerMask
	{
		// Layer names by number, as the host defines them.
		public static List<string> layers = new List<string> { "Default" };

		public static int NameToLayer (string name)
		{
			return layers.IndexOf(name);
		}
	}

	// The host's side of the engine: scenes, prefabs and the player loop.
	public static class Engine
	{
		// Scene builders by index: each creates its objects and sets their fields, as a scene file
		// would, before any of them wakes.
		public static List<Action> scenes = new List<Action>();
		// Seconds that LoadLevelAsync takes, as on a device.
		public static float loadTime = 1f;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<GameObject> doomed = new List<GameObject>();
		internal static bool building;
		internal static AsyncOperation loading;
		internal static int loadIndex;
		internal static float loadAt;
		static double now, fixedNow;
		static List<KeyValuePair<Behaviour, IEnumerator>> routines = new List<KeyValuePair<Behaviour, IEnumerator>>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		// Keeps the object out of the scene: none of its scripts run until Instantiate copies it.
		public static void Prefab (GameObject g)
		{
			g.prefab = true;
		}

		// Runs one frame of dt seconds.
		public static void Frame (float dt)
		{
			foreach (Behaviour b in Live())
			{
				if (!b.live || b.started)
					continue;
				b.started = true;
				IEnumerator routine = Call(b, "Start") as IEnumerator;
				if (routine != null && routine.MoveNext())
					routines.Add(new KeyValuePair<Behaviour, IEnumerator>(b, routine));
			}
			for (now += dt; fixedNow + Time.fixedDeltaTime <= now + 1e-6; )
			{
				fixedNow += Time.fixedDeltaTime;
				Time.time = (float)fixedNow;
				Time.deltaTime = Time.fixedDeltaTime;
				Pass("FixedUpdate");
				Physics.Step();
			}
			Time.time = (float)now;
			Time.deltaTime = dt;
			Pass("Update");
			foreach (var r in routines.ToArray())
			{
				AsyncOperation wait = r.Value.Current as AsyncOperation;
				if (!r.Key || !r.Key.gameObject.activeInHierarchy || (wait == null || wait.isDone) && !r.Value.MoveNext())
					routines.Remove(r);
			}
			Pass("LateUpdate");
			while (doomed.Count > 0)
			{
				GameObject g = doomed[0];
				doomed.RemoveAt(0);
				Kill(g);
			}
			if (loading != null && Time.time >= loadAt)
			{
				Load(loadIndex);
				loading.isDone = true;
				loading = null;
			}
			Input.before = new HashSet<string>(Input.buttons);
		}

		// Replaces the scene's objects, but those kept by DontDestroyOnLoad, with scene index's.
		internal static void Load (int index)
		{
			foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.kept).ToArray())
				Kill(g);
			building = true;
			scenes[index]();
			building = false;
			foreach (GameObject g in objects.Where(g => g.transform.parent == null).ToArray())
				Refresh(g);
		}

		static void Kill (GameObject g)
		{
			if (g.destroyed)
				return;
			g.SetActive(false);
			foreach (Transform t in g.transform.children.ToArray())
				Kill(t.gameObject);
			g.destroyed = true;
			g.transform.Attach(null);
			objects.Remove(g);
		}

		static List<Behaviour> Live ()
		{
			return objects.ToArray().SelectMany(g => g.comps.ToArray()).OfType<Behaviour>().Where(b => b.live).ToList();
		}

		static void Pass (string method)
		{
			foreach (Behaviour b in Live())
				if (b.live && b.started)
					Call(b, method);
		}

		internal static void Refresh (GameObject g)
		{
			foreach (Behaviour b in g.comps.OfType<Behaviour>().ToArray())
				b.Sync();
			foreach (Transform t in g.transform.children.ToArray())
				Refresh(t.gameObject);
		}

		internal static bool Send (GameObject g, string method, params object[] args)
		{
			bool found = false;
			if (g.activeInHierarchy)
				foreach (MonoBehaviour b in g.comps.OfType<MonoBehaviour>().ToArray())
					if (Method(b, method) != null)
					{
						found = true;
						Call(b, method, args);
					}
			return found;
		}

		static MethodInfo Method (Behaviour b, string method)
		{
			string key = b.GetType().FullName + "." + method;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
				methods[key] = m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return m;
		}

		internal static object Call (Behaviour b, string method, params object[] args)
		{
			MethodInfo m = Method(b, method);
			return m == null ? null : m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}
}
