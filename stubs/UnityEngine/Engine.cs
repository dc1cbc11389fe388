// Stand-in for the Unity engine: the frame loop, scenes, time, input, prefs and the device. Its
// state is static; Engine.Reset starts afresh. What a player would see or hear is written to
// Engine.output, a line each.
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 0.02f;
		public static TextWriter output = Console.Out;
		/// <summary>The build list: each scene's name and what builds it.</summary>
		public static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		public static readonly List<GameObject> objects = new List<GameObject>();
		/// <summary>What the last frame drew.</summary>
		public static readonly List<Drawn> drawn = new List<Drawn>();
		internal static readonly List<(MonoBehaviour target, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
		static readonly List<(GameObject target, string message, object argument)> messages = new List<(GameObject, string, object)>();
		internal static double clock;
		internal static int pendingLevel = -1;
		static bool building;

		public static void Reset()
		{
			objects.Clear();
			drawn.Clear();
			invokes.Clear();
			messages.Clear();
			PlayerPrefs.prefs.Clear();
			Input.Clear();
			clock = 0;
			pendingLevel = -1;
			Time.timeScale = 1;
			Application.loadedLevel = -1;
			Application.loadedLevelName = "";
			Application.quitting = false;
		}

		public static void Say(string line)
		{
			if (!building)
				output.WriteLine(line);
		}

		/// <summary>One frame, as the engine runs it.</summary>
		public static void Frame()
		{
			Time.deltaTime = FrameTime * Time.timeScale;
			clock += Time.deltaTime;
			drawn.Clear();
			foreach (var o in objects)
			{
				var r = o.GetComponent<Rigidbody>();
				r?.forces.Clear();
				var g = o.GetComponent<GUITexture>();
				if (g != null && o.active)
					GUI.Draw("GUITexture", ToGui(g.pixelInset), o.name, "");
			}
			var behaviours = objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
			foreach (var b in behaviours.Where(b => !b.started && b.gameObject.active))
			{
				b.started = true;
				Call(b, "Start");
			}
			// FixedUpdate runs exactly once per frame here, whereas Unity runs it as many times as
			// whole fixed steps have elapsed, possibly none.
			if (Time.timeScale > 0)
				behaviours.ForEach(b => Call(b, "FixedUpdate"));
			foreach (var m in messages)
				m.target.components.OfType<MonoBehaviour>().ToList().ForEach(b => Call(b, m.message, m.argument));
			messages.Clear();
			behaviours.ForEach(b => Call(b, "Update"));
			foreach (var i in invokes.Where(i => i.due <= clock + 1e-5).ToList())
			{
				invokes.Remove(i);
				Call(i.target, i.method);
			}
			GUI.matrix = new Matrix4x4();
			// OnGUI is called once per frame here, unlike Unity, which calls it once for each GUI
			// event, at least for layout and for repaint.
			behaviours.ForEach(b => Call(b, "OnGUI"));
			Input.EndFrame();
			if (pendingLevel >= 0)
				Load();
		}

		/// <summary>Hands a collision or a trigger to the object's behaviours in the next frame, after
		/// FixedUpdate, as the physics would.</summary>
		public static void Send(GameObject target, string message, object argument) => messages.Add((target, message, argument));

		static void Call(MonoBehaviour b, string method, params object[] args)
		{
			if (b.gameObject.active)
				b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, args);
		}

		static void Load()
		{
			int index = pendingLevel;
			pendingLevel = -1;
			objects.Clear();
			invokes.Clear();
			Application.loadedLevel = index;
			Application.loadedLevelName = scenes[index].name;
			Say($"level {index} \"{scenes[index].name}\" loaded");
			building = true;
			scenes[index].build();
			building = false;
		}

		/// <summary>From screen space (y up) to GUI space (y down).</summary>
		public static Vector2 ToGui(Vector2 p) => new Vector2(p.x, Screen.height - p.y);
		static Rect ToGui(Rect r) => new Rect(r.x, Screen.height - r.y - r.height, r.width, r.height);
	}

	public static class Application
	{
		public static int loadedLevel = -1;
		public static string loadedLevelName = "";
		public static bool quitting;

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadLevel(int index)
		{
			if (index < 0 || index >= Engine.scenes.Count)
				Engine.Say($"no level {index} in the build list");
			else
				Engine.pendingLevel = index;
		}

		public static void LoadLevel(string name)
		{
			int index = Engine.scenes.FindIndex(s => s.name == name);
			if (index < 0)
				Engine.Say($"no level \"{name}\" in the build list");
			else
				LoadLevel(index);
		}

		public static void OpenURL(string url) => Engine.Say("open " + url);

		public static void Quit()
		{
			Engine.Say("quit");
			quitting = true;
		}
	}

	public static class Time
	{
		public static float deltaTime;
		public static float timeScale = 1;
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
	}

	/// <summary>Kept in memory: a missing key reads 0 or "".</summary>
	public static class PlayerPrefs
	{
		public static readonly SortedDictionary<string, object> prefs = new SortedDictionary<string, object>();

		public static int GetInt(string key) => prefs.TryGetValue(key, out var v) && v is int i ? i : 0;
		public static void SetInt(string key, int value) => prefs[key] = value;
		public static string GetString(string key) => prefs.TryGetValue(key, out var v) && v is string s ? s : "";
		public static void SetString(string key, string value) => prefs[key] = value;
		/// <summary>
		/// Save does nothing here, and values stay only in memory until Engine.Reset, whereas Unity
		/// writes them to storage.
		/// </summary>
		public static void Save() { }
	}

	public enum AndroidActivityIndicatorStyle { Large }

	public static class Handheld
	{
		static AndroidActivityIndicatorStyle style;
		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle s) => style = s;
		public static void StartActivityIndicator() => Engine.Say($"activity indicator started ({style})");
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { Space, Escape, A, B }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
		internal Vector2 start;
	}

	/// <summary>Input as on a phone. The host presses keys and moves fingers between frames; the first
	/// finger also acts as mouse button 0. Positions are screen pixels from the bottom left.</summary>
	public static class Input
	{
		static readonly List<Touch> fingers = new List<Touch>();
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();

		public static Touch[] touches => fingers.ToArray();
		public static int touchCount => fingers.Count;
		public static Touch GetTouch(int index) => fingers[index];
		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKey(string name) => GetKey(Enum.Parse<KeyCode>(name, true));
		public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
		public static bool GetKeyUp(string name) => released.Contains(Enum.Parse<KeyCode>(name, true));
		public static bool anyKeyDown => pressed.Count > 0 || fingers.Any(t => t.phase == TouchPhase.Began);
		public static bool GetMouseButton(int button) => button == 0 && fingers.Count > 0 && fingers[0].phase < TouchPhase.Ended;
		public static bool GetMouseButtonDown(int button) => button == 0 && fingers.Count > 0 && fingers[0].phase == TouchPhase.Began;
		public static Vector3 mousePosition => fingers.FirstOrDefault().position;

		public static void PressKey(KeyCode key)
		{
			held.Add(key);
			pressed.Add(key);
		}

		public static void ReleaseKey(KeyCode key)
		{
			if (held.Remove(key))
				released.Add(key);
		}

		public static void FingerDown(int id, Vector2 position)
		{
			fingers.RemoveAll(t => t.fingerId == id);
			fingers.Add(new Touch { fingerId = id, position = position, start = position, phase = TouchPhase.Began });
		}

		/// <summary>Moves a finger that is down, or lifts it when position is null; false if it isn't down.</summary>
		public static bool FingerMove(int id, Vector2? position)
		{
			int i = fingers.FindIndex(t => t.fingerId == id);
			if (i < 0)
				return false;
			var t = fingers[i];
			t.phase = position.HasValue ? TouchPhase.Moved : TouchPhase.Ended;
			t.position = position ?? t.position;
			fingers[i] = t;
			return true;
		}

		internal static void EndFrame()
		{
			fingers.RemoveAll(t => t.phase >= TouchPhase.Ended);
			for (int i = 0; i < fingers.Count; i++)
				fingers[i] = fingers[i] with { phase = TouchPhase.Stationary };
			pressed.Clear();
			released.Clear();
		}

		internal static void Clear()
		{
			fingers.Clear();
			held.Clear();
			EndFrame();
		}
	}
}
