using UnityEngine;

/// <summary>
/// Each frame polls PlayerPrefs flags; any code setting either flag to 1 causes one showing of the
/// ad holder.
/// </summary>
public class adcaller : MonoBehaviour {

	public GameObject adsCaller;
 void Start(){
		adsCaller.SetActive(false);
	
		}
		void Update(){
		
		// show the ad after a game over, then clear the flag
		if (PlayerPrefs.GetInt("gameover_ads")== 1)
		{
			// Clearing the flag stops the same event reactivating the holder on the next frame.
			adsCaller.SetActive(true);
			PlayerPrefs.SetInt("gameover_ads",0);
		}
		
		// show the ad after a finished level, then clear the flag
									
		if (PlayerPrefs.GetInt("level_ads")==1)
		{
			adsCaller.SetActive(true);
			PlayerPrefs.SetInt("level_ads",0);
		}
	}
}
