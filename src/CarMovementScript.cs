/*
 * Drives a four-wheeled Rigidbody car from on-screen touch areas and the space key. Motor torque
 * goes to the rear wheel colliders and brake torque to all four, while the visible wheel meshes
 * are spun and steered to match. Each frame Update counts down a level timer, sets drag and engine
 * pitch from speed and wheel rpm, records level completion in PlayerPrefs and checks whether the
 * car has stayed tipped over. FixedUpdate pushes the rear axle against body roll. Finishing,
 * failing, running out of time or staying tipped sets flags on a Graphics component on the same
 * object and freezes time with Time.timeScale = 0, after which Graphics draws the end menus.
 */
using UnityEngine;

public class CarMovementScript : MonoBehaviour {

	[Header("User Controlls")]
	public float MotorForce;
	public WheelCollider WheelColFL;
	public WheelCollider WheelColFR;
	public WheelCollider WheelColRR;
	public WheelCollider WheelColRL;
	public Transform WheelTransFL;
	public Transform WheelTransFR;
	public Transform WheelTransRL;
	public Transform WheelTransRR;
	
	//OnScreenControls Button
	private Rect brakeBtnRect = new Rect(Screen.width * (.84f), Screen.height * (.5f), Screen.width * (.1f), Screen.height * (.2f));
	/// <summary>
	/// These touch areas are sized from the screen when the component is created and use top-left
	/// GUI coordinates. They must stay equal to the rectangles OnGUI draws: forward matches
	/// customStyles[2], reverse customStyles[0] and brake customStyles[1].
	/// </summary>
	private Rect RevBtnRect = new Rect(Screen.width * (.7f), Screen.height * (.75f), Screen.width * (.1f), Screen.height * (.2f));
	private Rect btnForwardRect = new Rect(Screen.width * (.84f), Screen.height * (.75f), Screen.width * (.1f), Screen.height * (.2f));


	/// <summary>
	/// When false, Update ignores touches and leaves motorTorque as it was; set false on finish or
	/// fail.
	/// </summary>
	private bool touchctrls;

	//AntiRoll Drift
	[Header("Anti Roll Drift")]
	public float AntiRoll;
	/// <summary>
	/// Brake torque for all four wheels: 40 from the space key, the brake touch area or a finish or
	/// fail collision, otherwise 0.
	/// </summary>
	private float brakevalue;
	/// <summary>
	/// Rear-wheel torque set by touch: 25 forward, -15 reverse, 0 on brake or with no touch.
	/// </summary>
	private float motorTorque;
	
	private string textTime;
	/// <summary>
	/// Seconds left, chosen in Start from the scene's build index.
	/// </summary>
	private float levelTime;
	public GUIStyle titleStyletime;
	/// <summary>
	/// Hides the three drive buttons once an end menu is shown.
	/// </summary>
	private bool displayGui;
	public GUISkin NewGUI;

	private bool Headliteon;
	private bool Headliteoff;
	private bool audioon;
	private bool audiooff;

	private bool pauseAds;
	public float count_1;
	public float count_2 = 5;
	public float count_3 = 1;
	/// <summary>
	/// Seconds the car may stay tipped before failing; Destroy counts it down and resets it to 3
	/// when upright.
	/// </summary>
	public float destroytime = 3f;


