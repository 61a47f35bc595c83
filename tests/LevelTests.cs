/*
 * Runs the parking levels through the host's text commands and checks the effects on named scene
 * objects, PlayerPrefs and what the last frame drew. Each test loads a scene, advances frames,
 * then reads components through Get by object name, so those names must exist in the loaded scene.
 * Touch coordinates count from the bottom left, and the expected torques, pitches and scores are
 * worked from gear ratios and elapsed frames. PlayerPrefs and the engine outlive a test, so a test
 * that depends on a stored value sets it first.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelStartTests : HostTest
{
	[Fact]
	public void LevelStartsWithTimeSoundEngineHudAndCameras()
	{
		// Sound saved as 0 should leave the listener paused; the pause is cleared first so that
		// the assertion can only pass if the level sets it.
		PlayerPrefs.SetInt("sound", 0);
		AudioListener.pause = false;
		Run("scene 1", "frames 2");

		// With a 60 second limit the text already reads one second less, and the seconds are not
		// split into minutes.
		Assert.Equal("00:59", Get<GUIText>("TimeText").text);
		Assert.Equal("francen", Get<GUIText>("TimeText").font.name);
		Assert.Equal("time", Get<GUITexture>("TimeTexture").texture.name);
		Assert.True(AudioListener.pause);
		Assert.True(Get<AudioSource>("StartEngineAudioSource").isPlaying);

		Transform camera = Get<Transform>("Main Camera");
		// The camera should sit 4 up and 10 back and look at the origin: (0, -4, -10) divided by
		// its length √116 ≈ 10.770 gives (0, -0.3714, -0.9285).
		AssertNear(new Vector3(0, 4, 10), camera.position);
		AssertNear(new Vector3(0, -0.3714f, -0.9285f), camera.forward);
		Assert.False(Get<Transform>("MirrorCamera").gameObject.activeSelf);
		// A perspective matrix's [0, 0] entry is positive, so a negative one means the mirror
		// camera's image is flipped left to right.
		Assert.True(Get<Camera>("MirrorCamera").projectionMatrix[0, 0] < 0);
	}

	[Fact]
	public void TimeLimitIsNinetySecondsFromLevelThirteenToFourteenAndTwentyOneOn()
	{
		Run("scene 13", "frames 2");
		// A 90 second limit shows as 00:89, not 01:29, because the seconds are never split into
		// minutes.
		Assert.Equal("00:89", Get<GUIText>("TimeText").text);
		Run("scene 15", "frames 2");
		Assert.Equal("00:59", Get<GUIText>("TimeText").text);
		Run("scene 24", "frames 2");
		Assert.Equal("00:89", Get<GUIText>("TimeText").text);
	}
}

/// <summary>
/// Each press, move and release names a finger id, and the scripts are expected to follow every
/// finger on its own.
/// </summary>
public class TouchDrivingTests : HostTest
{
	// Touches are from the bottom left: accelerator (740, 80), brake (630, 60), gear toggle
	// (720, 200); the steering wheel's centre is at (116, 120.8).

	[Fact]
	public void AcceleratorGearToggleBrakeAndSteeringWheel()
	{
		Run("scene 1", "frames 1", "down 1 740 80", "frames 2");
		WheelCollider front = Get<WheelCollider>("FrontLeftWheel");
		// With the car still, first gear's ratio 4.31 applies, so 800 / 4.31 ≈ 185.6 torque is
		// expected on the front wheel.
		Assert.Equal(800 / 4.31f, front.motorTorque, 3);
		Assert.Contains("accel-on", Drawn());

		// One press and release of the gear toggle selects reverse, and the same accelerator touch
		// then gives the torque negated.
		Run("up 1", "down 2 720 200", "up 2", "down 1 740 80", "frames 3");
		Assert.Contains("reverse", Drawn());
		Assert.Equal(-800 / 4.31f, front.motorTorque, 3);

		// Finger 1 is lifted before the brake is pressed so that only braking is active: 1000 on
		// every wheel, with the back lights shown.
		Run("up 1", "down 3 630 60", "frames 1");
		Assert.All(new[] { "FrontLeftWheel", "FrontRightWheel", "BackLeftWheel", "BackRightWheel" },
			wheel => Assert.Equal(1000, Get<WheelCollider>(wheel).brakeTorque));
		Assert.True(Get<Transform>("BackLights").gameObject.activeSelf);
		Assert.Contains("brakes-on", Drawn());

		// The finger lands 80 above the wheel's centre and moves to 80 right and 10 below it; the
		// angle between (0, 80) and (80, -10) is acos(-800 / (80 × 80.62)) ≈ 97.125 degrees.
		Run("up 3", "down 4 116 200.8", "frames 1", "move 4 196 110.8", "frames 2");
		// The wheels steer 15 degrees for 125 degrees of wheel turn, so 97.125 degrees gives 15 ×
		// 97.125 / 125 ≈ 11.66.
		Assert.Equal(15 * 97.125f / 125, front.steerAngle, 0.01f);
		Assert.Equal(97.125f, Engine.drawn.Single(d => d.what == "Steering").angle, 0.01f);
	}

	[Fact]
	public void ControlIsKeptFromWhereTheFingerLandedAndTheGearFlipsOncePerTouch()
	{
		// Sliding the finger from the accelerator onto the brake must keep it as the accelerator,
		// so no brake torque is applied.
		Run("scene 1", "frames 1", "down 1 740 80", "frames 1", "move 1 630 60", "frames 2");
		PlayerCar_Script car = Get<PlayerCar_Script>("Car");
		Assert.True(car.ForwardButtonPressed);
		Assert.False(car.BrakeButtonPressed);
		Assert.Equal(0, car.FrontLeftWheel.brakeTorque);

		// The gear starts in park; one touch flips it off, and holding that touch for five frames
		// must not flip it again.
		Run("down 2 720 200", "frames 5");
		Assert.False(car.isParkingGear);
		// Only a fresh touch flips the gear back to park.
		Run("up 2", "frames 1", "down 2 720 200", "frames 1");
		Assert.True(car.isParkingGear);
	}

	[Fact]
	public void ReleaseClearsOnlyWhatThatFingerSet()
	{
		// Finger 1 accelerates and finger 3 brakes together; lifting finger 1 must clear forward
		// drive and leave the brake held.
		Run("scene 1", "frames 1", "down 1 740 80", "down 3 630 60", "frames 1", "up 1", "frames 3");
		PlayerCar_Script car = Get<PlayerCar_Script>("Car");
		Assert.False(car.ForwardButtonPressed);
		Assert.Equal(0, car.FrontLeftWheel.motorTorque);
		Assert.True(car.BrakeButtonPressed);

		Run("up 3", "frames 2");
		Assert.False(car.BrakeButtonPressed);
		Assert.Equal(0, car.FrontLeftWheel.brakeTorque);
		Assert.False(Get<Transform>("BackLights").gameObject.activeSelf);
	}

	[Fact]
	public void SteeringWheelIsClampedAndReturnsExactlyToCentre()
	{
		// Quarter turns clockwise round the wheel, six of them: about 535 degrees.
		Run("scene 1", "frames 1", "down 4 115 200.8", "frames 1");
		// Every quarter turn gets its own frame so that each step is counted as a small turn.
		foreach (string point in new[] { "196 120.8", "117 40.8", "36 120.8", "115 200.8", "196 120.8", "117 40.8" })
			Run("move 4 " + point, "frames 1");
		Run("frames 1");
		PlayerCar_Script car = Get<PlayerCar_Script>("Car");
		// The total turn is clamped at 500 degrees.
		Assert.Equal(500, car.rotAngle);

		// After release the wheel must come back to exactly 0, with no small remainder, and the
		// steering and drawn angle with it.
		Run("up 4", "frames 100");
		Assert.Equal(0, car.rotAngle);
		Assert.Equal(0, car.xAxis);
		Assert.Equal(0, car.FrontLeftWheel.steerAngle);
		Assert.Equal(0, Engine.drawn.Single(d => d.what == "Steering").angle);
	}
}

public class GearboxTests : HostTest
{
	[Fact]
	public void GearAndEnginePitchFollowTheRearWheels()
	{
		// At rpm 1000 second gear (2.71) is expected, giving 800 / 2.71 ≈ 295.2 torque.
		Run("scene 1", "frames 1", "down 1 740 80", "rpm 1000", "frames 2");
		Assert.Equal(800 / 2.71f, Get<WheelCollider>("FrontLeftWheel").motorTorque, 3);
		Assert.Equal(2, Get<AudioSource>("Car").pitch);

		Run("rpm 10", "frames 1");
		// At rpm 10 the gear is back to first: 10 × 4.31 / 3000 × 20 + 1 ≈ 1.287.
		Assert.Equal(10 * 4.31f / 3000 * 20 + 1, Get<AudioSource>("Car").pitch, 4);
	}

	[Fact]
	public void GearChangesOnlyAtMaximumOrMinimumRpmAndOnlyToAGearThatQualifies()
	{
		// Paused, the GUI no longer puts the gear back to the first each frame.
		Run("scene 1", "frames 1", "tap 30 110", "frames 1", "down 1 740 80", "frames 1");
		WheelCollider front = Get<WheelCollider>("FrontLeftWheel");
		// Each rpm is applied for one frame and the torque shows the ratio chosen: 1000 moves up
		// to 2.71, 300 drops back to 4.31, 2000 reaches 1.41, and both 5000 and 100 keep 1.41.
		foreach ((string rpm, float ratio) in new[] { ("1000", 2.71f), ("300", 4.31f), ("2000", 1.41f), ("5000", 1.41f), ("100", 1.41f) })
		{
			Run("rpm " + rpm, "frames 1");
			Assert.Equal(800 / ratio, front.motorTorque, 3);
		}
	}
}

public class CountdownParkingCrashTests : HostTest
{
	[Fact]
	public void CountdownRunsOutIntoTheTimeOverDialog()
	{
		PlayerPrefs.SetInt("ad", 0);
		// The expected numbers assume 50 frames a second: 1010 frames is 20.2 s, and 60 − 20.2 =
		// 39.8 shows as 00:39.
		Run("scene 1", "frames 1010");
		Assert.Equal("00:39", Get<GUIText>("TimeText").text);

		Run("frames 2000");
		Assert.Contains("failed-frame", Drawn());
		Assert.True(Get<Rigidbody>("Car").isSleeping);
		// The failed dialog is expected to raise the stored ad count from 0 to 4 and put the car
		// to sleep.
		Assert.Equal(4, PlayerPrefs.GetInt("ad"));

		// The retry button is expected to request a reload of the same level.
		Assert.Contains("LoadLevel Level1", Run("frames 60", "tap 400 200", "frames 1"));
	}

	[Fact]
	public void ParkingCompletesTheLevelWithScoreUnlockStarsAndButtons()
	{
		PlayerPrefs.SetInt("LockedLevel2", 0);
		// Parking after 100 frames, 2 s, leaves 58 of scene 2's 60 seconds, which becomes the
		// saved score.
		Run("scene 2", "frames 100", "place Car 10 0 20", "frames 1");
		Assert.Equal(58, PlayerPrefs.GetInt("Level2"));
		Assert.Equal(1, PlayerPrefs.GetInt("LockedLevel2"));

		// The completed dialog is expected about 150 frames after parking, with all three stars at
		// full alpha for a score of 58.
		Run("frames 150");
		Assert.Contains("completed-frame", Drawn());
		Assert.Equal(3, Engine.drawn.Count(d => d.what == "StarActive" && d.alpha == 1));
		// The next-level button changes the loaded level at once, while the buttons below are
		// checked through the load they print.
		Run("tap 400 230", "frames 1");
		Assert.Equal("Level3", Application.loadedLevelName);

		Assert.Contains("LoadLevel Level3", Run("frames 1", "hit win", "frames 60", "tap 400 300", "frames 1"));
		Assert.Contains("LoadLevel MainMenu", Run("frames 1", "hit win", "frames 60", "tap 400 370", "frames 1"));
	}

	[Theory]
	[InlineData(10.79, 20.79, 0, true)]
	[InlineData(10.81, 20, 0, false)]
	[InlineData(10, 19.19, 0, false)]
	[InlineData(10, 20, -0.0002, true)]
	[InlineData(10, 20, 0.0004, false)]
	public void ParkedMeansWithinPointEightOnXAndZAndAlmostStillOnZ(double x, double z, double velocityZ, bool parked)
	{
		// The target is (10, 20): 10.79 and 20.79 are within 0.8, while 10.81 and 19.19 are not; a
		// z velocity of -0.0002 still counts as parked but 0.0004 does not.
		Run("scene 1", "frames 1", $"place Car {x} 0 {z}", $"velocity 0 0 {velocityZ}", "frames 2");
		Assert.Equal(parked, Drawn().Contains("completed-frame"));
	}

	[Theory]
	[InlineData(460, 3)]
	[InlineData(1460, 2)]
	[InlineData(2460, 1)]
	[InlineData(2510, 0)]
	public void StarsForScoresOfFiftyThirtyAndTen(int framesBeforeParking, int stars)
	{
		// At 50 frames a second the scores are 50.8, 30.8, 10.8 and 9.8 seconds left, so the
		// thresholds 50, 30 and 10 give 3, 2, 1 and 0 stars.
		Run("scene 1", "frames " + framesBeforeParking, "place Car 10 0 20", "frames 150");
		Assert.Equal(stars, Engine.drawn.Count(d => d.what == "StarActive" && d.alpha == 1));
	}

	[Fact]
	public void RedBlockShowsTheCrashDialogWhoseMainMenuWorks()
	{
		PlayerPrefs.SetInt("ad", 0);
		// Hits 80 frames (1.6 s) apart each cost a chance, so three of them end the level.
		Run("scene 1", "frames 80", "hit RedBlock", "frames 80", "hit RedBlock", "frames 80", "hit RedBlock", "frames 60");
		Assert.Contains("failed-frame", Drawn());
		Assert.Equal(4, PlayerPrefs.GetInt("ad"));

		Run("tap 400 280", "frames 1");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void EachCountedHitTakesOneOfThreeChancesAtMostOncePerOneAndAHalfSeconds()
	{
		PlayerPrefs.SetInt("ad", 0);
		// A hit 50 frames into the level costs nothing: the 1.5 second wait also counts from the
		// start.
		Run("scene 1", "frames 50", "hit RedBlock", "frames 1");
		PlayerCar_Script car = Get<PlayerCar_Script>("Car");
		Assert.Equal(3, car.TotalChance);

		// The hit 81 frames in costs one chance, and the one 21 frames later is too soon to count.
		Run("frames 30", "hit RedBlock", "frames 20", "hit RedBlock", "frames 1");
		Assert.Equal(2, car.TotalChance);
		Assert.DoesNotContain("failed-frame", Drawn());
		Assert.Equal(0, PlayerPrefs.GetInt("ad"));

		// The next two hits are more than 75 frames apart, so both count and the last chance is
		// gone.
		Run("frames 60", "hit RedBlock", "frames 80", "hit RedBlock", "frames 1");
		Assert.Equal(0, car.TotalChance);
		Assert.Contains("failed-frame", Drawn());
		Assert.Equal(4, PlayerPrefs.GetInt("ad"));

		PlayerPrefs.SetInt("ad", 0);
		// After the level has failed, another hit must not show the dialog or store the ad count
		// again.
		Run("frames 80", "hit RedBlock", "frames 1");
		Assert.Equal(0, PlayerPrefs.GetInt("ad"));
	}
}

public class PauseAndCameraTests : HostTest
{
	[Fact]
	public void PauseFreezesTheCountdownAndItsDialogResumesRestartsAndLeaves()
	{
		PlayerPrefs.SetInt("ad", 0);
		// The pause button at (30, 110) is expected to store an ad count of 1.
		Run("scene 1", "frames 100", "tap 30 110", "frames 1");
		PlayerCar_Script car = Get<PlayerCar_Script>("Car");
		// Etimer is the time left, and it must not change while paused.
		int left = car.Etimer;
		Run("frames 100");
		Assert.Equal(left, car.Etimer);
		Assert.Contains("pause-frame", Drawn());
		Assert.Equal(1, PlayerPrefs.GetInt("ad"));

		// Tapping (400, 190) resumes, and tapping (400, 260) restarts, in the dialog below.
		Run("tap 400 190", "frames 2");
		Assert.DoesNotContain("pause-frame", Drawn());

		// Each pause dialog needs 60 frames before its button tap is checked.
		Assert.Contains("LoadLevel Level1", Run("tap 30 110", "frames 60", "tap 400 260", "frames 1"));
		Assert.Contains("LoadLevel MainMenu", Run("frames 1", "tap 30 110", "frames 60", "tap 400 330", "frames 1"));
	}

	[Fact]
	public void ResumeAddsThePausedTimeToTheLimit()
	{
		// The pause starts at 10 s, and the 750 paused frames (15 s) must be added to the limit,
		// not taken from the time left.
		Run("scene 1", "frames 500", "tap 30 110", "frames 1");
		PlayerCar_Script car = Get<PlayerCar_Script>("Car");
		int left = car.Etimer;

		// The time left may drop by at most one second over the two frames after resuming.
		Run("frames 750", "tap 400 190", "frames 2");
		Assert.InRange(car.Etimer, left - 1, left);
	}

	[Fact]
	public void CameraButtonCyclesBirdViewHudAndBackExactlyToTheStart()
	{
		// The camera button is at (750, 90).
		Run("scene 1", "frames 1");
		Transform camera = Get<Transform>("Main Camera");
		GameObject mirror = Get<Transform>("MirrorCamera").gameObject;
		Vector3 position = camera.position, forward = camera.forward, up = camera.up;

		// The first press gives a bird's-eye view looking straight down.
		Run("tap 750 90", "frames 1");
		AssertNear(new Vector3(0, -1, 0), camera.forward);
		// The second press shows the mirror camera.
		Run("tap 750 90", "frames 1");
		Assert.True(mirror.activeSelf);
		// The third press hides the mirror again.
		Run("tap 750 90", "frames 1");
		Assert.False(mirror.activeSelf);

		// After the full cycle, position, forward and up must all be as before the first press,
		// within three decimals.
		AssertNear(position, camera.position);
		AssertNear(forward, camera.forward);
		AssertNear(up, camera.up);
	}
}
