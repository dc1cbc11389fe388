/*
 * Drives a car from on-screen controls, runs a countdown and shows the pause, game-over and
 * level-complete panels. Update turns touches and mouse holds on GUITexture buttons into motor and
 * brake torque on four WheelColliders, and refreshes the speed and timer texts. It also tracks a
 * finger dragging a drawn steering wheel, whose angle becomes the front steer angle. The trigger
 * and collision callbacks raise flags, Update turns a crash or an expired timer into GameOver, and
 * OnGUI reads the three state flags, freezes time and draws panels whose buttons reload scenes.
 */
using UnityEngine;
using UnityEngine.UI;

public  class CanControlScript : MonoBehaviour
{
	public  bool IsPauseAd;
	/// <summary>
	/// On each pass that finds this set, Update writes the PlayerPrefs key "gameover_ads" and
	/// clears it, but the game-over check raises it again every frame while its condition holds.
	/// </summary>
	public bool IsGameOverAd;
	public bool IsLevelClearAd;
		


	public GUISkin skin;

	public AudioClip CarCrash;
	/// <summary>
	/// Set by hitting a "BoxOnwater" object and not reset in this class, so Update re-raises
	/// GameOver every frame afterwards.
	/// </summary>
	public bool Crashes;


	//Cameras Section...........
	public GameObject MainCam;
	public GameObject PessengerCam;
	public GameObject PessengerOutCam;

	//Wheels...
	public WheelCollider FL;
	public WheelCollider FR;
	public WheelCollider RL;
	public WheelCollider RR;

	public Text SpeedText;
	public Text Crashtxt;
	public Text Timertxt;

	//time in Minutes, Seconds, and Fraction of a Second........
	private int mins;
	private int secs;

	private int frac;

	/// <summary>
	/// Seconds left, reset to 120 in Start. A negative value means the time is up.
	/// </summary>
	public float GoalTimer;




	public Transform FL_Transform;
	public Transform FR_Transform;

	public Transform RL_Transform;
	public Transform RR_Transform;
	

	/// <summary>
	/// Derived as SteerWheelAngle / 20, so the default ±500 wheel range gives ±25 degrees at the
	/// front wheels.
	/// </summary>
	public float steerAngle;
	public float TopSpeed;
	public float ReverseTopSpeed;


	public float CurrentSpeed;
	public float mycurrentspeed;

	public GUITexture AccTexture;
	public GUITexture BrakeTexture;
	public GUITexture ReverseT;
	public GUITexture PauseT;


	/// <summary>
	/// Toggled by clicking ReverseT. It decides whether a mouse hold on AccTexture drives forward
	/// or backward.
	/// </summary>
	public bool Reverse;

	private bool DoorOpen;

	public Transform CoM;


	public Texture2D steeringWheelTexture; 
	
	
	public float SteerWheelSize = 256f; 
	/// <summary>
	/// Accumulated rotation of the drawn wheel in degrees, clamped to ±SteerMaxAngle, which springs
	/// back toward zero while untouched.
	/// </summary>
	private float SteerWheelAngle;
	public float SteerMaxAngle = 500f;
	public bool WheelTouched; 
	/// <summary>
	/// Kept in GUI coordinates, where y grows downward.
	/// </summary>
	private Rect SteerWheelRect; 
	/// <summary>
	/// Kept in screen coordinates, where y grows upward, so it can be compared directly with touch
	/// positions.
	/// </summary>
	private Vector2 SteerWheelCenter; 
	/// <summary>
	/// Unsigned angle from straight up to the steering finger on the previous frame. The drag is
	/// applied as a change from this value.
	/// </summary>
	private float SteerWheelTempAngle; 
	private Vector2 touchPos;
	
	bool LevelCompleted;
	bool GameOver;
	bool GamePaused;
	
	public Texture GPBG;
	public Texture LCBG;
	public Texture GOBG;
	
	bool DisableButtons;
	public Vector2 steeringWheelPivotPos = Vector2.zero; 
	
	
	public float WheelBackSpeed = 200;
	/// <summary>
	/// fingerId of the touch holding the wheel, or -1 before any grab.
	/// </summary>
	private int touchId = -1;