	void Start()
	{
		// Clears the session flags so a reloaded scene starts unfinished and not failed.
		PlayerPrefs.SetInt ("Finishd", 0);
		PlayerPrefs.SetInt ("Pause", 0);
		PlayerPrefs.SetInt ("GameOver", 0);
		PlayerPrefs.SetInt ("levelclear", 0);
		PlayerPrefs.SetInt("gameover_ads",0);


		PlayerPrefs.SetInt("level_ads",0);
		// Because this resets to 0 on every load, the Graphics complete menu only swaps its third
		// button after "level 15" is cleared in this same load.
		PlayerPrefs.SetInt("level15_clr",0);

		// Only the exact string "False" mutes; a missing key or any other value plays at full
		// volume.
		if (PlayerPrefs.GetString ("Sound Status") == "False") {
			audio.volume = 0;
		} else {
			audio.volume = 1;
		}

		MainCam.SetActive(true);
		ReversCam.SetActive(false);

		// Build indexes 2–6 get 60 s, 7–11 get 70 s and 12 and up get 90 s. Indexes 0 and 1 leave
		// levelTime at 0, so OnGUI fails the level on its first call.
		if (Application.loadedLevel >= 2 && Application.loadedLevel <= 6) {
			levelTime = 60f;
		} else if (Application.loadedLevel >= 7 && Application.loadedLevel <= 11) {
			levelTime = 70f;
		} else if (Application.loadedLevel >= 12) {
			levelTime = 90f;
		}

		touchctrls = true;
		Headliteon = false;
		Headliteoff = true;
		audioon = true;
		audiooff = false;
		pauseAds = false;
		// Graphics must sit on the same GameObject, since every end-of-level path writes to it.
		graphics = GetComponent<Graphics>();
		// Time.timeScale carries over between scene loads, so a level reloaded from a frozen menu
		// must set it back to 1 here.
		Time.timeScale = 1;
		displayGui = true;
		
		//anti-Rool Drift
		Vector3 com = rigidbody.centerOfMass;
		com.y = -1.0f;
		rigidbody.centerOfMass = com;
		
		titleStyletime = new GUIStyle ();
		// Font size follows screen width, e.g. 1280 px gives 40.
		titleStyletime.fontSize = Screen.width / 32;
		titleStyletime.normal.textColor = Color.green;
		titleStyletime.alignment = TextAnchor.MiddleCenter;
		titleStyletime.fixedWidth = Screen.width;
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
		
		// Clamped at 0. OnGUI reacts once the integer part reaches 0, i.e. with under one second
		// left.
		levelTime -= Time.deltaTime;
		if (levelTime <= 0) {
			levelTime = 0;
		}
		
		// rpm / 60 gives turns per second, times 360 gives degrees per second, times deltaTime
		// gives this frame's turn: 120 rpm at 0.02 s gives 14.4 degrees.
		WheelTransFL.Rotate ((WheelColFL.rpm / 60) * 360 * Time.deltaTime, 0, 0);
		WheelTransFR.Rotate ((WheelColFR.rpm / 60) * 360 * Time.deltaTime, 0, 0);
		WheelTransRL.Rotate ((WheelColRL.rpm / 60) * 360 * Time.deltaTime, 0, 0);
		WheelTransRR.Rotate ((WheelColRR.rpm / 60) * 360 * Time.deltaTime, 0, 0);

		// Only the front meshes are yawed. Y becomes steerAngle offset by the mesh's current z
		// angle, and the spin on x is kept.
		WheelTransFL.localEulerAngles = new Vector3 (WheelTransFL.localEulerAngles.x, WheelColFL.steerAngle - WheelTransFL.localEulerAngles.z, WheelTransFL.localEulerAngles.z);
		WheelTransFR.localEulerAngles = new Vector3 (WheelTransFR.localEulerAngles.x, WheelColFR.steerAngle - WheelTransFR.localEulerAngles.z, WheelTransFR.localEulerAngles.z);

		//FourMotor
		WheelColRR.motorTorque = motorTorque;
		// motorTorque is set by the touch handling further down, so a touch reaches the wheels on
		// the next frame.
		WheelColRL.motorTorque = motorTorque;
		
		//Break
		if (Input.GetKey ("space")) {
			brakevalue = 40f;
		}else if(Input.GetKeyUp ("space")){
			brakevalue = 0f;
		}
		
		// Without the key or a touch, brakevalue keeps its last value. A brake touch therefore
		// keeps braking until forward or reverse is touched.
		if (brakevalue > 0) {
			WheelColRL.brakeTorque = brakevalue;
			WheelColRR.brakeTorque = brakevalue;
			WheelColFL.brakeTorque = brakevalue;
			WheelColFR.brakeTorque = brakevalue;
		}else
		{
			WheelColRL.brakeTorque = 0;
			WheelColRR.brakeTorque = 0;
			WheelColFL.brakeTorque = 0;
			WheelColFR.brakeTorque = 0;
		}
		//DirectDrag
		rigidbody.drag = rigidbody.velocity.magnitude / 20;
		
		//Engine Sound
		EngineRPM = (WheelColFL.rpm + WheelColFR.rpm) / 2;
		// Pitch is the absolute average front rpm over MaxEngineRPM plus 1, with no upper cap: 150
		// rpm with a maximum of 300 gives 1.5, and at rest it is 1.
		audio.pitch = Mathf.Abs(EngineRPM / MaxEngineRPM) + 1;

		
		if (touchctrls == true) {
				if (Input.touchCount > 0) {
						//NumberOfTouches
						for (int i = 0; i < Input.touchCount; i++) {
								Touch touch = Input.GetTouch (i);
								//Position
								Vector2 inputPos = touch.position;
								// Touch positions count y from the bottom and the Rect areas count
								// it from the top, so y is flipped before Contains.
								inputPos.y = Screen.height - inputPos.y;

								// Every touch is tested against all three areas. With several
								// touches, the last match decides motorTorque.
								if (btnForwardRect.Contains (inputPos)) {
										brakevalue = 0f;
										MainCam.SetActive(true);
										ReversCam.SetActive(false);
										motorTorque = 25;
								}
								if (brakeBtnRect.Contains (inputPos)) {
										motorTorque = 0;
										brakevalue = 40f;
								}
								if (RevBtnRect.Contains (inputPos)) {
										// Called through Invoke by name, so renaming ReversCamACT
										// breaks this without a compile error.
										Invoke ("ReversCamACT", 0);
										brakevalue = 0f;
										motorTorque = -15;
								}
						}
				} else {
						// Lifting every finger drops the throttle but leaves brakevalue unchanged.
						motorTorque = 0;
				}
		}
		// Both run every frame, even while time is frozen, so level_clr saves its flag again on
		// each frame after levelclear becomes 1.
		level_clr ();
		Destroy ();
	}
	/// <summary>
	/// Maps a scene named "level N" (N from 1 to 15) to the key "levelN_clr" once levelclear is 1.
	/// Other scene names write nothing, and Save flushes to disk each time.
	/// </summary>
	public void level_clr()
	{
		
		if (Application.loadedLevelName=="level 1"&&PlayerPrefs.GetInt("levelclear")==1) {
			PlayerPrefs.SetInt("level1_clr",1);
			PlayerPrefs.Save();
		}else if (Application.loadedLevelName=="level 2"&&PlayerPrefs.GetInt("levelclear")==1) {
			PlayerPrefs.SetInt("level2_clr",1);
			PlayerPrefs.Save();
		}else if (Application.loadedLevelName=="level 3"&&PlayerPrefs.GetInt("levelclear")==1) {
			PlayerPrefs.SetInt("level3_clr",1);
			PlayerPrefs.Save();
		}else if (Application.loadedLevelName=="level 4"&&PlayerPrefs.GetInt("levelclear")==1) {
			PlayerPrefs.SetInt("level4_clr",1);
			PlayerPrefs.Save();
		}else if (Application.loadedLevelName=="level 5"&&PlayerPrefs.GetInt("levelclear")==1) {
			PlayerPrefs.SetInt("level5_clr",1);
			PlayerPrefs.Save();
		}else if (Application.loadedLevelName=="level 6"&&PlayerPrefs.GetInt("levelclear")==1) {
			PlayerPrefs.SetInt("level6_clr",1);
			PlayerPrefs.Save();
		}else if (Application.loadedLevelName=="level 7"&&PlayerPrefs.GetInt("levelclear")==1) {
			PlayerPrefs.SetInt("level7_clr",1);
			PlayerPrefs.Save();
		}else if (Application.loadedLevelName=="level 8"&&PlayerPrefs.GetInt("levelclear")==1) {
			PlayerPrefs.SetInt("level8_clr",1);
			PlayerPrefs.Save();
		}else if (Application.loadedLevelName=="level 9"&&PlayerPrefs.GetInt("levelclear")==1) {
			PlayerPrefs.SetInt("level9_clr",1);
			PlayerPrefs.Save();
		}else if (Application.loadedLevelName=="level 10"&&PlayerPrefs.GetInt("levelclear")==1) {
			PlayerPrefs.SetInt("level10_clr",1);
			PlayerPrefs.Save();
		}else if (Application.loadedLevelName=="level 11"&&PlayerPrefs.GetInt("levelclear")==1) {
			PlayerPrefs.SetInt("level11_clr",1);
			PlayerPrefs.Save();
		}else if (Application.loadedLevelName=="level 12"&&PlayerPrefs.GetInt("levelclear")==1) {
			PlayerPrefs.SetInt("level12_clr",1);
			PlayerPrefs.Save();
		}else if (Application.loadedLevelName=="level 13"&&PlayerPrefs.GetInt("levelclear")==1) {
			PlayerPrefs.SetInt("level13_clr",1);
			PlayerPrefs.Save();
		}else if (Application.loadedLevelName=="level 14"&&PlayerPrefs.GetInt("levelclear")==1) {
			PlayerPrefs.SetInt("level14_clr",1);
			PlayerPrefs.Save();
		}else if (Application.loadedLevelName=="level 15"&&PlayerPrefs.GetInt("levelclear")==1) {
			PlayerPrefs.SetInt("level15_clr",1);
			PlayerPrefs.Save();
		}
	}
	/// <summary>
	/// Shows the rear camera; a forward touch switches back to the main camera.
	/// </summary>
	public void ReversCamACT()
	{

		MainCam.SetActive(false);
		ReversCam.SetActive(true);
	}
	
