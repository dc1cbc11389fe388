using UnityEngine;

public class BackgroundMusic : MonoBehaviour {
	public GameObject musicOff;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		// A missing "Music" key reads as 0, so musicOff also shows.
		if (PlayerPrefs.GetInt("Music") == 0) {
			musicOff.SetActive (true);
		} else {
			musicOff.SetActive (false);
		}
	}
}
