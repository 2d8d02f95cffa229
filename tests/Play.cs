using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game as the start program does: a player with the given saved data starts it, and
/// what it prints is kept.
/// </summary>
public abstract class Play {

	protected readonly StringWriter output = new StringWriter();

	protected Play() {
		Console.SetOut(output);
		PlayerPrefs.DeleteAll();
	}

	protected static void Begin(params string[] commands) {
		Program.Begin();
		foreach (string command in commands) {
			Program.Run(command);
		}
	}

	protected static GameObject Find(string name) => Engine.objects.First(o => o.name == name);
	protected static string TextOf(string name) => Find(name).GetComponent<Text>().text;
	protected static Material MaterialOf(string name) => Scenes.materials.First(m => m.name == name);
	protected static Transform Flyer => Find("Flyer").transform;
	protected static Vector3 Velocity => Find("Flyer").GetComponent<Rigidbody>().velocity;

	protected static void Near(float expected, float actual, float tolerance = 0.05f) {
		Assert.InRange(actual, expected - tolerance, expected + tolerance);
	}
}
