/*
 * Drives the two main menus, the pointer menu and the follower through the host's commands,
 * checking drawn items, printed requests, PlayerPrefs and transforms. Taps are matched to buttons
 * by screen position. Printed text such as LoadLevel, OpenURL and Quit stands for requests the
 * menus make, so many tests compare the string that Run returns. The main menu's camera is checked
 * geometrically by treating the car as being at the origin.
 */
using UnityEngine;
using Xunit;

public class MainMenuNewTests : HostTest
{
	[Fact]
	public void MenuIsDrawnAndPlayRequestsLevelsMenu()
	{
		PlayerPrefs.SetInt("sound", 0);
		Run("scene MainMenu", "frames 1");
		// The drawn items are checked in order, and a sound setting of 0 must give the sound_off
		// icon.
		Assert.Equal(new[] { "title", "frame", "play", "rate", "mg", "sound_off" }, Drawn());

		// Play prints its load request, but the loaded level name stays MainMenu.
		string printed = Run("tap 100 430", "frames 1");
		Assert.Contains("LoadLevel LevelsMenu", printed);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void RateAndMoreOpenTheirPages()
	{
		// Rate is at (650, 430) and More at (400, 430).
		string printed = Run("scene MainMenu", "frames 1", "tap 650 430", "frames 1", "tap 400 430", "frames 1");
		Assert.Contains("OpenURL http://play.google.com/store/apps/details?id=com.example.real.parking.driver", printed);
		Assert.Contains("OpenURL https://play.google.com/store/apps/developer?id=Sample%20Games&hl=en", printed);
	}

	[Fact]
	public void SoundIconShowsTheSavedStateAndTogglesBothWays()
	{
		PlayerPrefs.SetInt("sound", 1);
		Run("scene MainMenu", "frames 1");
		Assert.Contains("sound_on", Drawn());

		// Each tap on the icon at (760, 30) flips the saved value between 0 and 1 and pauses or
		// unpauses the listener with it.
		Run("tap 760 30", "frames 2");
		Assert.Equal(0, PlayerPrefs.GetInt("sound"));
		Assert.True(AudioListener.pause);
		Assert.Contains("sound_off", Drawn());

		Run("tap 760 30", "frames 2");
		Assert.Equal(1, PlayerPrefs.GetInt("sound"));
		Assert.False(AudioListener.pause);
		Assert.Contains("sound_on", Drawn());
	}

	[Fact]
	public void SoundStoredAsNeitherZeroNorOneIsNotToggled()
	{
		// A value of 2 is neither state, so the tap leaves it and the icon shows off.
		PlayerPrefs.SetInt("sound", 2);
		Run("scene MainMenu", "frames 1", "tap 760 30", "frames 2");
		Assert.Equal(2, PlayerPrefs.GetInt("sound"));
		Assert.Contains("sound_off", Drawn());
	}

	[Fact]
	public void BackKeyOpensExitDialogWhoseCancelClosesAndOkQuits()
	{
		// The back key is Escape, and the dialog is found by its exact text, trailing space
		// included.
		Run("scene MainMenu", "key Escape", "frames 1");
		Assert.Contains("Do you want to Exit? ", Drawn());

		// Cancel is at (500, 250); OK, at (280, 250), prints Quit.
		Run("tap 500 250", "frames 2");
		Assert.DoesNotContain("Do you want to Exit? ", Drawn());

		Assert.Contains("Quit", Run("key Escape", "frames 1", "tap 280 250", "frames 1"));
	}

	[Fact]
	public void CameraOrbitsTheCarLookingAtIt()
	{
		Run("scene MainMenu", "frames 1");
		Transform camera = Get<Transform>("Main Camera");
		Vector3 start = camera.position;

		Run("frames 50");
		// The camera is expected to have moved.
		Vector3 toCar = Get<Transform>("Car").position - camera.position;
		Assert.NotEqual(start, camera.position);
		// Its distance to the car is compared with its starting distance from the origin, where
		// the car is taken to be.
		Assert.Equal(start.magnitude, toCar.magnitude, 3);
		Vector3 forward = camera.forward;
		// A cosine above 0.999 puts the camera's forward within about 2.6 degrees of the direction
		// to the car.
		Assert.True((forward.x * toCar.x + forward.y * toCar.y + forward.z * toCar.z) / toCar.magnitude > 0.999f);
	}

	[Fact]
	public void SwipesSetTheOrbitDirectionAndATapKeepsIt()
	{
		Run("scene MainMenu", "frames 1");
		float first = Turn();
		// A swipe from right to left, then one from left to right, then a tap in place.
		Run("down 1 600 240", "frames 1", "move 1 200 240", "frames 1", "up 1", "frames 1");
		float left = Turn();
		Run("down 1 200 240", "frames 1", "move 1 600 240", "frames 1", "up 1", "frames 1");
		float right = Turn();
		Run("down 1 400 240", "frames 1", "up 1", "frames 1");
		float tap = Turn();

		// The first orbit turns the same way as after the leftward swipe, the rightward swipe
		// reverses it, and a tap keeps it.
		Assert.True(first * left > 0);
		Assert.True(left * right < 0);
		Assert.True(tap * right > 0);
	}

	/// <summary>How far, and which way, the camera turns about the car in five frames.</summary>
	private float Turn()
	{
		Vector3 before = Get<Transform>("Main Camera").position;
		Run("frames 5");
		Vector3 after = Get<Transform>("Main Camera").position;
		// This is the y part of before × after, taken about the origin, so its sign gives the
		// turning direction about the vertical.
		return before.z * after.x - before.x * after.z;
	}

	[Fact]
	public void OnlyTheFirstMenuStartLoadsTheAd()
	{
		// isMenuAds is static, so it is set before the first load, and the second load of the same
		// scene must print nothing about ads.
		MainMenuNew.isMenuAds = true;
		string first = Run("scene MainMenu", "frames 1");
		string second = Run("scene MainMenu", "frames 1");

		int init = first.IndexOf("AdController.initAdWithSectionId");
		Assert.True(init >= 0 && init < first.IndexOf("AdController.loadAdToCache"));
		// The newline separates loadAd from loadAdToCache, which starts with the same text, so
		// init, cache and load are checked in that order.
		Assert.True(first.IndexOf("AdController.loadAdToCache") < first.IndexOf("AdController.loadAd\n"));
		Assert.DoesNotContain("AdController", second);
	}
}

public class MainMenuScriptTests : HostTest
{
	[Fact]
	public void DemoCarReversesAtOneUnitAndIsHeldBrakedTwoSeconds()
	{
		// The demo car starts backing up: steer 15, torque -2.
		Run("scene MainMenuScript", "frames 1");
		WheelCollider front = Get<WheelCollider>("FrontLeftWheel");
		WheelCollider back = Get<WheelCollider>("BackRightWheel");
		Assert.Equal(15, front.steerAngle);
		Assert.Equal(-2, front.motorTorque);

		// One unit behind, it drives forward and brakes the back wheels.
		Run("place Car 0 0 -1", "frames 2");
		Assert.Equal(2, front.motorTorque);
		Assert.Equal(1000, back.brakeTorque);

		// At 97 frames in, the brake is still held, and by 107 it is released, which matches two
		// seconds at 50 frames a second.
		Run("frames 95");
		Assert.Equal(1000, back.brakeTorque);
		Run("frames 10");
		Assert.Equal(0, back.brakeTorque);
	}

