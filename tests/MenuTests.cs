/*
 * xUnit tests of the menu: its texts built from saved prefs, buying upgrades, the reset, starting
 * Level1 with bought stats, and the sound switch kept across a real restart. "click" calls the
 * named public method on every active behaviour. Frames then run until one ends without a scene
 * load, so the next scene's Start and Update have run.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : Play {

	/// <summary>
	/// These are in the order of the expected arrays, with the object names that Scenes.Menu gives.
	/// </summary>
	static readonly string[] texts = { "Money", "Planet", "Acceleration", "Acceleration Cost", "Agility", "Agility Cost", "Durability", "Durability Cost", "Income", "Income Cost" };

	[Fact]
	public void MenuShowsSavedProgressAndSendsItToThePage() {
		Begin();
		Assert.False(Find("Reset Button").activeSelf);

		PlayerPrefs.SetFloat("Score", 1500.4f);
		PlayerPrefs.SetInt("level", 3);
		PlayerPrefs.SetFloat("enginePower", 300);
		PlayerPrefs.SetInt("speedCost", 2000);
		PlayerPrefs.SetFloat("agileSpeed", 30);
		PlayerPrefs.SetInt("agileCost", 4000);
		PlayerPrefs.SetInt("healthMax", 80);
		PlayerPrefs.SetInt("healthCost", 1000);
		PlayerPrefs.SetFloat("scorePerSecMult", 2);
		PlayerPrefs.SetInt("scoreCost", 8000);
		// The reload reads the prefs set after the first load. A saved 1500.4 shows as $ 1501 but
		// goes to the page as 1500.
		Program.Run("load Menu");

		Assert.True(Find("Reset Button").activeSelf);
		Assert.Equal(new[] { "$ 1501", "Planet #3", "Acceleration:  300", "$ 2000", "Agile:  30", "$ 4000", "Durability:  80", "$ 1000", "Income multplier:  x2", "$ 8000" }, texts.Select(TextOf));
		Assert.Contains("ExternalCall kongregate.stats.submit(Money, 1500)", output.ToString());
		Assert.Contains("ExternalCall kongregate.stats.submit(Level, 2)", output.ToString());
	}

	[Theory]
	[InlineData("upgradeSpeed", "$ 4000", "Acceleration", "Acceleration:  300", "$ 2000", "enginePower=300")]
	[InlineData("upgradeAgile", "$ 4000", "Agility", "Agile:  30", "$ 2000", "agileSpeed=30")]
	[InlineData("upgradeHealth", "$ 4500", "Durability", "Durability:  80", "$ 1000", "healthMax=80")]
	[InlineData("upgradeScore", "$ 1000", "Income", "Income multplier:  x2", "$ 8000", "scorePerSecMult=2")]
	public void BuyingAnUpgradeRaisesItDoublesItsCostAndSavesAtOnce(string button, string money, string upgrade, string value, string cost, string saved) {
		PlayerPrefs.SetFloat("Score", 5000);
		Begin("click " + button);

		Assert.Equal(money, TextOf("Money"));
		Assert.Equal(value, TextOf(upgrade));
		Assert.Equal(cost, TextOf(upgrade + " Cost"));
		// The saved line must already be in PlayerPrefs.txt, with no Quit having run.
		Assert.Contains(saved, File.ReadAllLines("PlayerPrefs.txt"));
	}

	[Fact]
	public void AnUpgradeNeedsMoneyAboveItsCost() {
		PlayerPrefs.SetFloat("Score", 1000);
		Begin("click upgradeSpeed");

		// With money exactly equal to the cost, nothing is bought and nothing is saved.
		Assert.Equal("$ 1000", TextOf("Money"));
		Assert.Equal("Acceleration:  200", TextOf("Acceleration"));
		Assert.Equal("$ 1000", TextOf("Acceleration Cost"));
		Assert.False(PlayerPrefs.HasKey("enginePower"));
	}

	[Fact]
	public void ResetClearsSavedDataAndReloadsTheDefaults() {
		PlayerPrefs.SetFloat("Score", 5000);
		PlayerPrefs.SetInt("level", 2);
		Begin("click upgradeHealth", "click gameReset");

		Assert.Equal(0, Application.loadedLevel);
		Assert.Equal(new[] { "$ 0", "Planet #1", "Acceleration:  200", "$ 1000", "Agile:  20", "$ 1000", "Durability:  60", "$ 500", "Income multplier:  x1", "$ 4000" }, texts.Select(TextOf));
		Assert.False(Find("Reset Button").activeSelf);
		Assert.False(PlayerPrefs.HasKey("healthMax"));
	}

	[Fact]
	public void StartingTheGameFliesWithTheBoughtEngineAndAgility() {
		PlayerPrefs.SetFloat("enginePower", 400);
		PlayerPrefs.SetFloat("agileSpeed", 40);
		Begin("click gameStart", "wait 10", "hold W 0.1");

		Assert.Equal(1, Application.loadedLevel);
		// The agility of 40 becomes a climb speed of 40. At the speed cap, an engine power of 400
		// adds 400 / 200 = 2 a second.
		Assert.Equal(40, Velocity.y);
		float speed = Velocity.z;
		Program.Run("wait 1");
		// At the cap the cap grows by enginePower/200 a second.
		Near(speed + 2, Velocity.z);
	}

	[Fact]
	public void SoundSwitchIsKeptAcrossARestart() {
		// Both runs share this working directory, so the second run reads the PlayerPrefs.txt that
		// the first one saved on quitting.
		string folder = Directory.CreateTempSubdirectory().FullName;

		string first = Start(folder, "show\nclick SwitchSound\nshow\n");
		string second = Start(folder, "show\n");

		// Show prints the Sound line with its volume just before the Sound Button line with its
		// sprite, which is why each pattern runs across one line break.
		Assert.Matches("volume 1\n.*sprite SoundOn\n(.|\n)*volume 0\n.*sprite SoundOff\n", first);
		Assert.Matches("volume 0\n.*sprite SoundOff\n", second);
		Assert.Contains("ExternalCall kongregate.stats.submit(Money, 0)", first);
	}

	[Fact]
	public void MenuFlyerPlaysItsMenuState() {
		Begin();

		Assert.Equal("Menu", Find("Menu Flyer").GetComponent<Animator>().state);
	}

	/// <summary>
	/// Starts the program in its own process, as a player does, and feeds it the commands.
	/// </summary>
	static string Start(string folder, string commands) {
		ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Flyer.dll")) {
			WorkingDirectory = folder, RedirectStandardInput = true, RedirectStandardOutput = true
		};
		using Process process = Process.Start(start);
		process.StandardInput.Write(commands);
		// Closing the input ends Main's read loop, and Application.Quit then saves the prefs.
		process.StandardInput.Close();
		// The output is read to its end before waiting for the exit, so a full output pipe cannot
		// block the child while the test waits.
		string shown = process.StandardOutput.ReadToEnd();
		process.WaitForExit();
		return shown;
	}
}
