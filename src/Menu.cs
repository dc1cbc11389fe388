/*
 * Drives a start-screen menu drawn with immediate-mode GUI, with settings kept in PlayerPrefs
 * between sessions. Start normalises the sound flag and resets the banner flag, Update handles
 * Escape and keeps the musicOff object in step with the "my_music" key every frame, and OnGUI
 * draws one of three views from the isQuit, isMainMenu and cradiet flags. Every button plays the
 * click clip only while "Sound Status" reads "True". The assigned skin must hold custom styles at
 * indices 1 to 5, 7 and 14 to 20.
 */
using UnityEngine;

public class Menu : MonoBehaviour
{
    /// <summary>
    /// Shows the main button panel; it is cleared while the help overlay is up.
    /// </summary>
    bool isMainMenu = true;
    /// <summary>
    /// When true, OnGUI draws helpText over the whole screen until any key is pressed.
    /// </summary>
    public bool cradiet = false;
    public GUISkin mySkin;
    public AudioClip btn_click;
    /// <summary>
    /// Toggled by Escape; when true, the exit panel replaces both the menu and the help overlay.
    /// </summary>
    public bool isQuit = false;
    public bool Set_Bool = false;

    public bool isMainMenuHelp = false;
    public GameObject musicOff;

    public Texture helpText;
    public bool LoadAds = false;

    void Start()
    {
        // Cleared on every menu load; the Play button sets it back to 1 just before the Selection
        // scene loads.
        PlayerPrefs.SetInt("HideBanner1", 0);

        cradiet = false;

        // A missing key reads as 0, so on first run musicOff is shown, though Update overwrites
        // this from "my_music" on every frame.
        if (PlayerPrefs.GetInt("my_music_start") == 0)
        {
            musicOff.SetActive(true);
        }

        // Any value except "False" becomes "True", so a missing key (read as an empty string)
        // turns sound on by default.
        if (PlayerPrefs.GetString("Sound Status") == "False")
        {
			PlayerPrefs.SetString("Sound Status","False");
            PlayerPrefs.Save();
        }
        else
        {
			PlayerPrefs.SetString("Sound Status","True");
            PlayerPrefs.Save();
        }
    }

    void Update()
    {
        // Each press flips the flag, so Escape both opens and closes the exit panel; cradiet is
        // left alone, so the help overlay reappears after closing.
        if (Input.GetKeyDown (KeyCode.Escape) ) {
			isQuit = !isQuit;
			if (PlayerPrefs.GetString ("Sound Status") == "True") {
				audio.PlayOneShot (btn_click, 20);
			}
		}

        // Runs every frame, so the music toggle only needs to write "my_music" for musicOff to
        // follow.
        if (PlayerPrefs.GetInt("my_music") == 0)
        {
            musicOff.SetActive(true);
        }
        else
        {
            musicOff.SetActive(false);
        }
    }

