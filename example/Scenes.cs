/*
 * Builds each of the game's three scenes in code and wires the game's behaviours to their texts,
 * sliders, materials and prefabs by setting their fields. Register makes the shared assets once
 * and hands Engine one build action per scene. Engine calls the matching action after it has
 * cleared its object list, and then calls Awake on the new behaviours. The assets sit in static
 * fields, so every load of a scene wires the same instances, and a colour set on a material stays
 * set on later loads.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's three scenes built in code, in the plainest form that the scripts need, with blank
/// placeholder art. Materials, sprites and prefabs are made once and shared, as assets are.
/// </summary>
public static class Scenes {

	/// <summary>
	/// Besides being the list that Program.Show prints, a non-null value here marks the assets as
	/// made.
	/// </summary>
	public static Material[] materials;
	static Material flyerMaterial, terrain, terrain2, terrain3, terrainFar, bark, skyBox;
	static Sprite soundOn, soundOff;
	static GameObject terrainPrefab, terrainFarPrefab;
	static GameObject[] hills;

	/// <summary>
	/// Makes the assets and registers the scenes in build order, once.
	/// </summary>
	public static void Register() {
		// A second call returns here. Without this guard, Engine.scenes would get each scene twice
		// and the scenes already built would keep references to the old assets.
		if (materials != null) {
			return;
		}
		materials = new[] {
			flyerMaterial = new Material("Flyer"), terrain = new Material("Terrain"), terrain2 = new Material("Terrain2"),
			terrain3 = new Material("Terrain3"), terrainFar = new Material("TerrainFar"), bark = new Material("Bark"), skyBox = new Material("Skybox")
		};
		// These names are what Show prints after "sprite", and the sound test matches them.
		soundOn = new Sprite { name = "SoundOn" };
		soundOff = new Sprite { name = "SoundOff" };
		// Made before any scene loads, so like prefab assets they belong to no scene.
		terrainPrefab = Prefab("Terrain");
		// Instantiate copies only the name and scale and takes its rotation from its argument, so
		// this prefab's 270° pitch reaches a copy only if the caller passes it.
		terrainFarPrefab = Prefab("Terrain Far");
		// LevelGeneration picks four different hills from index 1 up, so it needs at least five.
		hills = new GameObject[6];
		for (int i = 0; i < hills.Length; i++) {
			// The names run from "Hill 0" to "Hill 5". The level tests tell the hill prefabs apart
			// by these names, since copies keep them.
			hills[i] = Prefab("Hill " + i);
		}
		// The order of these calls sets the build index: Menu is 0, Level1 is 1 and Final is 2.
		// LoadLevel(int) and loadedLevel both use these indices. A name not registered here makes
		// FindIndex give -1, so loading it does nothing.
		Engine.AddScene("Menu", Menu);
		Engine.AddScene("Level1", Level1);
		Engine.AddScene("Final", Final);
	}

	static GameObject Prefab(string name) {
		GameObject prefab = new GameObject(name);
		prefab.transform.eulerAngles = new Vector3(270, 0, 0);
		return prefab;
	}

	static T Add<T>(string name) where T : Component, new() {
		// Each component gets an object of its own, named so that tests and Show can find it. The
		// object joins the scene being built, because Frame empties the object list before it runs
		// the build action.
		return new GameObject(name).AddComponent<T>();
	}

	static GameObject Placed(string name, Vector3 position, float scale) {
		// The scale is uniform, so any axis of localScale reads back the scale that was given.
		GameObject placed = new GameObject(name);
		placed.transform.position = position;
		placed.transform.localScale = new Vector3(scale, scale, scale);
		return placed;
	}

	static void Menu() {
		// Each Text has a name of its own, and the menu tests read them by those names.
		MenuController menu = Add<MenuController>("MenuController");
		menu.scoreText = Add<Text>("Money");
		menu.levelText = Add<Text>("Planet");
		menu.speedText = Add<Text>("Acceleration");
		menu.speedCostText = Add<Text>("Acceleration Cost");
		menu.agileText = Add<Text>("Agility");
		menu.agileCostText = Add<Text>("Agility Cost");
		menu.healthText = Add<Text>("Durability");
		menu.healthCostText = Add<Text>("Durability Cost");
		menu.scoreMultText = Add<Text>("Income");
		menu.scoreCostText = Add<Text>("Income Cost");
		menu.resetButton = new GameObject("Reset Button");
		menu.flyerMaterial = flyerMaterial;
		menu.flyerColor = new Color(0.8f, 0.8f, 0.9f, 1);
		menu.terrain3 = terrain3;

		SoundSwitch sound = Add<SoundSwitch>("Sound");
		// The AudioSource shares the switch's object, while the Image sits on "Sound Button". Show
		// prints the volume on the first object's line and the sprite on the second's.
		sound.gameObject.AddComponent<AudioSource>();
		sound.SoundImage = Add<Image>("Sound Button");
		sound.SoundOn = soundOn;
		sound.SoundOff = soundOff;

		GameObject flyer = new GameObject("Menu Flyer");
		// This Animator's state is what Show prints and what the menu test reads.
		flyer.AddComponent<Animator>();
		flyer.AddComponent<FlyerMainMenu>();
	}

	static void Level1() {
		GameController controller = Add<GameController>("GameController");
		controller.healthBar = Add<Slider>("Health Bar");
		controller.healthValue = Add<Text>("Health");
		controller.progressSlider = Add<Slider>("Progress");
		controller.scoreText = Add<Text>("Money");
		controller.baseMultiplierText = Add<Text>("Base Multiplier");
		controller.altitudeMultiplierText = Add<Text>("Altitude Multiplier");
		controller.distanceMultiplierText = Add<Text>("Distance Multiplier");
		controller.terrainMaterial = terrain;
		controller.terrainMaterial2 = terrain2;
		controller.terrainMaterial3 = terrain3;
		controller.terrainFarMaterial = terrainFar;
		controller.barkMaterial = bark;
		controller.skyBox = skyBox;

		LevelGeneration generation = Add<LevelGeneration>("LevelGeneration");
		generation.objTerrain = terrainPrefab;
		generation.objTerrainFar = terrainFarPrefab;
		generation.Hills = hills;
		controller.generatorObj = generation.gameObject;

		FlyerMovement flyer = Add<FlyerMovement>("Flyer");
		flyer.transform.position = new Vector3(0, 20, 0);
		// This is the only Rigidbody in Level1. Frame therefore moves just the flyer by velocity ×
		// 0.02 each frame, and the "hit" command, which takes the first object with a Rigidbody,
		// always strikes it.
		flyer.gameObject.AddComponent<Rigidbody>();
		flyer.speedText = Add<Text>("Speed");
		flyer.gameController = controller.gameObject;
		flyer.shipMaterial = flyerMaterial;
		flyer.defaultColor = new Color(0.8f, 0.8f, 0.9f, 1);
		flyer.damagedColor = new Color(1, 0.2f, 0.2f, 1);
		flyer.deathColor = new Color(0.1f, 0.1f, 0.1f, 1);
		flyer.modelObj = new GameObject("Flyer Model");
		// As a child the model follows the flyer's position. Its rotation, however, is not
		// composed with the flyer's.
		flyer.modelObj.transform.parent = flyer.transform;
		controller.playerObj = flyer.gameObject;

		CameraControll camera = Add<CameraControll>("Main Camera");
		camera.flyer = flyer.gameObject;
		camera.gameObject.AddComponent<CameraStabilizer>();

		BombRotate bomb = Add<BombRotate>("Bomb");
		bomb.transform.position = new Vector3(10, 15, 300);
		// The rotation test overwrites this field after the load to try both directions.
		bomb.rotateRight = true;
	}

	static void Final() {
		// Each pair of old and new colours gives the start and end of one fade in the ending. The
		// ending test finds colours halfway between them about 30 s in.
		FinalController final = Add<FinalController>("FinalController");
		final.terrainMaterial = terrain;
		final.terrainFarMaterial = terrainFar;
		final.terrainOldColor = new Color(0.45f, 0.35f, 0.25f, 1);
		final.terrainNewColor = new Color(0.3f, 0.6f, 0.2f, 1);
		final.barkMaterial = bark;
		final.barkOldColor = new Color(0.3f, 0.3f, 0.3f, 1);
		final.barkNewColor = new Color(0.4f, 0.25f, 0.1f, 1);
		final.fogOldColor = new Color(0.6f, 0.5f, 0.4f, 1);
		final.fogNewColor = new Color(0.7f, 0.85f, 1, 1);
		final.skyBox = skyBox;
		final.skyOldColor = new Color(0.6f, 0.5f, 0.4f, 1);
		final.skyNewColor = new Color(0.5f, 0.7f, 1, 1);
		Text end = Add<Text>("The End");
		end.text = "The End";
		// The controller gets the text's object rather than the Text, and the test checks that
		// object's activeSelf.
		final.theEndText = end.gameObject;
		final.Leaves1 = Placed("Leaves1", new Vector3(-20, 10, 40), 2);
		final.Leaves2 = Placed("Leaves2", new Vector3(-10, 12, 50), 3);
		final.Leaves3 = Placed("Leaves3", new Vector3(0, 11, 45), 2.5f);
		// With a scale of 3.5, Leaves4 is the one the ending test measures, at half and at full
		// size.
		final.Leaves4 = Placed("Leaves4", new Vector3(10, 13, 55), 3.5f);
		final.Leaves5 = Placed("Leaves5", new Vector3(20, 10, 40), 3);
	}
}