	/// <summary>
	/// Tags are read from the collider hit. Both outcomes pause audio, brake, stop touch input,
	/// hide the drive buttons and freeze time, and they differ only in the menu flag and the
	/// PlayerPrefs keys they set.
	/// </summary>
	public void OnCollisionEnter(Collision col)
	{
		if (col.collider.tag.Equals ("Finished")) {
			audio.Pause();
			PlayerPrefs.SetInt ("Finishd", 1);
			PlayerPrefs.SetInt("levelclear",1);
			PlayerPrefs.SetInt("level_ads",1);
			brakevalue = 40;
			touchctrls = false;			
			graphics.completemenu = true;
			displayGui = false;
			Time.timeScale = 0;
							
		}
		if (col.collider.tag.Equals("Failed"))
		{
			audio.Pause();

			PlayerPrefs.SetInt("gameover_ads",1);
			graphics.failedmenu = true;
			PlayerPrefs.SetInt("GameOver", 1); 
			touchctrls = false;
			displayGui = false;
			brakevalue = 40;
			Time.timeScale = 0;
		}
	}

	/// <summary>
	/// The dot product is the cosine of the tilt from vertical. Below 0.2 the countdown runs, above
	/// it the countdown resets, and exactly 0.2 does neither. With the default 3, destroy1 is
	/// scheduled after about 2.8 s tipped, and again on every later frame while destroytime stays
	/// at or below 0.2.
	/// </summary>
	void Destroy() {

		if(Vector3.Dot (Vector3.up, transform.up) < 0.2) {
			destroytime -= Time.deltaTime;
		} else if(Vector3.Dot (Vector3.up, transform.up) > 0.2) {
			destroytime = 3;
		}
		if (destroytime <= 0.2) {
			Invoke ("destroy1", 0.1f);
		}
		
	}

	
	/// <summary>
	/// Unlike the Failed collision, this sets no PlayerPrefs flags and leaves audio and touch
	/// controls as they are.
	/// </summary>
	void destroy1()
	{
		graphics.failedmenu = true;
		Time.timeScale=0;

	}
	
	
	void OnGUI()
	{
		GUI.skin = NewGUI;
		
		
		// The timer is drawn as a button with a plain style, so it shows as text and its click
		// result is ignored.
		GUILayout.Button(" Time: " +(int)levelTime,titleStyletime);
		if((int)levelTime == 0) {
			graphics.failedmenu = true;
			displayGui = false;
			Time.timeScale = 0;
		}
		// These three buttons are only visuals and their click results are empty; driving comes
		// from the matching touch areas in Update.
		if(displayGui) {
			
			if (GUI.Button(new Rect(Screen.width * (.84f), Screen.height * (.75f), Screen.width * (.1f), Screen.height * (.2f)), string.Empty, NewGUI.customStyles[2])) {
			}
			
			if (GUI.Button(new Rect(Screen.width * (.7f), Screen.height * (.75f), Screen.width * (.1f), Screen.height * (.2f)), string.Empty, NewGUI.customStyles[0])) {
			}
			
			if (GUI.Button(new Rect(Screen.width * (.84f), Screen.height * (.5f), Screen.width * (.1f), Screen.height * (.2f)), string.Empty, NewGUI.customStyles[1])) {
			}
		}
		
		//pauseGame
		if (!graphics.failedmenu && !graphics.completemenu) {
			if (GUI.Button (new Rect (Screen.width * (.89f), Screen.height * (.04f), Screen.height * (0.13f), Screen.height * (0.13f)), string.Empty,NewGUI.customStyles[3])) {
				count_1 += 1;
				
				graphics.pausemenu = true;
				audio.Pause();
				PlayerPrefs.SetInt("SteeringWheel", 0);
				Time.timeScale = 0;
			}
			
			
		}
		
	}


