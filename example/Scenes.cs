using UnityEngine;

/// <summary>
/// The scenes the scripts expect, built in code with the objects, names and inspector values that
/// the scripts look up, as the engine would load them from the game's scene files.
/// </summary>
public static class Scenes
{
	/// <summary>Build index 0: the menu camera orbiting the car.</summary>
	public static void MainMenu()
	{
		GameObject car = Make("Car", 0, 0, 0);
		Make("Main Camera", 0, 3, -10).AddComponent<MainMenuNew>().target = car.transform;
	}

	/// <summary>Build indices 1 to 24: the car at the origin, the parking place 20 ahead.</summary>
	public static void Level()
	{
		GameObject car = Make("Car", 0, 0, 0);
		car.AddComponent<Rigidbody>();
		car.AddComponent<AudioSource>();
		Make("Main Camera", 0, 0, 0, car.transform).AddComponent<Camera>();
		Make("MirrorCamera", 0, 1.5f, 0.5f, car.transform).AddComponent<Camera>();
		Make("BackLights", 0, 0.5f, -2, car.transform);

		PlayerCar_Script script = car.AddComponent<PlayerCar_Script>();
		script.GearRatio = new float[] { 4.31f, 2.71f, 1.88f, 1.41f, 1.13f, 0.93f };
		script.FrontLeftWheel = Wheel("FrontLeftWheel", car, -1, 1.5f);
		script.FrontRightWheel = Wheel("FrontRightWheel", car, 1, 1.5f);
		script.BackLeftWheel = Wheel("BackLeftWheel", car, -1, -1.5f);
		script.BackRightWheel = Wheel("BackRightWheel", car, 1, -1.5f);
		script.Star = new Texture2D { name = "Star" };
		script.StarActive = new Texture2D { name = "StarActive" };
		script.TimeTexture = Make("TimeTexture", 0, 0, 0).AddComponent<GUITexture>();
		script.Timee = Make("TimeText", 0, 0, 0).AddComponent<GUIText>();

		Make("StartEngineAudioSource", 0, 0, 0).AddComponent<AudioSource>();
		Make("ParkingAreaPlane", 10, 0, 20);
		Make("RedBlock", -5, 0, 10);
		Make("win", 0, 0, 40);
		FollowTransform follower = Make("Follower", 0, 5, 0).AddComponent<FollowTransform>();
		follower.targetTransform = car.transform;
		follower.faceForward = true;
	}

	/// <summary>The demo-car menu: MainMenuScript drives "Car" back and forth along z.</summary>
	public static void DemoCarMenu()
	{
		GameObject car = Make("Car", 0, 0, 0);
		MainMenuScript menu = Make("Menu", 0, 0, 0).AddComponent<MainMenuScript>();
		menu.FrontLeftWheel = Wheel("FrontLeftWheel", car, -1, 1.5f);
		menu.FrontRightWheel = Wheel("FrontRightWheel", car, 1, 1.5f);
		menu.BackLeftWheel = Wheel("BackLeftWheel", car, -1, -1.5f);
		menu.BackRightWheel = Wheel("BackRightWheel", car, 1, -1.5f);
		menu.AboutTexture = new Texture2D { name = "About" };
	}

	/// <summary>The 3D text menu: "Play" and "Quit" items.</summary>
	public static void TextMenu()
	{
		GameObject play = Make("Play", 0, 1, 0);
		play.AddComponent<Renderer>();
		play.AddComponent<MenuControl>();
		GameObject quit = Make("Quit", 0, -1, 0);
		quit.AddComponent<Renderer>();
		quit.AddComponent<MenuControl>().isQuit = true;
	}

	private static GameObject Make(string name, float x, float y, float z, Transform parent = null)
	{
		GameObject made = new GameObject(name);
		made.transform.position = new Vector3(x, y, z);
		made.transform.parent = parent;
		return made;
	}

	private static WheelCollider Wheel(string name, GameObject car, float x, float z) =>
		Make(name, x, 0, z, car.transform).AddComponent<WheelCollider>();
}