    void OnGUI()
    {
        if (!isQuit)
        {
            if (isMainMenu)
            {
				// Sizes are fractions of the screen: on 1920x1080 this panel starts at x=1152 and
				// is 768 wide and 1080 tall.
				GUI.Box(new Rect(Screen.width * 0.6f, Screen.height * 0f, Screen.width * 0.4f, Screen.height * 1f), string.Empty, mySkin.customStyles[1]);
                

                if (GUI.Button(new Rect(Screen.width * 0.75f, Screen.height * 0.15f, Screen.width * 0.24f, Screen.height * 0.18f), string.Empty, mySkin.customStyles[2]))
                {
                    // Set before the scene change and read elsewhere; Start resets it when the
                    // menu loads again.
                    PlayerPrefs.SetInt("HideBanner1", 1);

                    // Starts the device's loading spinner before the blocking level load.
                    Load();
                    Application.LoadLevel("Selection");

                    if (PlayerPrefs.GetString("Sound Status") == "True")
                    {
                        audio.PlayOneShot(btn_click, 20);
                    }
                }
              
                if (GUI.Button(new Rect(Screen.width * 0.71f, Screen.height * 0.37f, Screen.width * 0.28f, Screen.height * 0.18f), string.Empty, mySkin.customStyles[3]))
                {

                    Application.OpenURL("http://www.facebook.com/sharer/sharer.php?u=https://play.google.com/store/apps/details?id=com.example.sharedapp&hl=en");

                    if (PlayerPrefs.GetString("Sound Status") == "True")
                    {
                        audio.PlayOneShot(btn_click, 20);
                    }
                }
              
                if (GUI.Button(new Rect(Screen.width * 0.67f, Screen.height * 0.6f, Screen.width * 0.32f, Screen.height * 0.18f), string.Empty, mySkin.customStyles[4]))
                {
                    cradiet = true;
                    // Hides the menu in the same pass, so the help overlay below draws alone from
                    // this frame on.
                    isMainMenu = false;

                    if (PlayerPrefs.GetString("Sound Status") == "True")
                    {
                        audio.PlayOneShot(btn_click, 20);
                    }
                }
                if (GUI.Button(new Rect(Screen.width * 0.63f, Screen.height * 0.8f, Screen.width * 0.36f, Screen.height * 0.18f), string.Empty, mySkin.customStyles[5]))
                {
                    Application.OpenURL("https://play.google.com/store/apps/developer?id=Example%20Studio&hl=en");
                    if (PlayerPrefs.GetString("Sound Status") == "True")
                    {
                        audio.PlayOneShot(btn_click, 20);
                    }
                }

                // MusicOn

                string MusicOnOff = PlayerPrefs.GetString("Music On");

                // The three keys written below are kept in step: "Music On" picks the button
                // drawn, "my_music" drives musicOff in Update, and "Music" is set alongside them.
                if (MusicOnOff == "True")
                {

                    // Height uses Screen.width as well, keeping the button square: 0.08 of a 1920
                    // width gives 153.6 by 153.6 pixels.
                    if (GUI.Button(new Rect(Screen.width * 0.05f, Screen.height * 0.8f, Screen.width * 0.08f, Screen.width * 0.08f), string.Empty, mySkin.customStyles[17]))
                    {
                        PlayerPrefs.SetString("Music On", "False");
                        PlayerPrefs.Save();

                        musicOff.SetActive(true);

                        PlayerPrefs.SetInt("Music", 0);
                        PlayerPrefs.Save();

                        PlayerPrefs.SetInt("my_music", 0);
                        PlayerPrefs.Save();

                        if (PlayerPrefs.GetString("Sound Status") == "True")
                        {
                            audio.PlayOneShot(btn_click, 20);
                        }
                    }
                }
                else
                {
                    if (GUI.Button(new Rect(Screen.width * 0.05f, Screen.height * 0.8f, Screen.width * 0.08f, Screen.width * 0.08f), string.Empty, mySkin.customStyles[18]))
                    {
                        PlayerPrefs.SetString("Music On", "True");
                        PlayerPrefs.Save();

                        musicOff.SetActive(false);

                        PlayerPrefs.SetInt("Music", 1);
                        PlayerPrefs.Save();

                        PlayerPrefs.SetInt("my_music", 1);
                        PlayerPrefs.Save();

                        if (PlayerPrefs.GetString("Sound Status") == "True")
                        {
                            audio.PlayOneShot(btn_click, 20);
                        }
                    }
                }
                // SoundOnOff

                string SoundOnOff = PlayerPrefs.GetString("Sound Status");

                if (SoundOnOff == "True")
                {

                    if (GUI.Button(new Rect(Screen.width * 0.15f, Screen.height * 0.8f, Screen.width * 0.08f, Screen.width * 0.08f), string.Empty, mySkin.customStyles[19]))
                    {
                        // The check below reads the new value "False", so turning sound off plays
                        // no click.
                        PlayerPrefs.SetString("Sound Status", "False");
                        PlayerPrefs.Save();

                        if (PlayerPrefs.GetString("Sound Status") == "True")
                        {
                            audio.PlayOneShot(btn_click, 20);
                        }
                    }
                }
                else
                {
                    if (GUI.Button(new Rect(Screen.width * 0.15f, Screen.height * 0.8f, Screen.width * 0.08f, Screen.width * 0.08f), string.Empty, mySkin.customStyles[20]))
                    {
                        // Written before the check, so turning sound on does play the click.
                        PlayerPrefs.SetString("Sound Status", "True");
                        PlayerPrefs.Save();
                        
                        if (PlayerPrefs.GetString("Sound Status") == "True")
                        {
                            audio.PlayOneShot(btn_click, 20);
                        }
                    }
                }



            }

            if (cradiet)
            {
				GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), helpText);
				// Input.anyKeyDown is polled inside OnGUI, so any key or touch closes the overlay
				// and restores the menu.
				if (Input.anyKeyDown) {
					cradiet = false;
					isMainMenu = true;

					if (PlayerPrefs.GetString ("Sound Status") == "True") {

						audio.PlayOneShot (btn_click, 20);
                    
					}

				}



            }
          
        }
        else
        {
            // Covers the left 70% of the screen; the menu is not drawn while this is up.
            GUI.Box(new Rect(Screen.width * 0, Screen.height * 0 , Screen.width * 0.7f, Screen.height * 1), string.Empty, mySkin.customStyles[14]);
            if (GUI.Button(new Rect(Screen.width * 0.01f, Screen.height * 0.3f, Screen.width * 0.22f, Screen.height * 0.18f), string.Empty, mySkin.customStyles[15]))
            {
                // The click is queued after the quit request, so it may not be heard before the
                // app closes.
                Application.Quit();
                if (PlayerPrefs.GetString("Sound Status") == "True")
                {
                    audio.PlayOneShot(btn_click, 20);
                }

            }
            if (GUI.Button(new Rect(Screen.width * 0.01f, Screen.height * 0.55f, Screen.width * 0.255f, Screen.height * 0.18f), string.Empty, mySkin.customStyles[16]))
            {
                // Returns to whichever view was showing before, since isMainMenu and cradiet are
                // unchanged.
                isQuit = false;

                if (PlayerPrefs.GetString("Sound Status") == "True")
                {
                    audio.PlayOneShot(btn_click, 20);
                }
            }
            

            if (GUI.Button(new Rect(Screen.width * 0.32f, Screen.height * 0.27f, Screen.width * 0.4f, Screen.height * 0.5f), string.Empty, mySkin.customStyles[7]))
            {
				Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.otherapp&hl=en");

                if (PlayerPrefs.GetString("Sound Status") == "True")
                {
                    audio.PlayOneShot(btn_click, 20);
                }
            }

        }
    }

    /// <summary>
    /// Shows a large Android-style activity indicator through Handheld; nothing here stops it, so
    /// it stays up through the Selection load.
    /// </summary>
    void Load()
    {
        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
        Handheld.StartActivityIndicator();
    }
}