	/// <summary>
	/// Works as an anti-roll bar on the rear axle. Travel is the share of suspension extended, 0
	/// when fully compressed and 1 when fully extended, and an airborne wheel counts as 1. With
	/// travelL 0.8, travelR 0.3 and AntiRoll 5000, 2500 pushes down on the left wheel and up on the
	/// right.
	/// </summary>
	public void FixedUpdate()
	{
		WheelHit wheelHitL;
		float travelL = 1.0f;
		float travelR = 1.0f;
		bool isGroundedL = WheelColRL.GetGroundHit(out wheelHitL);
		if (isGroundedL)
			travelL = (-WheelColRL.transform.InverseTransformPoint(wheelHitL.point).y - WheelColRL.radius) / WheelColRL.suspensionDistance;
		
		// The left hit point has already been read before this call overwrites wheelHitL.
		bool isGroundedR = WheelColRR.GetGroundHit(out wheelHitL);
		if (isGroundedR)
			travelR = (-WheelColRR.transform.InverseTransformPoint(wheelHitL.point).y - WheelColRR.radius) / WheelColRR.suspensionDistance;
		
		float antiRollForce = (travelL - travelR) * AntiRoll;
		
		if (isGroundedL)
			rigidbody.AddForceAtPosition (WheelColRL.transform.up * -antiRollForce, WheelColRL.transform.position);		
		if (isGroundedR)
			rigidbody.AddForceAtPosition (WheelColRR.transform.up *  antiRollForce, WheelColRR.transform.position);	
	}

	/// <summary>
	/// Divisor for the engine pitch in Update.
	/// </summary>
	public float MaxEngineRPM = 300f;
	public float MinEngineRPM = 100f;
	public float EngineRPM;
	public AudioClip EngineSound;

	/// <summary>
	/// Fetched in Start; null until then.
	/// </summary>
	Graphics graphics;
	public GameObject MainCam;
	public GameObject ReversCam;
}
