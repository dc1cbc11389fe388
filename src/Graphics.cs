/*
 * Draws the fail, complete and pause overlay menus with IMGUI, switched on by three public flags
 * that CarMovementScript sets on the same GameObject. Each menu covers the left 70% of the screen
 * and offers buttons to load scene 0 or reload the current scene. The complete and pause menus add
 * a third button: the next level, an external page once level 15 is cleared, or resume. Every GUI
 * pass that shows a menu writes SteeringWheel 0, and each button writes 1 before acting. Only
 * resume unfreezes time itself; the other buttons rely on the scene load, where
 * CarMovementScript.Start resets timeScale.
 */
using UnityEngine;

public class Graphics : MonoBehaviour {

	public bool failedmenu;
	public bool completemenu;
	public bool pausemenu;

	public Texture2D failminimenuBackground;
	public Texture2D completeminimenuBackground;
	public Texture2D pauseminimenuBackground;
	public GUISkin Graphicgui;

	private bool adds;

	void Start () {
		adds=false;
		failedmenu=false;
		completemenu=false;
		pausemenu=false;
	}
	void Update () {
		
	}

	public void callfunction(){

		failedmenu=true;


	}
	void OnGUI () {
		
		// Buttons index Graphicgui.customStyles, so the skin needs at least 11 custom styles for
		// the complete menu after level 15.
		GUI.skin = Graphicgui;


		// The flags are tested independently, so more than one menu can draw in one pass, each
		// later one on top.
		if(failedmenu == true){

			PlayerPrefs.SetInt("SteeringWheel", 0);
			adds=true;


			GUI.DrawTexture(new Rect(Screen.width * (0.00f), Screen.height * (0.00f), Screen.width * (0.70f) , Screen.height * (1f)), failminimenuBackground);
			
			if(GUI.Button( new Rect(Screen.width*(0.02f),Screen.height*(0.49f),Screen.width*(0.24f),Screen.height*(0.18f)),string.Empty,Graphicgui.customStyles[4]))
			{
				PlayerPrefs.SetInt("SteeringWheel",1);
				Application.LoadLevel(0);
			}
			if(GUI.Button( new Rect(Screen.width*(0.02f),Screen.height*(0.25f),Screen.width*(0.2f),Screen.height*(0.18f)),string.Empty,Graphicgui.customStyles[1]))
			{
				PlayerPrefs.SetInt("SteeringWheel",1);
				Application.LoadLevel(Application.loadedLevel);
				

				
			}
			
		}
		
		
		
		
		if(completemenu == true)
		{

			PlayerPrefs.SetInt("SteeringWheel", 0);



			GUI.DrawTexture(new Rect(Screen.width * (0.00f), Screen.height * (0.00f), Screen.width * (0.70f) , Screen.height * (1f)), completeminimenuBackground);
			if(GUI.Button( new Rect(Screen.width*(0.02f),Screen.height*(0.73f),Screen.width*(0.28f),Screen.height*(0.18f)),string.Empty,Graphicgui.customStyles[4]))
			{
				PlayerPrefs.SetInt("SteeringWheel",1);
				Application.LoadLevel(0);
			}
			if(GUI.Button( new Rect(Screen.width*(0.02f),Screen.height*(0.49f),Screen.width*(0.24f),Screen.height*(0.18f)),string.Empty,Graphicgui.customStyles[1]))
			{
				PlayerPrefs.SetInt("SteeringWheel",1);
				Application.LoadLevel(Application.loadedLevel);
			}

			// level15_clr is reset on every scene start and set by CarMovementScript.level_clr, so
			// this branch picks between the next-level button and the external link.
			if(PlayerPrefs.GetInt("level15_clr")==0){
				if(GUI.Button( new Rect(Screen.width*(0.02f),Screen.height*(0.25f),Screen.width*(0.2f),Screen.height*(0.18f)),string.Empty,Graphicgui.customStyles[2]))
				{
					PlayerPrefs.SetInt("SteeringWheel",1);
					PlayerPrefs.SetInt("levelclear",0);
					// Loads the next scene by build index.
					Application.LoadLevel(Application.loadedLevel + 1);
					PlayerPrefs.SetInt(Application.loadedLevelName,1);
				}
			}
			else if(PlayerPrefs.GetInt("level15_clr")==1){
					if(GUI.Button( new Rect(Screen.width*(0.02f),Screen.height*(0.25f),Screen.width*(0.2f),Screen.height*(0.18f)),string.Empty,Graphicgui.customStyles[10]))
					{
						PlayerPrefs.SetInt("SteeringWheel",1);
						PlayerPrefs.SetInt("levelclear",0);
						Application.OpenURL("https://play.google.com/store/apps/developer?id=Example%20Studio&hl=en");
					}
			}

			
		}

		// Pause is set from CarMovementScript.OnGUI, which also pauses audio and freezes time.
		if(pausemenu == true)
		{
			PlayerPrefs.SetInt("SteeringWheel", 0);
			

			GUI.DrawTexture(new Rect(Screen.width * (0.00f), Screen.height * (0.00f), Screen.width * (0.70f) , Screen.height * (1)), pauseminimenuBackground);
			
			if(GUI.Button( new Rect(Screen.width*(0.02f),Screen.height*(0.73f),Screen.width*(0.28f),Screen.height*(0.18f)),string.Empty,Graphicgui.customStyles[4]))
			{
				PlayerPrefs.SetInt("SteeringWheel",1);
				Application.LoadLevel(0);
			}
			if(GUI.Button( new Rect(Screen.width*(0.02f),Screen.height*(0.49f),Screen.width*(0.24f),Screen.height*(0.18f)),string.Empty,Graphicgui.customStyles[1]))
			{
				PlayerPrefs.SetInt("SteeringWheel",1);
				Application.LoadLevel(Application.loadedLevel);
				
			}
			if(GUI.Button( new Rect(Screen.width*(0.02f),Screen.height*(0.25f),Screen.width*(0.2f),Screen.height*(0.18f)),string.Empty,Graphicgui.customStyles[3]))
			{
				PlayerPrefs.SetInt("SteeringWheel",1);
				// Resume is the only button that restores timeScale to 1 without a scene load.
				audio.Play();
				pausemenu=false;
				Time.timeScale=1;
			}
			
		}

	}
}
