// The example host: builds the scenes that the engine would load, wired as the Inspector would wire
// them, and plays them from typed commands, one a line, on standard input.
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the scenes of the build list as plain objects and plays them from text commands read one
/// a line from standard input. Boot clears the engine's static state, registers each scene's
/// builder under its build index and loads the menu. Main then hands each line to Run, which turns
/// it into finger, key, load or car changes and runs one or more engine frames. Builders run inside
/// Engine's scene load, which silences output. They tie objects together only through the fields
/// they fill and the names they give, since Show, Physics and the car property find objects with
/// GameObject.Find by name.
/// </summary>
public static class Program
{
	/// <summary>
	/// The builders rely on this order: w[0] to w[3] from Wheels fill the FL, FR, RL and RR fields
	/// in turn, and Show prints the wheels in it.
	/// </summary>
	static readonly string[] wheelNames = { "FL", "FR", "RL", "RR" };
	/// <summary>The scene's car, if it has one.</summary>
	static GameObject car => GameObject.Find("Car");

	public static void Main()
	{
		Boot();
		string line;
		// Stops at the end of input, or after a command leaves the game quitting.
		while ((line = Console.ReadLine()) != null && Run(line)) { }
	}

	/// <summary>Starts afresh: the screen, the build list, and the menu loaded.</summary>
	public static void Boot()
	{
		// Float parsing already names the invariant culture, but the numbers formatted into Say
		// lines use the current one, so this keeps a dot as the decimal sign on any machine.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Engine.Reset();
		Screen.width = 1280;
		Screen.height = 720;
		// Engine.Reset leaves the build list alone, so without this a second Boot would append a
		// second copy of every scene.
		Engine.scenes.Clear();
		Engine.scenes.Add(("Menu", BuildMenu));
		Engine.scenes.Add(("Selection", () => { }));
		// Level i sits at build index i + 1: "level 1" is index 2 and "level 15" is index 16, with
		// Steering at 17, and all fifteen share one builder.
		for (int i = 1; i <= 15; i++)
			Engine.scenes.Add(("level " + i, BuildLevel));
		Engine.scenes.Add(("Steering", BuildSteeringWheel));
		// The load takes effect at the end of the first of its two frames, so the menu's Start
		// runs in the second.
		Run("load 0");
	}

