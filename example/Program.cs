using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part for the game's scripts on the engine stand-in. It loads the
/// Menu scene, reads commands from standard input, one a line, and quits at the end of input.
/// </summary>
public static class Program {

	public static void Main() {
		Begin();
		string line;
		while ((line = Console.ReadLine()) != null) {
			Run(line);
		}
		Application.Quit();
	}

	/// <summary>
	/// Registers the scenes and loads the first one.
	/// </summary>
	public static void Begin() {
		Scenes.Register();
		Run("load Menu");
	}

	public static void Run(string command) {
		string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words.FirstOrDefault()) {
		case null:
			break;
		case "load":
			Application.LoadLevel(words[1]);
			Settle();
			break;
		case "click":
			// A UI button calls a public method of the scene's behaviours within a frame.
			foreach (MonoBehaviour behaviour in Engine.Behaviours()) {
				behaviour.GetType().GetMethod(words[1])?.Invoke(behaviour, null);
			}
			Settle();
			break;
		case "hold":
			Engine.Hold(words[1].Split(',').Select(Enum.Parse<KeyCode>));
			Frames(words[2]);
			Engine.Hold(new KeyCode[0]);
			break;
		case "wait":
			Frames(words[1]);
			break;
		case "hit":
			Engine.objects.FirstOrDefault(o => o.GetComponent<Rigidbody>() != null)?.SendMessage("OnCollisionEnter", new Collision());
			break;
		case "show":
			Show();
			break;
		default:
			Console.WriteLine("unknown command: " + command);
			break;
		}
	}

	/// <summary>
	/// Runs a frame, and one more after a scene load so that the new scene's Start and Update run.
	/// </summary>
	static void Settle() {
		while (Engine.Frame()) {
		}
	}

	static void Frames(string seconds) {
		for (int i = Mathf.RoundToInt(float.Parse(seconds) / Engine.Step); i > 0; i--) {
			Engine.Frame();
		}
	}

	static void Show() {
		Console.WriteLine("scene " + Application.loadedLevel + " at " + Time.time.ToString("0.00") + " s");
		foreach (GameObject o in Engine.objects) {
			Transform t = o.transform;
			string line = o.name + (o.activeSelf ? "" : " (inactive)") + " position " + t.position + " euler " + t.eulerAngles + " scale " + t.localScale;
			if (o.GetComponent<Text>() is Text text) {
				line += " text \"" + text.text + "\"";
			}
			if (o.GetComponent<Slider>() is Slider slider) {
				line += " slider " + slider.value.ToString("0.##") + " of " + slider.maxValue;
			}
			if (o.GetComponent<Image>() is Image image) {
				line += " sprite " + image.sprite?.name;
			}
			if (o.GetComponent<AudioSource>() is AudioSource audio) {
				line += " volume " + audio.volume;
			}
			if (o.GetComponent<Animator>() is Animator animator) {
				line += " animator " + animator.state;
			}
			if (o.GetComponent<Rigidbody>() is Rigidbody body) {
				line += " velocity " + body.velocity;
			}
			Console.WriteLine(line);
		}
		foreach (Material material in Scenes.materials) {
			Console.WriteLine("material " + material);
		}
		Console.WriteLine("fog " + RenderSettings.fogColor + " end " + RenderSettings.fogEndDistance);
	}
}