	[Fact]
	public void SteerSignFlipsEverySecondReversal()
	{
		// The first reversal keeps the steer at 15, and the second flips it to -15.
		Run("scene MainMenuScript", "frames 1", "place Car 0 0 -1", "frames 2");
		WheelCollider front = Get<WheelCollider>("FrontRightWheel");
		Assert.Equal(15, front.steerAngle);

		Run("place Car 0 0 1", "frames 2");
		Assert.Equal(-15, front.steerAngle);
		Assert.Equal(-2, front.motorTorque);
	}

	[Fact]
	public void ButtonsPlayRateMoreAndExit()
	{
		// The taps at x 600 are expected to hit Play, Rate, More and Exit, going by the test's
		// name and the checks below.
		string printed = Run("scene MainMenuScript", "frames 1", "tap 600 200", "frames 1", "tap 600 280", "frames 1",
			"tap 600 350", "frames 1", "tap 600 60", "frames 1");
		Assert.Contains("OpenURL market://details?id=com.example.carparking3d", printed);
		Assert.Contains("OpenURL https://play.google.com/store/apps/developer?id=ExampleStudio", printed);
		Assert.Contains("Quit", printed);
		// Play is checked through the loaded level's index, 11.
		Assert.Equal(11, Application.loadedLevel);
	}

	[Fact]
	public void AboutOverlayOpensItsMoreAppsAndCloses()
	{
		// About opens at (600, 130) and is found by the text it draws.
		Run("scene MainMenuScript", "frames 1", "tap 600 130", "frames 2");
		Assert.Contains("About", Drawn());

		Assert.Contains("OpenURL https://play.google.com/store/apps/developer?id=ExampleStudio", Run("tap 500 380", "frames 1"));
		// Where the overlay's More apps lies over the menu's Exit, the overlay takes the tap.
		string printed = Run("tap 600 375", "frames 1");
		Assert.Contains("OpenURL https://play.google.com/store/apps/developer?id=ExampleStudio", printed);
		Assert.DoesNotContain("Quit", printed);

		// The close button is at (40, 455).
		Run("tap 40 455", "frames 2");
		Assert.DoesNotContain("About", Drawn());
	}
}

public class MenuControlAndFollowTransformTests : HostTest
{
	[Fact]
	public void PointerColoursItemsAndClicksLoadOrQuit()
	{
		// Pointer events are sent to objects by name, with no frames needed for colour changes.
		Run("scene MenuControl");
		Material play = Get<Renderer>("Play").material;
		Run("mouse Play enter");
		Assert.Equal(Color.red, play.color);
		Run("mouse Play exit");
		Assert.Equal(Color.white, play.color);

		// Quit prints at once, while Play needs a frame before Level1 is loaded.
		Assert.Contains("Quit", Run("mouse Quit down"));
		Run("mouse Play down", "frames 1");
		Assert.Equal("Level1", Application.loadedLevelName);
	}

	[Fact]
	public void FollowerCopiesTheCarsPositionAndFacing()
	{
		Run("scene 1", "frames 1");
		// The car is turned to face +x before it is moved, so the follower's copy of the facing
		// can be told apart from the default.
		Get<Transform>("Car").forward = new Vector3(1, 0, 0);
		Run("place Car 3 0 4", "frames 1");

		Transform follower = Get<Transform>("Follower");
		AssertNear(new Vector3(3, 0, 4), follower.position);
		AssertNear(new Vector3(1, 0, 0), follower.forward);
	}
}
