/*
 * Checks the level-17 steering scene through text commands: touches dragging the wheel, pedals,
 * the clock, crashes, the finish line, pausing and anti-roll forces. Each test gets a fresh boot
 * from Play, then loads the level, and reads back the drawn textures, wheel colliders, UI text and
 * printed lines.
 */
using UnityEngine;
using Xunit;

public class SteeringTests : Play
{
	public SteeringTests() => Do("load 17");

	static float WheelDrawnAt => Engine.drawn.Single(d => d.name == "steeringWheelTexture").rotation;

	[Fact]
	public void DraggingTheWheelSteersAndLettingGoCentresIt()
	{
		// The asserts tie 90 degrees of drawn wheel to 4.5 degrees of steer angle, a ratio of 20.
		Do("down 0 154 440", "move 0 266 552", "wait 0.02");
		Assert.Equal(90, WheelDrawnAt, 2);
		Assert.Equal(4.5f, Wheel("FL").steerAngle, 2);
		Assert.Equal(4.5f, Wheel("FR").steerAngle, 2);
		Do("up 0", "wait 0.1");
		// At 400 degrees a second, 0.1 s takes the wheel from 90 back to 50.
		Assert.Equal(50, WheelDrawnAt, 2);
	}

	[Fact]
	public void TheWheelStopsAt500AndReturnsAt400DegreesASecond()
	{
		Do("down 0 154 440");
		// The drag keeps circling the same points, so the wheel would turn past its 500-degree
		// stop without the clamp.
		foreach (var at in new[] { "266 552", "155 664", "42 552", "153 440", "266 552", "155 664", "42 552" })
			Do("move 0 " + at);
		Assert.Equal(500, WheelDrawnAt, 2);
		Do("up 0", "wait 0.5");
		// 500 minus 400 × 0.5 gives 300; the next 0.8 s would overshoot, but the assert expects
		// the wheel to stop at 0.
		Assert.Equal(300, WheelDrawnAt, 2);
		Do("wait 0.8");
		Assert.Equal(0, WheelDrawnAt);
	}

	[Fact]
	public void PedalsDriveBrakeAndReverseAndTheSpeedShows()
	{
		Do("rpm 100", "down 0 1190 580", "wait 0.1");
		Assert.Equal(new float[] { 10, 10, 10, 10 }, Motor);
		Assert.Equal("Speed: 14 km/h", GameObject.Find("SpeedText").GetComponent<UnityEngine.UI.Text>().text);
		Assert.Equal(1.7f, Car<AudioSource>().pitch, 3);
		Do("up 0");
		Assert.Equal(new float[] { 0, 0, 0, 0 }, Motor);
		// Releasing the drive pedal leaves a brake torque of 10 on every wheel.
		Assert.Equal(new float[] { 10, 10, 10, 10 }, Brake);
		Do("down 0 1050 610", "wait 0.1");
		Assert.Equal(new float[] { 100, 100, 100, 100 }, Brake);
		Do("up 0", "down 0 910 610", "wait 0.1");
		Assert.Equal(new float[] { -10, -10, -10, -10 }, Motor);
		Do("up 0", "down 0 1190 580");
		// Reverse stays selected, so the same drive press still gives negative torque.
		Assert.Equal(new float[] { -10, -10, -10, -10 }, Motor);
		Do("up 0", "key a");
		Assert.True(On("PessengerCam"));
		Assert.False(On("MainCam"));
		Do("key b");
		Assert.True(On("PessengerOutCam"));
	}

	[Fact]
	public void PedalsStopDrivingPastTopSpeedEitherWay()
	{
		Do("rpm 600", "down 0 1190 580", "wait 0.1");
		Assert.Equal(new float[] { 0, 0, 0, 0 }, Motor);
		Assert.Equal(3, Car<AudioSource>().pitch);
		// The same drive and reverse presses give no torque once rpm is past the limit either way.
		Do("up 0", "rpm -300", "down 0 910 610", "wait 0.1");
		Assert.Equal(new float[] { 0, 0, 0, 0 }, Motor);
	}

	[Fact]
	public void TheClockRunsOutIntoGameOver()
	{
		Do("wait 1");
		Assert.Equal("01:58:98", GameObject.Find("Timertxt").GetComponent<UnityEngine.UI.Text>().text);
		var said = Do("wait 119.1");
		Assert.True(Drawn("GOBG"));
		Assert.Equal(0, Time.timeScale);
		// Assert.Single requires the ad holder to switch on once, not every frame, over the long
		// wait.
		Assert.Single(said.Split('\n'), l => l.Trim() == "ad holder on");
		Assert.Contains("level 17 \"Steering\" loaded", Do("tap 580 396"));
	}

	[Fact]
	public void CrashingIntoABoxIsGameOver()
	{
		var said = Do("hit BoxOnwater", "wait 0.1");
		Assert.Contains("sound CarCrash", said);
		Assert.True(Drawn("GOBG"));
		Assert.True(On("ad holder"));
		Assert.Contains("level 0 \"Menu\" loaded", Do("tap 780 396"));
	}

	[Fact]
	public void TheFinishLineCompletesTheLevel()
	{
		var said = Do("enter Finishline", "wait 0.1");
		Assert.True(Drawn("LCBG"));
		Assert.True(Drawn("skin[6]") && Drawn("skin[7]") && Drawn("skin[8]"));
		Assert.Single(said.Split('\n'), l => l.Trim() == "ad holder on");
		Assert.Contains("level 17 \"Steering\" loaded", Do("tap 700 396"));
	}

	[Fact]
	public void EscapeOrThePauseTexturePauses()
	{
		Do("key escape");
		Assert.True(Drawn("GPBG"));
		Assert.Equal(0, Time.timeScale);
		Do("tap 520 396", "wait 0.02");
		Assert.False(Drawn("GPBG"));
		Assert.Equal(1, Time.timeScale);
		Do("tap 1220 60");
		Assert.True(Drawn("GPBG"));
		Assert.Contains("level 0 \"Menu\" loaded", Do("tap 900 396"));
	}

	[Fact]
	public void AntiRollBarsPushTheUnequalAxleApart()
	{
		Do("ground FL 0.7", "ground RR off", "wait 0.02");
		var forces = Car<Rigidbody>().forces.Select(f => (MathF.Round(f.force.y), f.position.x, f.position.z)).ToArray();
		// Forces come back in this order, with exact positions; the rounded y values must match.
		Assert.Equal(new[] { (-1250f, -0.8f, 1.3f), (1250f, 0.8f, 1.3f), (2500f, -0.8f, -1.3f) }, forces);
	}
}
