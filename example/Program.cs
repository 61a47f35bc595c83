using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The start: reads commands from stdin, one a line, runs the engine stand-in's frames and prints
/// what they show. Scene 0 is loaded at launch, as the engine does.
/// </summary>
public static class Host
{
	public static void Main()
	{
		Start();
		string line;
		while ((line = Console.ReadLine()) != null)
			Run(line);
	}

	public static void Start()
	{
		// Fixes the culture, so printed floats always use a dot whatever the machine's locale is.
		CultureInfo.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		// The list is filled only while it is empty, so a second call to Start does not add
		// entries twice. It holds 25 entries: index 0 is MainMenu and 1 to 24 are Level1 to
		// Level24.
		if (Engine.buildList.Count == 0)
		{
			Engine.buildList.Add(("MainMenu", Scenes.MainMenu));
			for (int level = 1; level <= 24; level++)
				Engine.buildList.Add(("Level" + level, Scenes.Level));
		}
		Load("0");
	}

	/// <summary>Carries out one command; a wrong one prints a short message.</summary>
	public static void Run(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		// The arguments are joined again with single spaces, so names that contain spaces, such as
		// "Main Camera", can be found.
		string rest = string.Join(" ", words.Skip(1));
		try
		{
			switch (words[0])
			{
				case "scene": Load(rest); break;
				// "frames 3" runs three frames; 0 or a negative count runs none.
				case "frames": for (int i = int.Parse(words[1]); i > 0; i--) Engine.Frame(); break;
				case "tap": Engine.click = new Vector2(Number(words[1]), Number(words[2])); break;
				case "down": Engine.touches.Add(new Touch { fingerId = int.Parse(words[1]), position = new Vector2(Number(words[2]), Number(words[3])), phase = TouchPhase.Began }); break;
				case "move": SetTouch(words, TouchPhase.Moved); break;
				case "up": SetTouch(words, TouchPhase.Ended); break;
				case "key": Engine.keyUp = Enum.Parse<KeyCode>(words[1]); break;
				case "mouse": Engine.Send(Find(words[1]), "OnMouse" + char.ToUpper(words[2][0]) + words[2].Substring(1)); break;
				case "hit": Engine.Send(Find("Car"), "OnCollisionEnter", new Collision { gameObject = Find(rest) }); break;
				// The name is every word between the command and the last three, so "place Main
				// Camera 1 2 3" moves "Main Camera" to (1, 2, 3).
				case "place": Find(string.Join(" ", words[1..^3])).transform.position = new Vector3(Number(words[^3]), Number(words[^2]), Number(words[^1])); break;
				case "velocity": Find("Car").GetComponent<Rigidbody>().velocity = new Vector3(Number(words[1]), Number(words[2]), Number(words[3])); break;
				case "rpm":
					// Sets every WheelCollider in the scene, whether its object is active or not.
					foreach (WheelCollider wheel in Engine.objects.Select(o => o.GetComponent<WheelCollider>()).Where(w => w != null))
						wheel.rpm = Number(words[1]);
					break;
				case "show": Show(Find(rest)); break;
				case "screen": foreach (Drawn drawn in Engine.drawn) Console.WriteLine(drawn); break;
				case "prefs": foreach (var pref in Engine.prefs) Console.WriteLine(pref.Key + " = " + pref.Value); break;
				default: Console.WriteLine("unknown command " + words[0]); break;
			}
		}
		catch (Exception e)
		{
			// A missing argument, a bad number, an unknown name or a throwing script only prints
			// the command and the message, and reading goes on.
			Console.WriteLine(words[0] + ": " + e.Message);
		}
	}

	/// <summary>A build index or name, or one of the extra scenes "MainMenuScript" and "MenuControl".</summary>
	private static void Load(string scene)
	{
		// A number is taken as a build index. A name gives its index, or -1 when it is not found.
		// An index out of range falls through to the extra scenes, which load with index -1, and
		// otherwise prints "no scene".
		int index = int.TryParse(scene, out int number) ? number : Engine.buildList.FindIndex(s => s.name == scene);
		if (index >= 0 && index < Engine.buildList.Count)
			Engine.Load(index, Engine.buildList[index].name, Engine.buildList[index].build);
		else if (scene == "MainMenuScript")
			Engine.Load(-1, scene, Scenes.DemoCarMenu);
		else if (scene == "MenuControl")
			Engine.Load(-1, scene, Scenes.TextMenu);
		else
			Console.WriteLine("no scene " + scene);
	}

	private static void SetTouch(string[] words, TouchPhase phase)
	{
		// An unknown finger gives -1, and the indexing below throws; Run catches that.
		int index = Engine.touches.FindIndex(t => t.fingerId == int.Parse(words[1]));
		// Touch is a struct, so this is a copy that has to be written back into the list.
		Touch touch = Engine.touches[index];
		touch.phase = phase;
		// The position is optional: "up 1" ends finger 1 where it last was.
		if (words.Length > 3) touch.position = new Vector2(Number(words[2]), Number(words[3]));
		Engine.touches[index] = touch;
	}

	/// <summary>Any object of the scene, active or not.</summary>
	private static GameObject Find(string name) =>
		Engine.objects.FirstOrDefault(o => o.name == name) ?? throw new ArgumentException("no object named " + name);

	private static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

	private static void Show(GameObject shown)
	{
		Console.WriteLine($"{shown.name} position {shown.transform.position} forward {shown.transform.forward} up {shown.transform.up} active {shown.activeSelf}");
		// The first component is not listed. DeclaredOnly lists only the fields each component's
		// own class declares, static and private ones included.
		foreach (Component component in shown.components.Skip(1))
			foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly))
				Console.WriteLine($"  {component.GetType().Name}.{field.Name} = {Text(field.GetValue(component))}");
	}

	/// <summary>
	/// Cases are tried in order. A string is matched before IEnumerable, so it is not printed as
	/// its characters. Collections print their items through this same method. A matrix prints its
	/// 16 entries row by row.
	/// </summary>
	private static string Text(object value) => value switch
	{
		null => "null",
		Component component => component.gameObject.name,
		Material material => material.color.ToString(),
		UnityEngine.Object asset => asset.name,
		GUIStyle style => Text(style.normal.background),
		LTRect rect => new Rect(rect.x, rect.y, rect.width, rect.height) + " alpha " + rect.alpha,
		Matrix4x4 matrix => string.Join(" ", Enumerable.Range(0, 16).Select(i => matrix[i / 4, i % 4])),
		string text => text,
		IEnumerable list => "[" + string.Join(", ", list.Cast<object>().Select(Text)) + "]",
		_ => value.ToString(),
	};
}