	void Start ()
	{
		// Time.timeScale is global and survives scene loads, and the panels set it to 0.
		Time.timeScale = 1f;
		TopSpeed = 80;
		GoalTimer = 120f;

		


		
		rigidbody.centerOfMass = new Vector3(0, 0.5f, 0); 
		WheelTouched = false; 
		// With size 256 the rect starts at x 26, and its bottom edge sits 40 px above the bottom
		// of the screen.
		SteerWheelRect = new Rect(SteerWheelSize-230f, Screen.height - SteerWheelSize-40f, SteerWheelSize, SteerWheelSize); 
		// For size 256 this gives centre x = 26 + 128 = 154 and y = 296 - 128 = 168 from the
		// screen bottom.
		SteerWheelCenter = new Vector2(SteerWheelRect.x + SteerWheelRect.width * 0.5f, Screen.height - SteerWheelRect.y - SteerWheelRect.height * 0.5f); 
		SteerWheelAngle = 0f; 
		

		
	}


	void Update ()
	{
		// Muted while the menu's "Sound Status" is "False".
		if (PlayerPrefs.GetString ("Sound Status") == "False") {
			// The panels in OnGUI overwrite this mute state while they are shown.
			audio.mute = true;
		} else {
			audio.mute = false;
		}


		if (IsGameOverAd) {
			PlayerPrefs.SetInt ("gameover_ads", 1);
			IsGameOverAd = false;
		}
		if (IsLevelClearAd) {
			PlayerPrefs.SetInt ("level_ads", 1);
			IsLevelClearAd = false;
			
		}
		

		// Example: 20 km/h gives pitch 2, and anything from 40 km/h up is capped at 3. Negative
		// reverse speeds drop the pitch below 1.
		audio.pitch = 1.0f + CurrentSpeed / 20;
		if (audio.pitch > 3)
			audio.pitch = 3;
		
		
	
		if (Input.GetKey (KeyCode.Escape)) {
			GamePaused = true;
			IsPauseAd  = true;
		}
		

		//Interface....

		GoalTimer -= Time.deltaTime;
		mins = (int)(GoalTimer / 60);         //minutes is seconds divided by 60, using int to round it off
		secs = (int)(GoalTimer % 60);         //take seconds and divide by 60 then take just the remainder; this is for instance 125 turns into 05
		frac = (int)(GoalTimer * 100 % 100);  //multiplying seconds by 100 gives 00.00 format
		// Example: 125.37 seconds left shows as 02:05:37.
		Timertxt.text = (string.Format ("{0:00}:{1:00}:{2:00}", mins, secs, frac));
		





		// Update still runs while time is frozen, but deltaTime is then 0, so the timer stops
		// counting down.
		if (GoalTimer<0||Crashes) {
			GameOver = true;
			IsGameOverAd = true;
		}
	
		
	

	

		// Holding A swaps the main camera for the passenger camera, and holding B swaps it for the
		// outside view.
		if (Input.GetKey (KeyCode.A)) {
			MainCam.SetActive (false);
			PessengerCam.SetActive (true);
		}


		if (Input.GetKey (KeyCode.B)) {
			MainCam.SetActive (false);
			PessengerOutCam.SetActive (true);
		}
		



		// 6 × radius approximates the circumference 2πr, and rpm × 60 / 1000 turns it into km/h.
		// Example: radius 0.4 and 500 rpm give 72. Backward rolling gives a negative speed.
		CurrentSpeed = 6 * FL.radius * FL.rpm * 60 / 1000;
		CurrentSpeed=Mathf.Round (CurrentSpeed);
		SpeedText.text = "Speed: " + CurrentSpeed.ToString () + " " +"km/h";
		

		




		steerAngle =   SteerWheelAngle/20 ;

		
		// Torque is 500 × deltaTime, so it shrinks with shorter frames. WheelCollider keeps the
		// last torque set, so a cut-off at TopSpeed holds until a new value is written.
		if (!Reverse) {
			if (Input.GetMouseButton (0) && AccTexture.HitTest (Input.mousePosition)&& !DisableButtons) {
				if (CurrentSpeed <= TopSpeed) {
					FL.motorTorque = 500 * Time.deltaTime;
					FR.motorTorque = 500 * Time.deltaTime;
					RL.motorTorque = 500 * Time.deltaTime;
					RR.motorTorque = 500 * Time.deltaTime;
					FL.brakeTorque =0 ;
					FR.brakeTorque =0 ;
					RL.brakeTorque =0 ;
					RR.brakeTorque =0 ;
					
				} else {
					FL.motorTorque = 0f;
					FR.motorTorque = 0f;
					RL.motorTorque = 0f;
					RR.motorTorque = 0f;
				}
			} 
		}
		else if (Input.GetMouseButton (0) && AccTexture.HitTest (Input.mousePosition)) {
			if (CurrentSpeed >ReverseTopSpeed) {
				FL.motorTorque = -500 * Time.deltaTime;
				FR.motorTorque = -500 * Time.deltaTime;
				RL.motorTorque = -500 * Time.deltaTime;
				RR.motorTorque = -500 * Time.deltaTime;
				FL.brakeTorque =0 ;
				FR.brakeTorque =0 ;
				RL.brakeTorque =0 ;
				RR.brakeTorque =0 ;
			} else {
				FL.motorTorque = 0f;
				FR.motorTorque = 0f;
				RL.motorTorque = 0f;
				RR.motorTorque = 0f;

			}
		} 
		
		
		// GetMouseButtonDown fires once per click, so one click flips the mode exactly once.
		if (Input.GetMouseButtonDown(0) && ReverseT.HitTest (Input.mousePosition)) {
			
			Reverse = !Reverse;
			
		}

		// Only the front wheels steer.
		FL.steerAngle = steerAngle;
		FR.steerAngle = steerAngle;

		
		
		// Spins each wheel mesh by rpm / 60 × 360 × deltaTime degrees. For example, 60 rpm over
		// 0.02 s turns it 7.2 degrees.
		FR_Transform.Rotate (FR.rpm / 60 * 360 * Time.deltaTime, 0, 0);
		FL_Transform.Rotate (FL.rpm / 60 * 360 * Time.deltaTime, 0, 0);

		RL_Transform.Rotate (RL.rpm / 60 * 360 * Time.deltaTime, 0, 0);
		RR_Transform.Rotate (RR.rpm / 60 * 360 * Time.deltaTime, 0, 0);


		// Keeps the spin on x, sets the yaw from steerAngle minus the current z, and zeroes z.
		FR_Transform.localEulerAngles = new Vector3 (FR_Transform.localEulerAngles.x, (steerAngle - FR_Transform.localEulerAngles.z), 0);
		FL_Transform.localEulerAngles = new Vector3 (FL_Transform.localEulerAngles.x, (steerAngle - FL_Transform.localEulerAngles.z), 0);




		
		// Only the Stationary phase applies drive or brake torque. A finger that moves on a button
		// leaves the torque from the last stationary frame in place.
		foreach (Touch touch in Input.touches) {
			if (touch.phase == TouchPhase.Began) {
				if (PauseT.HitTest (touch.position)) {
					GamePaused = true;
					IsPauseAd = true;
					
				}
				
			}
			// A held ReverseT touch drives backward whatever the Reverse flag says.
			if (touch.phase == TouchPhase.Stationary) {
				if (ReverseT.HitTest (touch.position)&& !DisableButtons) {
					if (CurrentSpeed > ReverseTopSpeed) {
						FL.motorTorque = -500 * Time.deltaTime;
						FR.motorTorque = -500 * Time.deltaTime;
						RL.motorTorque = -500 * Time.deltaTime;
						RR.motorTorque = -500 * Time.deltaTime;
						FL.brakeTorque =0 ;
						FR.brakeTorque =0 ;
						RL.brakeTorque =0 ;
						RR.brakeTorque =0 ;
					} else {
						FL.motorTorque = 0f;
						FR.motorTorque = 0f;
						RL.motorTorque = 0f;
						RR.motorTorque = 0f;
						
					}
					
				}
			} else if (touch.phase == TouchPhase.Ended) {
				if (ReverseT.HitTest (touch.position)) {
					FL.motorTorque = 0f;
					FR.motorTorque = 0f;
					RL.motorTorque = 0f;
					RR.motorTorque = 0f;
				}
			}
			
			if (touch.phase == TouchPhase.Stationary) {
				if (AccTexture.HitTest (touch.position)&& !DisableButtons) {
					if (CurrentSpeed <= TopSpeed) {
						FL.motorTorque = 500 * Time.deltaTime;
						FR.motorTorque = 500 * Time.deltaTime;
						RL.motorTorque = 500 * Time.deltaTime;
						RR.motorTorque = 500 * Time.deltaTime;
						FL.brakeTorque =0 ;
						FR.brakeTorque =0 ;
						RL.brakeTorque =0 ;
						RR.brakeTorque =0 ;
					} else {
						FL.motorTorque = 0f;
						FR.motorTorque = 0f;
						RL.motorTorque = 0f;
						RR.motorTorque = 0f;
						
					}
					
				}
			} else if (touch.phase == TouchPhase.Ended) {
				// Lifting off the accelerator leaves a light brake torque of 10, which acts as
				// rolling drag.
				if (AccTexture.HitTest (touch.position)) {
					FL.motorTorque = 0f;
					FR.motorTorque = 0f;
					RL.motorTorque = 0f;
					RR.motorTorque = 0f;
					FL.brakeTorque = 10;
					FR.brakeTorque = 10;
					RR.brakeTorque = 10;
					RL.brakeTorque = 10;
				}
			}
			
			
			// Releasing the brake zeroes the brake torque on all wheels, which also clears the
			// accelerator's drag of 10.
			if (touch.phase == TouchPhase.Stationary) {
				if (BrakeTexture.HitTest (touch.position)) {
					FL.brakeTorque = 100;
					FR.brakeTorque = 100;
					RL.brakeTorque = 100;
					RR.brakeTorque = 100;
					
				}
			} else if (touch.phase == TouchPhase.Ended) {
				if (BrakeTexture.HitTest (touch.position)) {
					FL.brakeTorque = 0;
					FR.brakeTorque = 0;
					RL.brakeTorque = 0;
					RR.brakeTorque = 0;
				}
				
			}
		}
		
		
		
		if (WheelTouched) { 
			foreach (Touch touch in Input.touches) { 
				// Only the finger that grabbed the wheel is followed. If it is not found, touchPos
				// keeps its last value.
				if (touch.fingerId == touchId) { 
					touchPos = touch.position; 
					if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) { 
						WheelTouched = false; 
					} 
				} 
			} 
			
			
			
			// Vector2.Angle is unsigned, from 0 to 180, so the direction of the turn is decided
			// below by which side of the centre the finger is on.
			float tempAngle = Vector2.Angle(Vector2.up, touchPos - SteerWheelCenter); 
			
		
			
			// The 20 px dead zone skips positions near the centre, where a small movement swings
			// the angle wildly.
			if (Vector2.Distance(touchPos, SteerWheelCenter) > 20f) { 
				// Example: a finger right of centre moving from 30 to 45 degrees adds 15, and the
				// same move on the left subtracts 15.
				if (touchPos.x > SteerWheelCenter.x) 
					SteerWheelAngle += (tempAngle - SteerWheelTempAngle); 
				else 
					SteerWheelAngle -= (tempAngle - SteerWheelTempAngle); 
			} 
			
			if (SteerWheelAngle > SteerMaxAngle) SteerWheelAngle = SteerMaxAngle; 
			else if (SteerWheelAngle < -SteerMaxAngle) SteerWheelAngle = -SteerMaxAngle; 
			
			// Stored so that the next frame adds only its own change.
			SteerWheelTempAngle = tempAngle; 
			

			
			
		} else { 
			foreach (Touch touch in Input.touches) { 
				if (touch.phase == TouchPhase.Began) { 
					// The touch y is flipped because the rect uses GUI coordinates.
					if (SteerWheelRect.Contains(new Vector2(touch.position.x, Screen.height - touch.position.y))) { 
						WheelTouched = true; 
						
						
						
						// Seeding the grab angle here makes the first dragged frame add no sudden
						// jump.
						SteerWheelTempAngle = Vector2.Angle(Vector2.up, touch.position - SteerWheelCenter); 
						touchId = touch.fingerId; 
						
					} 
				} 
			} 
			if (!Mathf.Approximately(0f, SteerWheelAngle)) 
			{ 
				// With the default 200, the wheel returns at 400 degrees per second, which is 8
				// degrees over 0.02 s. It snaps to 0 when the remaining angle is smaller than one
				// step.
				float deltaAngle = WheelBackSpeed * Time.deltaTime * 2f; 
				if (Mathf.Abs(deltaAngle) > Mathf.Abs(SteerWheelAngle)) 
				{ 
					SteerWheelAngle = 0f; 
				} 
				else 
				{ 
					if (SteerWheelAngle > 0) 
						SteerWheelAngle -= deltaAngle; 
					else 
						SteerWheelAngle += deltaAngle; 
				} 
			} 
		} 
		
		
		
	}




	void OnTriggerEnter(Collider box){




		if (box.collider.tag=="StartingPoint")
		{
			DoorOpen = true;
		}


		// Update writes "level_ads" on its next pass, and OnGUI shows the completion panel.
		if (box.collider.tag=="Finishline")
		{
			IsLevelClearAd = true;
			LevelCompleted = true;
		}








	}
	
	
	
	void OnTriggerExit(Collider box){









		
	}





	void OnCollisionEnter (Collision box)
	{
		
		
		// The crash sound plays once, and the next Update turns Crashes into GameOver.
		if (box.gameObject.collider.tag=="BoxOnwater")
		{
			audio.PlayOneShot(CarCrash);
			Crashes = true;
		}

	



	}//End Of OnCollissonEnter...

	void OnGUI(){

		// Buttons use skin.customStyles[1] through [8], so the skin needs at least nine custom
		// styles.
		GUI.skin = skin;

		// A timeScale of 0 freezes physics and the timer, but OnGUI keeps drawing and taking
		// clicks.
		if (GamePaused) {
		
			Time.timeScale =0;
			GUI.DrawTexture (new Rect (Screen.width * 0.3f, Screen.height * 0.1f, Screen.width * 0.5f, Screen.height * 0.7f), GPBG);
			

			if (GUI.Button (new Rect (Screen.width * 0.35f, Screen.height * 0.5f,Screen.width * 0.12f, Screen.height * 0.1f), string.Empty,skin.customStyles[1])) {

				Time.timeScale = 1;
				GamePaused = false;
				audio.mute =false;
		
		
		
		
				
				
				
			}
			// timeScale is reset before the reload because it carries over into the new scene.
			if (GUI.Button(new Rect (Screen.width * 0.5f, Screen.height * 0.5f,Screen.width * 0.12f, Screen.height * 0.1f), string.Empty,skin.customStyles[2])) {

				Time.timeScale = 1;
				GamePaused = false;
				Application.LoadLevel (Application.loadedLevel);
				audio.mute =false;
				

			}
			if (GUI.Button (new Rect (Screen.width * 0.65f, Screen.height * 0.5f,Screen.width * 0.12f, Screen.height * 0.1f), string.Empty,skin.customStyles[3])) {

				Time.timeScale = 1;
				GamePaused =false;
				audio.mute =false;
				Application.LoadLevel (0);
				

				
			}
			
			
		}
		if (GameOver) {
			audio.mute =true;
			
			Time.timeScale =0;
			GUI.DrawTexture (new Rect (Screen.width * 0.3f, Screen.height * 0.1f, Screen.width * 0.5f, Screen.height * 0.7f), GOBG);
			
			if (GUI.Button(new Rect (Screen.width * 0.4f, Screen.height * 0.5f,Screen.width * 0.12f, Screen.height * 0.1f), string.Empty,skin.customStyles[4])) {

				Time.timeScale = 1;
				GameOver = false;
				audio.mute =false;
				Application.LoadLevel (Application.loadedLevel);
				

			}
			if (GUI.Button(new Rect (Screen.width * 0.56f, Screen.height * 0.5f,Screen.width * 0.12f, Screen.height * 0.1f), string.Empty,skin.customStyles[5])) {

				Time.timeScale = 1;
				GameOver = false;
				audio.mute =false;
				Application.LoadLevel (0);
				

			}
			
			
			
		}
		
		// The first button loads the next build index, loadedLevel + 1, so a following scene must
		// exist in the build.
		if (LevelCompleted) {
			audio.mute =true;
			
			Time.timeScale =0;
			
			GUI.DrawTexture (new Rect (Screen.width * 0.3f, Screen.height * 0.1f, Screen.width * 0.5f, Screen.height * 0.7f), LCBG);
			
			if (GUI.Button(new Rect (Screen.width * 0.35f, Screen.height * 0.5f,Screen.width * 0.12f, Screen.height * 0.1f), string.Empty,skin.customStyles[6])) {

				Time.timeScale = 1;
				LevelCompleted = false;
				audio.mute =false;
				Application.LoadLevel (Application.loadedLevel+1);
				

				
			}
			if (GUI.Button(new Rect (Screen.width * 0.5f, Screen.height * 0.5f,Screen.width * 0.12f, Screen.height * 0.1f), string.Empty,skin.customStyles[7])) {

				Time.timeScale = 1;
				LevelCompleted = false;
				audio.mute =false;
				Application.LoadLevel (Application.loadedLevel);
				

			}
			if (GUI.Button(new Rect (Screen.width * 0.65f, Screen.height * 0.5f,Screen.width * 0.12f, Screen.height * 0.1f), string.Empty,skin.customStyles[8])) {

				Time.timeScale = 1;
				LevelCompleted = false;
				audio.mute =false;
				Application.LoadLevel (0);
				

			}
			
		}
		
		
		// The wheel is drawn only during play. GUI.matrix is restored afterwards so that the
		// rotation affects only the wheel texture.
		if (!GameOver && !GamePaused && !LevelCompleted){
			
			Matrix4x4 backupMatrix = GUI.matrix;
			// The wheel turns about the rect centre, shifted by steeringWheelPivotPos.
			GUIUtility.RotateAroundPivot(SteerWheelAngle, SteerWheelRect.center+steeringWheelPivotPos);
			GUI.DrawTexture(SteerWheelRect, steeringWheelTexture);
			GUI.matrix = backupMatrix;
		}
		
	}//End Of onGUI	



}
