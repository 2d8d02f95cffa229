/*
 * xUnit tests that drive Level1 and Final through Program.Run commands and check the transforms,
 * colours, texts and saved prefs that the scene scripts produce. "wait" and "hold" run
 * round(seconds / 0.02) frames, so "wait 2" is 100 frames, and Time.time is frameCount × 0.02.
 * "hit" sends OnCollisionEnter to the flyer at once, without running a frame. Keys given to "hold"
 * stay held for those frames only.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : Play {

	/// <summary>
	/// Joins each hill and terrain piece's name, position, angles and scale in list order. Two
	/// layouts match only with the same objects in the same order, compared at the two decimals
	/// that Vector3.ToString prints.
	/// </summary>
	static string Layout() => string.Join("|", Engine.objects.Where(o => o.name.StartsWith("Hill") || o.name.StartsWith("Terrain"))
		.Select(o => o.name + o.transform.position + o.transform.eulerAngles + o.transform.localScale));

	[Fact]
	public void LevelOneIsGeneratedTheSameOnEveryRun() {
		Begin("click gameStart");

		// For the default level the track is 2000 long. With level 2 saved it is 3000, as the
		// colour test checks.
		Assert.Equal(2000, Find("Progress").GetComponent<Slider>().maxValue);
		// There are 11 near terrain pieces, every 270 units from 0 to 2700, and 5 far pieces,
		// every 1000 units from 0 to 4000, all at height -15.
		Assert.Equal(Enumerable.Range(0, 11).Select(i => i * 270f), Engine.objects.Where(o => o.name == "Terrain").Select(o => o.transform.position.z));
		Assert.Equal(Enumerable.Range(0, 5).Select(i => i * 1000f), Engine.objects.Where(o => o.name == "Terrain Far").Select(o => o.transform.position.z));
		Assert.All(Engine.objects.Where(o => o.name == "Terrain Far"), o => Assert.Equal(-15, o.transform.position.y));
		GameObject[] hills = Engine.objects.Where(o => o.name.StartsWith("Hill")).ToArray();
		// There are 49 hills, one every 40 units from z 40 to z 1960. Each stands at height -3.5
		// with a whole-number scale and a pitch of 270.
		Assert.Equal(Enumerable.Range(1, 49).Select(i => i * 40f), hills.Select(o => o.transform.position.z));
		Assert.All(hills, hill => {
			Assert.InRange(hill.transform.position.x, -120, 120);
			Assert.Equal(-3.5f, hill.transform.position.y);
			Assert.Equal(MathF.Floor(hill.transform.localScale.x), hill.transform.localScale.x);
			Assert.Equal(270, hill.transform.eulerAngles.x);
			Assert.NotEqual("Hill 0", hill.name);
		});
		// Below 10% of the track prefab 1 stands; past 95% the finish prefab 2 at small scale.
		Assert.All(hills.Take(5), hill => Assert.Equal("Hill 1", hill.name));
		// Skip(47) leaves the hills at z 1920 and 1960, which are 96% and 98% of 2000.
		Assert.All(hills.Skip(47), hill => {
			Assert.Equal("Hill 2", hill.name);
			Assert.InRange(hill.transform.localScale.x, 2, 5);
		});

		string layout = Layout();
		// The reload clears the scene and generates it again, and the new layout must equal the
		// first.
		Program.Run("load Level1");
		Assert.Equal(layout, Layout());
	}

	[Fact]
	public void LevelColoursComeFromTheLevelAndFogAndSkyAreTheirComplement() {
		PlayerPrefs.SetInt("level", 2);
		Begin("click gameStart");

		Color terrain = MaterialOf("Terrain").color;
		Assert.Equal(3000, Find("Progress").GetComponent<Slider>().maxValue);
		// Terrain2's green is 0.1 below the terrain's and Terrain3's blue is 0.1 above it. The
		// fog's red is 1 minus the terrain's, and the skybox _Tint equals the fog colour.
		Assert.InRange(terrain.r, 40 / 255f, 229 / 255f);
		Near(terrain.g - 0.1f, MaterialOf("Terrain2").color.g, 0.001f);
		Near(terrain.b + 0.1f, MaterialOf("Terrain3").color.b, 0.001f);
		Assert.Equal(terrain, MaterialOf("TerrainFar").color);
		Near(1 - terrain.r, RenderSettings.fogColor.r, 0.001f);
		Assert.Equal(RenderSettings.fogColor, MaterialOf("Skybox").GetColor("_Tint"));

		Program.Run("load Menu");
		Program.Run("load Level1");
		// Leaving through the menu and coming back gives the same colour, so it depends on the
		// saved level.
		Assert.Equal(terrain, MaterialOf("Terrain").color);
	}

	[Fact]
	public void FlyingLandsThenFollowsTheKeysWithinTheTiltCaps() {
		Begin("click gameStart", "wait 2", "hold W 1");
		// No control while the model slides down from 20 up and 20 behind.
		Near(5, Find("Flyer Model").transform.localPosition.y, 0.2f);
		Assert.Equal(0, Velocity.y);

		Program.Run("wait 2");
		Assert.Equal(0, Find("Flyer Model").transform.localPosition.y);
		// After 2 s more the model has landed and forward speed is near 40. After another 4.5 s it
		// is between 80 and 81.
		Near(40, Velocity.z, 0.5f);
		Program.Run("wait 4.5");
		Assert.InRange(Velocity.z, 80, 81);

		// One frame's turn of 2.4 degrees may pass a cap.
		Program.Run("hold S 1");
		Assert.Equal(-20, Velocity.y);
		Assert.InRange(Flyer.eulerAngles.x, 30, 37.4f);
		Program.Run("hold A 1");
		Assert.Equal(-20, Velocity.x);
		Assert.Equal(0, Flyer.eulerAngles.x);
		Assert.InRange(Flyer.eulerAngles.z, 35, 42.4f);
		Program.Run("hold UpArrow,RightArrow 1");
		// Angles read back within 0..360, so a tilt of -30 reads as 330 and the range's lower end,
		// 322.6, is 360 - 37.4.
		Assert.InRange(Flyer.eulerAngles.x, 322.6f, 330);
		Assert.InRange(Flyer.eulerAngles.z, 317.6f, 325);
		Program.Run("wait 1");
		// One second with no keys eases every angle back to exactly 0.
		Assert.Equal(new Vector3(0, 0, 0), Flyer.eulerAngles);

		// Above 60 it climbs no more.
		Program.Run("hold W 5");
		// Holding W for 250 frames leaves the flyer no higher than 60.5.
		Assert.InRange(Flyer.position.y, 60, 60.5f);
	}

	[Fact]
	public void HudShowsSpeedProgressHealthMultipliersAndMoney() {
		PlayerPrefs.SetFloat("Score", 100);
		PlayerPrefs.SetFloat("scorePerSecMult", 2);
		Begin("click gameStart", "wait 6");

		float z = Flyer.position.z;
		Assert.Equal("Speed: " + Mathf.RoundToInt(Velocity.z), TextOf("Speed"));
		Assert.Equal(z, Find("Progress").GetComponent<Slider>().value);
		Assert.Equal("60/60", TextOf("Health"));
		Assert.Equal(60, Find("Health Bar").GetComponent<Slider>().value);
		Assert.Equal("Base multiplier: x2", TextOf("Base Multiplier"));
		Assert.Equal("Altitude multiplier: x3", TextOf("Altitude Multiplier"));
		Assert.Equal("Distance multiplier: x1.02", TextOf("Distance Multiplier"));
		// At altitude 20 the money grows by 2 × 3 × 0.1 a unit of distance, slightly more with distance.
		Near(100 + 0.6f * z, float.Parse(TextOf("Money").Substring(2)), 2);

		Program.Run("hold S 1");
		Assert.Equal("Altitude multiplier: x5", TextOf("Altitude Multiplier"));
		Program.Run("hold W 3");
		// Diving raises the altitude multiplier to x5, and climbing for 3 s brings it down to x1.
		Assert.Equal("Altitude multiplier: x1", TextOf("Altitude Multiplier"));
	}

	[Fact]
	public void AHitCostsHealthAndControlForAWhile() {
		Begin("click gameStart", "wait 10", "hit", "hit");
		// Two hits with no frame between them leave 40 of 60.
		Assert.Equal("40/60", TextOf("Health"));

		Program.Run("hold W 1");
		Assert.Equal(0, Velocity.y);
		Assert.NotEqual(new Color(0.8f, 0.8f, 0.9f, 1), MaterialOf("Flyer").color);
		Program.Run("wait 1.1");
		Near(30, Velocity.z, 1);
		Program.Run("wait 0.5");
		Assert.Equal(MaterialOf("Flyer").color, new Color(0.8f, 0.8f, 0.9f, 1));
		Program.Run("hold W 0.1");
		// The 1 s hold plus the waits of 1.1, 0.5 and 0.1 s add up to 2.7 s from the hits. By then
		// control and the default colour are back, and W climbs at 20.
		Assert.Equal(20, Velocity.y);

		Program.Run("wait 0.4");
		Program.Run("hit");
		// With 0.4 s more, 3.1 s have passed since the hits, and this hit takes 20.
		Assert.Equal("20/60", TextOf("Health"));
	}

	[Fact]
	public void DeathSavesTheMoneyAndTheMenuComesBack() {
		// Three hits spaced 3.1 s apart take the health from 60 to 0.
		Begin("click gameStart", "wait 10", "hit", "wait 3.1", "hit", "wait 3.1", "hit");

		Assert.Equal("0/60", TextOf("Health"));
		Assert.Equal(new Color(0.1f, 0.1f, 0.1f, 1), MaterialOf("Flyer").color);
		string money = TextOf("Money");
		Program.Run("wait 0.1");
		Assert.Equal(new Vector3(0, 0, 0), Velocity);
		// Once dead the flyer stops, and the shown money equals the saved Score rounded up.
		Assert.Equal(money, "$ " + Mathf.CeilToInt(PlayerPrefs.GetFloat("Score")));

		Program.Run("wait 3");
		Assert.Equal(0, Application.loadedLevel);
		Assert.Equal(money, TextOf("Money"));
		Assert.Equal("Planet #1", TextOf("Planet"));
	}

	[Fact]
	public void FinishingTheLevelSavesTheNextLevelAndMoney() {
		Begin("click gameStart");
		while (Flyer.position.z < 1960) {
			// "wait 0.02" is a single frame, so the loop stops on the first frame at or past z
			// 1960.
			Program.Run("wait 0.02");
		}
		Vector3 camera = Find("Main Camera").transform.position;
		Program.Run("hold W 1");
		Assert.Equal(0, Velocity.y);
		Assert.Equal(camera, Find("Main Camera").transform.position);
		Assert.Equal(1, Application.loadedLevel);

		Program.Run("wait 1.6");
		Assert.Equal(0, Application.loadedLevel);
		Assert.Equal("Planet #2", TextOf("Planet"));
		Assert.Equal(2, PlayerPrefs.GetInt("level"));
		Assert.Equal("$ " + Mathf.CeilToInt(PlayerPrefs.GetFloat("Score")), TextOf("Money"));
	}

	[Fact]
	public void EscapeSavesTheMoneyButNotTheLevel() {
		// A hold of one frame is enough, because GetKeyDown is true on the frame where the key is
		// held but was not held the frame before.
		Begin("click gameStart", "wait 6", "hold Escape 0.02");

		Assert.Equal(0, Application.loadedLevel);
		Assert.InRange(PlayerPrefs.GetFloat("Score"), 50, 200);
		Assert.False(PlayerPrefs.HasKey("level"));
	}

	[Fact]
	public void CameraFollowsAboveAndBehindWithoutRoll() {
		Begin("click gameStart", "wait 6", "hold D 0.5");

		Vector3 offset = Find("Main Camera").transform.position - Flyer.position;
		Near(5.4f, offset.y);
		Near(-11, offset.z);
		// Even while D is held, the camera keeps a 15° pitch and no roll.
		Assert.Equal(new Vector3(15, 0, 0), Find("Main Camera").transform.eulerAngles);
	}

	[Theory]
	[InlineData(true, 60)]
	[InlineData(false, 300)]
	public void BombsSpinAboutYAtSixtyDegreesASecond(bool right, float angle) {
		Begin("load Level1");
		Find("Bomb").GetComponent<BombRotate>().rotateRight = right;
		float start = Find("Bomb").transform.eulerAngles.y;

		Program.Run("wait 1");
		// After 50 frames the bomb is 60° round, or 300° turning the other way, which reads as -60
		// within 0..360.
		Near((start + angle) % 360, Find("Bomb").transform.eulerAngles.y, 0.1f);
	}

	[Fact]
	public void TheEndingFadesGrowsTheLeavesThenShowsTheText() {
		Begin("load Final", "wait 10");
		Assert.False(Find("Leaves1").activeSelf);
		Assert.False(Find("The End").activeSelf);
		Assert.Equal(new Color(0.45f, 0.35f, 0.25f, 1), MaterialOf("Terrain").color);

		Program.Run("wait 20");
		Assert.True(Find("Leaves4").activeSelf);
		Near(3.5f / 2, Find("Leaves4").transform.localScale.x);
		// The terrain's red of 0.375 lies halfway between the old 0.45 and the new 0.3, and the
		// bark's 0.35 lies halfway between 0.3 and 0.4.
		Near(0.375f, MaterialOf("Terrain").color.r, 0.01f);
		Near(0.35f, MaterialOf("Bark").color.r, 0.01f);
		Assert.Equal(300, RenderSettings.fogEndDistance);

		Program.Run("wait 20");
		Near(3.5f, Find("Leaves4").transform.localScale.x);
		Near(900, RenderSettings.fogEndDistance, 10);
		// At 50 s the fog's red is 0.65, halfway from 0.6 to 0.7, while its end distance has
		// tripled.
		Near(0.65f, RenderSettings.fogColor.r, 0.01f);
		Near(0.55f, MaterialOf("Skybox").GetColor("_Tint").r, 0.01f);
		Assert.False(Find("The End").activeSelf);

		Program.Run("wait 11");
		// The text shows only after 61 s.
		Assert.True(Find("The End").activeSelf);
	}
}
