/*
 * Taps the menu scene, build index 0, at GUI coordinates and presses Escape, then checks the lines
 * said, the scene loaded, the PlayerPrefs keys written and which objects are on. The sound and
 * music choices made here are checked again in a level (index 2) and in the steering scene (index
 * 17).
 */
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
	[Fact]
	public void StartLoadsSelectionWithTheIndicatorAndAClick()
	{
		var said = Do("tap 1100 170");
		Assert.Equal(1, PlayerPrefs.GetInt("HideBanner1"));
		// The indicator and click lines come within the tap's frames, and the load line comes last
		// because loading waits for the end of a frame.
		Assert.Equal("activity indicator started (Large)\nsound btn_click\nlevel 1 \"Selection\" loaded\n", said.Replace("\r", ""));
		Assert.Equal("Selection", Application.loadedLevelName);
	}

	[Fact]
	public void ShareAndMoreGamesOpenTheirUrls()
	{
		Assert.Contains("open http://www.facebook.com/sharer/sharer.php?u=", Do("tap 1000 330"));
		Assert.Contains("open https://play.google.com/store/apps/developer?id=", Do("tap 1000 640"));
	}

	[Fact]
	public void HelpShowsFullScreenUntilTheNextTap()
	{
		Do("tap 1000 500", "wait 0.02");
		Assert.Equal(new Rect(0, 0, 1280, 720), Engine.drawn.Single(d => d.name == "helpText").rect);
		Assert.False(Drawn("mySkin[2]"));
		Do("tap 10 10", "wait 0.02");
		Assert.False(Drawn("helpText"));
		Assert.True(Drawn("mySkin[2]"));
	}

	[Fact]
	public void MusicButtonFlipsTheThreeKeysAndTheOverlays()
	{
		Assert.True(Drawn("mySkin[18]"));
		Assert.True(On("musicOff"));
		Assert.Contains("musicOff off", Do("tap 110 620", "wait 0.02"));
		// One button sets three keys together: a string, "True" or "False", and two ints, 1 or 0.
		Assert.Equal(("True", 1, 1), (PlayerPrefs.GetString("Music On"), PlayerPrefs.GetInt("Music"), PlayerPrefs.GetInt("my_music")));
		Assert.True(Drawn("mySkin[17]"));
		Do("tap 110 620", "wait 0.02");
		Assert.Equal(("False", 0, 0), (PlayerPrefs.GetString("Music On"), PlayerPrefs.GetInt("Music"), PlayerPrefs.GetInt("my_music")));
		Assert.True(On("musicOff"));
		Do("load 2");
		Assert.True(On("musicOff"));
		// Setting the key directly, with no menu tap, is enough for the level's musicOff to turn
		// off in the next frame.
		PlayerPrefs.SetInt("Music", 1);
		Do("wait 0.02");
		Assert.False(On("musicOff"));
	}

	[Fact]
	public void SoundStatusSilencesClicksAndBothCars()
	{
		Assert.Equal("True", PlayerPrefs.GetString("Sound Status"));
		Do("load 17", "wait 0.1");
		Assert.False(Car<AudioSource>().mute);
		Assert.Contains("sound CarCrash\n", Do("hit BoxOnwater").Replace("\r", ""));
		Do("load 0", "tap 240 620");
		Assert.Equal("False", PlayerPrefs.GetString("Sound Status"));
		// With sound off, a click no longer says any sound line.
		Assert.DoesNotContain("sound", Do("tap 1000 330"));
		Do("load 2");
		Assert.Equal(0, Car<AudioSource>().volume);
		Do("load 17");
		Assert.True(Car<AudioSource>().mute);
	}

	[Fact]
	public void EscapeOpensTheQuitDialog()
	{
		Do("key escape");
		Assert.True(Drawn("mySkin[14]"));
		Do("key escape");
		Assert.False(Drawn("mySkin[14]"));
		Do("key escape", "tap 100 460", "wait 0.02");
		Assert.True(Drawn("mySkin[2]"));
		Do("key escape");
		Assert.Contains("open https://play.google.com/store/apps/details?id=com.example.otherapp", Do("tap 600 370"));
		Assert.Contains("quit", Do("tap 100 280"));
		Assert.True(Application.quitting);
	}
}
