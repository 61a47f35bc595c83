using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine, its time and PlayerPrefs are the process's, as in the game: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the start's own scenes with its own commands.</summary>
public abstract class HostTest
{
	private readonly StringWriter output = new StringWriter();

	protected HostTest()
	{
		Console.SetOut(output);
		Engine.touches.Clear();
		if (Engine.buildList.Count == 0) Host.Start();
	}

	/// <summary>Runs the commands and returns what they printed.</summary>
	protected string Run(params string[] commands)
	{
		int start = output.GetStringBuilder().Length;
		foreach (string command in commands) Host.Run(command);
		return output.ToString().Substring(start);
	}

	protected static T Get<T>(string name) where T : class => Engine.objects.First(o => o.name == name).GetComponent<T>();

	/// <summary>The texture names and texts the last frame drew.</summary>
	protected static string[] Drawn() => Engine.drawn.Select(d => d.what).ToArray();

	protected static void AssertNear(Vector3 expected, Vector3 actual)
	{
		Assert.Equal(expected.x, actual.x, 3);
		Assert.Equal(expected.y, actual.y, 3);
		Assert.Equal(expected.z, actual.z, 3);
	}
}
