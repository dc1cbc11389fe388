/*
 * Plays the driving scene that BuildLevel makes, starting each test from build index 2, "level 1",
 * and uses the command words that Program.Run reads. Touches and keys are judged by wheel torques
 * and active cameras. The host-set rpm and ground depth are judged by mesh angles, pitch, drag and
 * anti-roll forces. The countdown, collisions, tipping and pause are judged by menus drawn, time
 * scale, PlayerPrefs and the ad holder.
 */
using UnityEngine;
using Xunit;

public class LevelTests : Play
{
	public LevelTests() => Do("load 2");

	[Fact]
	public void TouchAreasDriveBrakeAndReverse()
	{
		// y counts from the top, so this finger is at screen (1139, 108); wait 0.1 runs five 0.02
		// s frames.
		Do("down 0 1139 612", "wait 0.1");
		Assert.Equal(new float[] { 0, 0, 25, 25 }, Motor);
		Assert.True(On("MainCam"));
		Do("move 0 1139 430", "wait 0.1");
		Assert.Equal(new float[] { 40, 40, 40, 40 }, Brake);
		Assert.Equal(new float[] { 0, 0, 0, 0 }, Motor);
		Do("move 0 960 612", "wait 0.1");
		Assert.Equal(new float[] { 0, 0, -15, -15 }, Motor);
		Assert.Equal(new float[] { 0, 0, 0, 0 }, Brake);
		Assert.True(On("ReversCam"));
		Assert.False(On("MainCam"));
		Do("up 0", "wait 0.1");
		Assert.Equal(new float[] { 0, 0, 0, 0 }, Motor);
		// Space is held through five frames and released after them, and the next frame sees the
		// brake let go.
		Do("key space 0.1");
		Assert.Equal(new float[] { 40, 40, 40, 40 }, Brake);
		Do("wait 0.02");
		Assert.Equal(new float[] { 0, 0, 0, 0 }, Brake);
	}

	[Fact]
	public void WheelsEngineDragAndAntiRollFollowThePhysics()
	{
		Wheel("FL").steerAngle = 10;
		Do("ground RL 0.7", "rpm 150");
		var mesh = GameObject.Find("FL mesh").transform.localEulerAngles;
		// 18 is 150 rpm turned into degrees over one 0.02 s frame: 150 / 60 × 360 × 0.02.
		Assert.Equal(18, mesh.x, 3);
		Assert.Equal(10, mesh.y, 3);
		Assert.Equal(1.5f, Car<AudioSource>().pitch, 3);
		// Physics gives the car 150 / 60 × 2π × 0.4 ≈ 6.28 along z, and the expected drag is that
		// divided by 20, about 0.314.
		Assert.Equal(150 / 60f * 2 * MathF.PI * 0.4f / 20, Car<Rigidbody>().drag, 3);
		var forces = Car<Rigidbody>().forces;
		// RL's ground at 0.7 is deeper than the 0.6 of the other wheels, and the forces sit at the
		// rear wheels' x of -0.8 and 0.8.
		Assert.Equal(new[] { (-1250f, -0.8f), (1250f, 0.8f) }, forces.Select(f => (MathF.Round(f.force.y), f.position.x)));
	}

	[Fact]
	public void TimerCountsDownThenFails()
	{
		Assert.Equal(" Time: 59", Text(" Time"));
		Do("wait 58.9");
		Assert.False(Drawn("failminimenuBackground"));
		Do("wait 0.1");
		Assert.True(Drawn("failminimenuBackground"));
		Assert.Equal(0, Time.timeScale);
		Do("wait 1");
		Assert.Equal(" Time: 0", Text(" Time"));
	}

	[Fact]
	public void LevelTimeFollowsTheBuildIndex()
	{
		// These are build indices, so 6 is "level 5" and 16 is "level 15".
		foreach (var (level, shown) in new[] { (6, 59), (7, 69), (11, 69), (12, 89), (16, 89) })
		{
			Do("load " + level);
			Assert.Equal(" Time: " + shown, Text(" Time"));
		}
	}

	[Fact]
	public void HittingFailedOpensTheFailMenuAndTheAdOnce()
	{
		var said = Do("hit Failed", "wait 0.1");
		Assert.True(Drawn("failminimenuBackground"));
		Assert.Single(said.Split('\n'), l => l.Trim() == "ad holder on");
		Assert.Equal(0, PlayerPrefs.GetInt("gameover_ads"));
		Assert.Contains("level 2 \"level 1\" loaded", Do("tap 100 250"));
		Do("hit Failed");
		Assert.Contains("level 0 \"Menu\" loaded", Do("tap 100 420"));
	}

	[Fact]
	public void LyingTippedOverFails()
	{
		// Each tilt runs one frame, so each spell on its side lasts 2.72 s before the check.
		// Standing upright in between restarts the wait, and 3.02 s on its side fails.
		Do("tilt 90", "wait 2.7");
		Assert.False(Drawn("failminimenuBackground"));
		Do("tilt 0", "wait 0.1", "tilt 90", "wait 2.7");
		Assert.False(Drawn("failminimenuBackground"));
		Do("wait 0.3");
		Assert.True(Drawn("failminimenuBackground"));
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void FinishingStoresTheLevelAndOffersTheNext()
	{
		// Index 14 is "level 13"; index 16, the last level, offers the store link in place of a
		// next level.
		Do("load 14", "hit Finished", "wait 0.02");
		Assert.True(Drawn("completeminimenuBackground"));
		Assert.Equal(1, PlayerPrefs.GetInt("level13_clr"));
		Assert.True(On("ad holder"));
		Assert.Contains("level 15 \"level 14\" loaded", Do("tap 100 250"));
		Assert.Equal(1, PlayerPrefs.GetInt("level 13"));
		Do("load 16", "hit Finished", "wait 0.02");
		Assert.True(Drawn("Graphicgui[10]"));
		Assert.Contains("open https://play.google.com/store/apps/developer?id=", Do("tap 100 250"));
		Assert.Contains("level 16 \"level 15\" loaded", Do("tap 100 420"));
	}

	[Fact]
	public void PauseStopsTimeAndTheEngineUntilResume()
	{
		Assert.Contains("Car sound paused", Do("tap 1180 70"));
		Assert.True(Drawn("pauseminimenuBackground"));
		Assert.Equal(0, Time.timeScale);
		Assert.Contains("Car sound resumed", Do("tap 100 250", "wait 0.02"));
		Assert.Equal(1, Time.timeScale);
		Assert.False(Drawn("pauseminimenuBackground"));
		Assert.Contains("level 0 \"Menu\" loaded", Do("tap 1180 70", "tap 100 600"));
	}
}