	/// <summary>Runs one command and its frames; false once the game has quit.</summary>
	public static bool Run(string line)
	{
		// Text after # is dropped and runs of spaces give no empty words, so a blank or
		// comment-only line runs no frame.
		var w = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0)
			return true;
		float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
		// Commands give y from the top of the screen, and this turns it into screen space;
		// GUI.Button turns it back. So "tap 100 250" on a 720-pixel screen puts the finger at
		// screen (100, 470) and hits GUI point (100, 250).
		Vector2 At(int i) => new Vector2(F(i), Screen.height - F(i + 1));
		int frames = 1;
		KeyCode? release = null;
		try
		{
			switch (w[0])
			{
				// A tap spans two frames. The finger begins in this one and is marked ended for
				// the frame after the switch, which is when GUI.Button reports a click; EndFrame
				// then removes it.
				case "tap":
					Input.FingerDown(0, At(1));
					Engine.Frame();
					Input.FingerMove(0, null);
					break;
				case "down":
					Input.FingerDown((int)F(1), At(2));
					break;
				case "move":
				case "up":
					if (!Input.FingerMove((int)F(1), w[0] == "move" ? At(2) : null))
						Engine.Say($"finger {w[1]} is not down");
					break;
				// release is set before the key goes down, so if the optional duration fails to
				// parse, the key is still released after the single frame. The key is held through
				// every frame that runs but counts as pressed only in the first.
				case "key":
					release = Enum.Parse<KeyCode>(w[1], true);
					Input.PressKey(release.Value);
					frames = w.Length > 2 ? Frames(F(2)) : 1;
					break;
				case "wait":
					frames = Frames(F(1));
					break;
				// A number is a build index; anything else is the rest of the line as a scene
				// name, such as "load level 3". The two frames let the new scene's Start run.
				case "load":
					if (int.TryParse(w[1], out int index))
						Application.LoadLevel(index);
					else
						Application.LoadLevel(string.Join(" ", w.Skip(1)));
					frames = 2;
					break;
				case "show":
					Show();
					break;
				case "prefs":
					foreach (var p in PlayerPrefs.prefs)
						Engine.Say($"{p.Key} = {p.Value}");
					break;
				case "rpm":
				case "tilt":
				case "ground":
				case "hit":
				case "enter":
					if (car == null)
						Engine.Say("no car in this scene");
					else
						Physics(w, F);
					break;
				default:
					Engine.Say("unknown command: " + line);
					break;
			}
		}
		catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
		{
			Engine.Say("can't read: " + line);
		}
		// Stops early once Quit has been called, so no frame runs after the quitting one.
		for (int i = 0; i < frames && !Application.quitting; i++)
			Engine.Frame();
		if (release.HasValue)
			Input.ReleaseKey(release.Value);
		return !Application.quitting;
	}

	/// <summary>
	/// At 0.02 s a frame, "wait 0.1" gives 5 frames and "wait 58.9" gives 2945, and anything that
	/// rounds to 0 still runs one frame. The time scale does not change the count.
	/// </summary>
	static int Frames(float seconds) => Math.Max(1, (int)Math.Round(seconds / Engine.FrameTime));

	/// <summary>What the physics would report about the car.</summary>
	static void Physics(string[] w, Func<int, float> F)
	{
		if (w[0] == "rpm")
		{
			foreach (var name in wheelNames)
				Wheel(name).rpm = F(1);
			// The car moves at the speed that its wheels turn at.
			car.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, F(1) / 60 * 2 * MathF.PI * Wheel("FL").radius);
		}
		else if (w[0] == "tilt")
		{
			// Degrees become radians, and the car's up vector leans in the x-y plane: 0 gives (0,
			// 1, 0), upright, and 90 gives (1, 0, 0), on its side.
			float a = F(1) * MathF.PI / 180;
			car.transform.up = new Vector3(MathF.Sin(a), MathF.Cos(a), 0);
		}
		else if (w[0] == "ground")
		{
			// "off" stores NaN, which makes GetGroundHit report no contact; a number sets how far
			// below the wheel centre the ground is, 0.6 by default.
			if (!wheelNames.Contains(w[1]))
				Engine.Say("no wheel " + w[1]);
			else
				Wheel(w[1]).groundDepth = w[2] == "off" ? float.NaN : F(2);
		}
		else
		{
			// The target is the first loaded object with that tag, and the message reaches the
			// car's behaviours during the frame that follows.
			var other = Engine.objects.FirstOrDefault(o => o.tag == w[1]);
			if (other == null)
				Engine.Say($"no object tagged {w[1]} in this scene");
			else if (w[0] == "hit")
				Engine.Send(car, "OnCollisionEnter", new Collision { collider = other.collider, gameObject = other });
			else
				Engine.Send(car, "OnTriggerEnter", other.collider);
		}
	}

	/// <summary>
	/// Takes the first object with that name, so it needs a scene built with Wheels.
	/// </summary>
	static WheelCollider Wheel(string name) => GameObject.Find(name).GetComponent<WheelCollider>();

	/// <summary>The last frame's screen record and UI texts, then the car.</summary>
	static void Show()
	{
		Engine.Say("screen:");
		// Frame clears this record at its start, so it holds only what the last frame drew.
		foreach (var d in Engine.drawn)
			Engine.Say("  " + d);
		foreach (var o in Engine.objects.Where(o => o.GetComponent<Text>() != null))
			Engine.Say($"{o.name}: \"{o.GetComponent<Text>().text}\"");
		if (car != null)
		{
			foreach (var name in wheelNames)
			{
				var c = Wheel(name);
				Engine.Say($"{name}: motor {c.motorTorque:0.##} brake {c.brakeTorque:0.##} steer {c.steerAngle:0.##} rpm {c.rpm:0.##} mesh {GameObject.Find(name + " mesh").transform.localEulerAngles}");
			}
			// Any active object whose name ends in Cam, which in the built scenes means MainCam,
			// ReversCam, PessengerCam and PessengerOutCam.
			Engine.Say("cameras on: " + string.Join(", ", Engine.objects.Where(o => o.name.EndsWith("Cam") && o.activeSelf).Select(o => o.name)));
			var a = car.GetComponent<AudioSource>();
			Engine.Say($"audio: pitch {a.pitch:0.###} volume {a.volume} mute {a.mute}");
			var r = car.GetComponent<Rigidbody>();
			// Forces are also cleared at the start of each frame, so these are only the ones added
			// during the last frame.
			Engine.Say($"drag {r.drag:0.###}; forces: " + string.Join(", ", r.forces.Select(f => $"{f.force} at {f.position}")));
		}
		Engine.Say($"time scale {Time.timeScale}");
	}

	static T Named<T>(string name) where T : UnityEngine.Object, new() => new T { name = name };

	/// <summary>
	/// Each custom style is named after the skin and its index, as in "mySkin[2]", so the drawn
	/// record shows which style a GUI call used.
	/// </summary>
	static GUISkin Skin(string name, int styles) => new GUISkin { name = name, customStyles = Enumerable.Range(0, styles).Select(i => new GUIStyle { name = $"{name}[{i}]" }).ToArray() };

	static GameObject Inactive(string name)
	{
		var o = new GameObject(name);
		o.SetActive(false);
		return o;
	}

	/// <summary>
	/// The object is named after its tag, and its collider lets it be the other party for the hit
	/// and enter commands.
	/// </summary>
	static void Tagged(string tag) => new GameObject(tag) { tag = tag }.AddComponent<Collider>();

	/// <summary>
	/// The ad holder starts inactive, so it says "ad holder on" when a behaviour turns it on.
	/// </summary>
	static void Ads() => new GameObject("adcaller").AddComponent<adcaller>().adsCaller = Inactive("ad holder");

	static GameObject Car()
	{
		// The car property finds the car by this name.
		var o = new GameObject("Car");
		o.AddComponent<Rigidbody>();
		o.AddComponent<AudioSource>();
		return o;
	}

	/// <summary>The four wheel colliders, FL, FR, RL, RR, and their meshes.</summary>
	static (WheelCollider[] colliders, Transform[] meshes) Wheels()
	{
		var colliders = new WheelCollider[4];
		var meshes = new Transform[4];
		for (int i = 0; i < 4; i++)
		{
			colliders[i] = new GameObject(wheelNames[i]).AddComponent<WheelCollider>();
			// Even indices go left (x -0.8) and odd ones right (0.8); the first two go to the
			// front (z 1.3) and the rest to the back (-1.3).
			colliders[i].transform.position = new Vector3(i % 2 == 0 ? -0.8f : 0.8f, 0, i < 2 ? 1.3f : -1.3f);
			meshes[i] = new GameObject(wheelNames[i] + " mesh").transform;
		}
		return (colliders, meshes);
	}

	static void BuildMenu()
	{
		var camera = new GameObject("Main Camera");
		camera.AddComponent<AudioSource>();
		var menu = camera.AddComponent<Menu>();
		menu.btn_click = Named<AudioClip>("btn_click");
		menu.mySkin = Skin("mySkin", 21);
		menu.helpText = Named<Texture2D>("helpText");
		menu.musicOff = new GameObject("musicOff");
	}

	static void BuildLevel()
	{
		var drive = Car().AddComponent<CarMovementScript>();
		// car resolves here because Car() has already registered the object named Car.
		var menus = car.AddComponent<Graphics>();
		var (w, m) = Wheels();
		(drive.WheelColFL, drive.WheelColFR, drive.WheelColRL, drive.WheelColRR) = (w[0], w[1], w[2], w[3]);
		(drive.WheelTransFL, drive.WheelTransFR, drive.WheelTransRL, drive.WheelTransRR) = (m[0], m[1], m[2], m[3]);
		drive.MainCam = new GameObject("MainCam");
		drive.ReversCam = Inactive("ReversCam");
		drive.NewGUI = Skin("NewGUI", 4);
		drive.AntiRoll = 5000;
		menus.Graphicgui = Skin("Graphicgui", 11);
		menus.failminimenuBackground = Named<Texture2D>("failminimenuBackground");
		menus.completeminimenuBackground = Named<Texture2D>("completeminimenuBackground");
		menus.pauseminimenuBackground = Named<Texture2D>("pauseminimenuBackground");
		Ads();
		new GameObject("Background music").AddComponent<BackgroundMusic>().musicOff = new GameObject("musicOff");
		Tagged("Finished");
		Tagged("Failed");
	}

	/// <summary>
	/// The inset is in screen pixels from the bottom left, so AccTexture covers x 1130 to 1250 and
	/// y 40 to 240, the bottom right of a 1280 by 720 screen.
	/// </summary>
	static GUITexture Pedal(string name, float x, float y, float width, float height)
	{
		var t = new GameObject(name).AddComponent<GUITexture>();
		t.pixelInset = new Rect(x, y, width, height);
		return t;
	}

	static void BuildSteeringWheel()
	{
		var c = Car().AddComponent<CanControlScript>();
		c.CarCrash = Named<AudioClip>("CarCrash");
		var (w, m) = Wheels();
		(c.FL, c.FR, c.RL, c.RR) = (w[0], w[1], w[2], w[3]);
		(c.FL_Transform, c.FR_Transform, c.RL_Transform, c.RR_Transform) = (m[0], m[1], m[2], m[3]);
		c.MainCam = new GameObject("MainCam");
		c.PessengerCam = Inactive("PessengerCam");
		c.PessengerOutCam = Inactive("PessengerOutCam");
		c.SpeedText = new GameObject("SpeedText").AddComponent<Text>();
		c.Crashtxt = new GameObject("Crashtxt").AddComponent<Text>();
		c.Timertxt = new GameObject("Timertxt").AddComponent<Text>();
		c.AccTexture = Pedal("AccTexture", 1130, 40, 120, 200);
		c.BrakeTexture = Pedal("BrakeTexture", 990, 40, 120, 140);
		c.ReverseT = Pedal("ReverseT", 850, 40, 120, 140);
		c.PauseT = Pedal("PauseT", 1180, 620, 80, 80);
		c.steeringWheelTexture = Named<Texture2D>("steeringWheelTexture");
		c.skin = Skin("skin", 9);
		c.GPBG = Named<Texture2D>("GPBG");
		c.LCBG = Named<Texture2D>("LCBG");
		c.GOBG = Named<Texture2D>("GOBG");
		c.ReverseTopSpeed = -20;
		// One bar per axle: indices 0 and 1 are the front pair, and 2 and 3 the rear.
		for (int axle = 0; axle < 4; axle += 2)
		{
			var bar = car.AddComponent<AntiRollBar>();
			bar.WheelL = w[axle];
			bar.WheelR = w[axle + 1];
		}
		Ads();
		Tagged("StartingPoint");
		Tagged("Finishline");
		Tagged("BoxOnwater");
	}
}
