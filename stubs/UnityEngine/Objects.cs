// Stand-in for the Unity engine: game objects and their components. There is no physics: wheel
// rpm, ground contact, the up vector and velocity are what the host sets, and forces are recorded.
namespace UnityEngine
{
	public class Object
	{
		public string name;
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public Transform transform => GetComponent<Transform>();
		public Collider collider => GetComponent<Collider>();
		public bool activeSelf => active;
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public void SetActive(bool value)
		{
			if (value != active)
				Engine.Say(name + (value ? " on" : " off"));
			active = value;
		}

		/// <summary>
		/// This also returns inactive objects, unlike Unity's Find, which returns only active ones.
		/// </summary>
		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name);
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Collider collider => GetComponent<Collider>();
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add((this, methodName, Engine.clock + time));
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 up = Vector3.up;
		public Vector3 localEulerAngles;

		public void Rotate(float x, float y, float z)
		{
			localEulerAngles = new Vector3(Wrap(localEulerAngles.x + x), Wrap(localEulerAngles.y + y), Wrap(localEulerAngles.z + z));
		}

		static float Wrap(float a) => (a % 360 + 360) % 360;

		/// <summary>Transforms don't rotate here: the point is only made relative to the position.</summary>
		public Vector3 InverseTransformPoint(Vector3 p) => p - position;
	}

	public class Rigidbody : Component
	{
		public Vector3 centerOfMass;
		public float drag;
		public Vector3 velocity;
		/// <summary>The forces added in the last frame, with where they were added.</summary>
		public readonly List<(Vector3 force, Vector3 position)> forces = new List<(Vector3, Vector3)>();

		public void AddForceAtPosition(Vector3 force, Vector3 position) => forces.Add((force, position));
	}

	public class AudioClip : Object { }

	public class AudioSource : Component
	{
		public bool mute;
		public float pitch = 1;
		public float volume = 1;

		public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1);

		/// <summary>
		/// volumeScale is ignored here, while Unity scales the one-shot's volume by it.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			Engine.Say("sound " + clip.name + (mute || volume == 0 ? " (silent)" : ""));
		}

		public void Play() => Engine.Say(gameObject.name + " sound resumed");
		public void Pause() => Engine.Say(gameObject.name + " sound paused");
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }

	public class Collider : Component { }

	public struct WheelHit
	{
		public Vector3 point;
	}

	public class WheelCollider : Collider
	{
		public float radius = 0.4f;
		public float suspensionDistance = 0.4f;
		public float rpm, motorTorque, brakeTorque, steerAngle;
		/// <summary>How far below the wheel's centre the ground touches it; NaN while it is off the ground.</summary>
		public float groundDepth = 0.6f;

		public bool GetGroundHit(out WheelHit hit)
		{
			hit = new WheelHit { point = transform.position - Vector3.up * groundDepth };
			return !float.IsNaN(groundDepth);
		}
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject;
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}
}
