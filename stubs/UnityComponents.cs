// Stand-in for Unity 4's built-in components (UnityEngine): plain box physics, cameras, lights,
// sound, particles and render settings, as far as the game's scripts and the host call them.
// Nothing is drawn or heard: sounds are remembered, Gizmos do nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force }

	public enum CameraClearFlags { Skybox, SolidColor }

	public class Rigidbody : Component
	{
		public float mass = 1f, drag, angularDrag = 0.05f;
		public Vector3 velocity, centerOfMass;
		internal Vector3 force;
		internal List<Collider> touching = new List<Collider>();

		public void AddForce (Vector3 f, ForceMode mode)
		{
			force += f;
		}
	}

	public class Collider : Component
	{
	}

	// An axis-aligned box of the given size around its object's position.
	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
	}

	public struct ContactPoint
	{
		public Collider thisCollider;
	}

	public class Collision
	{
		public Vector3 relativeVelocity;
		public ContactPoint[] contacts;
	}

	public struct RaycastHit
	{
		public float distance;
		public Transform transform;
	}

	public static class Physics
	{
		static BoxCollider[] Boxes ()
		{
			return Object.FindObjectsOfType(typeof(BoxCollider)).Cast<BoxCollider>().ToArray();
		}

		static Rigidbody Body (Component c)
		{
			for (Transform t = c.transform; t != null; t = t.parent)
				if (t.GetComponent<Rigidbody>())
					return t.GetComponent<Rigidbody>();
			return null;
		}

		// The nearest box the ray enters within max; boxes that hold the origin are not hit.
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hit, float max)
		{
			hit = new RaycastHit();
			foreach (BoxCollider b in Boxes())
			{
				float near = 0f, far = max;
				for (int i = 0; i < 3; i++)
				{
					float lo = b.transform.position[i] - b.size[i] / 2f, hi = lo + b.size[i];
					float t1 = (lo - origin[i]) / direction[i], t2 = (hi - origin[i]) / direction[i];
					if (direction[i] == 0f)
					{
						t1 = origin[i] > lo && origin[i] < hi ? float.MinValue : float.MaxValue;
						t2 = float.MaxValue;
					}
					near = Mathf.Max(near, Mathf.Min(t1, t2));
					far = Mathf.Min(far, Mathf.Max(t1, t2));
				}
				if (near > 0f && near <= far && (hit.transform == null || near < hit.distance))
				{
					hit.distance = near;
					hit.transform = b.transform;
				}
			}
			return hit.transform != null;
		}

		// One fixed step: each body moves under gravity, its forces and drag, then is pushed out of
		// the boxes it ended in, losing its velocity into them. A touch that begins sends
		// OnCollisionEnter to the body's scripts.
		internal static void Step ()
		{
			float dt = Time.fixedDeltaTime;
			BoxCollider[] boxes = Boxes();
			foreach (Rigidbody r in Object.FindObjectsOfType(typeof(Rigidbody)))
			{
				r.velocity += (new Vector3(0f, -9.81f, 0f) + r.force / r.mass) * dt;
				r.velocity *= Mathf.Clamp01(1f - r.drag * dt);
				r.force = Vector3.zero;
				r.transform.position += r.velocity * dt;
				Vector3 before = r.velocity;
				List<Collider> touching = new List<Collider>();
				foreach (BoxCollider other in boxes.Where(b => Body(b) != r))
				{
					List<ContactPoint> contacts = new List<ContactPoint>();
					foreach (BoxCollider own in boxes.Where(b => Body(b) == r && b.gameObject.activeInHierarchy))
					{
						Vector3 d = own.transform.position - other.transform.position;
						int axis = 0;
						float depth = float.MaxValue;
						bool apart = false;
						for (int i = 0; i < 3; i++)
						{
							float o = (own.size[i] + other.size[i]) / 2f - Mathf.Abs(d[i]);
							apart |= o <= 0f;
							if (o < depth)
							{
								axis = i;
								depth = o;
							}
						}
						if (apart)
							continue;
						contacts.Add(new ContactPoint { thisCollider = own });
						float sign = d[axis] < 0f ? -1f : 1f;
						Vector3 p = r.transform.position;
						p[axis] += sign * depth;
						r.transform.position = p;
						Vector3 v = r.velocity;
						if (v[axis] * sign < 0f)
							v[axis] = 0f;
						r.velocity = v;
					}
					if (contacts.Count == 0)
						continue;
					touching.Add(other);
					if (!r.touching.Contains(other))
						Engine.Send(r.gameObject, "OnCollisionEnter", new Collision { relativeVelocity = before, contacts = contacts.ToArray() });
				}
				r.touching = touching;
			}
		}
	}

	public class Camera : Behaviour
	{
		public CameraClearFlags clearFlags;
		public Color backgroundColor;
		public float fieldOfView = 60f, aspect = 16f / 9f;

		public static Camera[] allCameras
		{
			get { return Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>().Where(c => c.enabled).ToArray(); }
		}

		// The point's place on the screen, 0 to 1 across and up, and its depth.
		public Vector3 WorldToViewportPoint (Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = 2f * v.z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
			return new Vector3(0.5f + v.x / (h * aspect), 0.5f + v.y / h, v.z);
		}
	}

	public class Light : Component
	{
		public Color color;
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		// Every clip played, for the host to show.
		public List<AudioClip> played = new List<AudioClip>();

		public void Play ()
		{
			played.Add(clip);
		}

		public void PlayOneShot (AudioClip c)
		{
			played.Add(c);
		}
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}

	// Plays for its duration from the moment it is enabled.
	public class ParticleSystem : MonoBehaviour
	{
		public float duration = 1f;
		float start;

		void OnEnable ()
		{
			start = Time.time;
		}

		public bool isPlaying { get { return Time.time < start + duration; } }
	}

	public static class RenderSettings
	{
		public static bool fog;
		public static float fogDensity;
		public static Color fogColor;
	}

	// Editor drawing: nothing to do here.
	public static class Gizmos
	{
		public static Color color;
		public static void DrawSphere (Vector3 c, float r) { }
		public static void DrawWireSphere (Vector3 c, float r) { }
		public static void DrawLine (Vector3 a, Vector3 b) { }
		public static void DrawCube (Vector3 c, Vector3 s) { }
		public static void DrawWireCube (Vector3 c, Vector3 s) { }
	}
}
