/*
 * Runs one level. Awake loads the saved score, base multiplier, max health and level number from
 * PlayerPrefs, then sets the course length to 1000 plus 1000 per level. It then asks the generator
 * object to build the course and picks level colors. Each frame it updates progress and, while
 * health remains, adds score for forward distance scaled by base, altitude and distance
 * multipliers. Collisions cost health, subject to a cooldown, and at zero health the score is
 * saved and the menu loads three seconds later. Passing 98 percent of the course saves the score
 * and the next level number, then returns to the menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour {
	public static int health;
	public Slider healthBar;
	public Text healthValue;
	int healthMax = 60;
	float damageTime;
	float damageCooldown = 3f;
	
	public GameObject playerObj;
	public Slider progressSlider;
	
	float score;
	public Text scoreText;
	public Text baseMultiplierText;
	public Text altitudeMultiplierText;
	public Text distanceMultiplierText;

	float distanceMult = 1f;
	float altitudeMultiplier = 1;
	float altitudeMin = 5f;
	float altitudeMax = 35f;
	float scorePerSecMult = 1;
	
	float previousZ;

	/// <summary>
	/// Static, and read by the flyer and camera scripts. Awake overwrites it: level 3 gives 4000.
	/// </summary>
	public static float fullLength = 1000;
	int level = 1;
	public GameObject generatorObj;
	float deathTime;
	float finalTime;
	// Use this for initialization
	void Awake () {

		
		if (PlayerPrefs.HasKey("Score")){
			score = PlayerPrefs.GetFloat("Score");
		}
		if (PlayerPrefs.HasKey("scorePerSecMult")){
			scorePerSecMult = PlayerPrefs.GetFloat("scorePerSecMult");
		}
		if (PlayerPrefs.HasKey("healthMax")){
			healthMax = PlayerPrefs.GetInt("healthMax");
		}

		health = healthMax;			
		healthBarUpdate();
		

		if (PlayerPrefs.HasKey("level")){
			level = PlayerPrefs.GetInt("level");

		}
		
		fullLength = 1000 + level*1000;
		
		generatorObj.SendMessage("Generate", fullLength.ToString());
		
		progressSlider.maxValue = fullLength;

		SetColors();
	}
	
	void healthBarUpdate(){
		healthBar.maxValue = healthMax;
		healthBar.value = health;
		healthValue.text = health.ToString() + "/" + healthMax.ToString();
	}
	public Material terrainMaterial;
	public Material terrainMaterial2;
	public Material terrainMaterial3;
	public Material terrainFarMaterial;
	public Color terrainOldColor;
	
	public Material barkMaterial;
	
	public Color fogOldColor;
	public Color barkOldColor;

	public Material skyBox;
	public Color skyOldColor;
	
	void SetColors(){
		// Seeding with the level repeats each level's colors across runs. Integer Range excludes
		// its maximum, so each channel lies between 40 and 229 out of 255, and the plus or minus
		// 0.1 variants stay within 0 to 1. Fog and sky use the inverse of the terrain color.
		UnityEngine.Random.seed = level;
		terrainOldColor = new Color((float)UnityEngine.Random.Range(40,230)/255, (float)UnityEngine.Random.Range(40,230)/255, (float)UnityEngine.Random.Range(40,230)/255, 1);
		
		terrainMaterial.color = terrainOldColor;
		terrainMaterial2.color = new Color(terrainOldColor.r -0.1f, terrainOldColor.g-0.1f, terrainOldColor.b-0.1f, 1);
		terrainMaterial3.color = new Color(terrainOldColor.r +0.1f, terrainOldColor.g+0.1f, terrainOldColor.b+0.1f, 1);

		terrainFarMaterial.color = terrainOldColor;
		
		fogOldColor = new Color(1 - terrainOldColor.r, 1-terrainOldColor.g,1-terrainOldColor.b,1);
		
		RenderSettings.fogColor = fogOldColor;
		skyBox.SetColor("_Tint", fogOldColor);
	}
	public void CollisionDamage(){
		// Hits within 3 s of the last counted hit are ignored. At the default 60 max health, three
		// counted hits kill.
		if (Time.time > damageTime + damageCooldown){
			damageTime = Time.time;
			health -=20;
			healthBarUpdate();
			if (health<=0){
				Death();
			}
		}
	}
	
	
	void Death(){
		PlayerPrefs.SetFloat("Score", score);
		PlayerPrefs.Save();
		
		playerObj.SendMessage("Death");
		deathTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {

		progressSlider.value = playerObj.transform.position.z;
		
		
		
		if (health > 0){
			baseMultiplierText.text = "Base multiplier: x" + (Mathf.Round(scorePerSecMult*100)/100).ToString();

			// An altitude of 5 gives x5 and 35 gives x1, and because Lerp clamps its factor the
			// value stays between these. At y=20 the factor is 0.5, giving x3.
			altitudeMultiplier = Mathf.Lerp(5,1,(playerObj.transform.position.y - altitudeMin)/(altitudeMax - altitudeMin));
			altitudeMultiplierText.text = "Altitude multiplier: x" + (Mathf.Round(altitudeMultiplier*100)/100).ToString();

			// This runs from x1 at z=0 to x100 at z=1,000,000, so on a 2000-unit course it reaches
			// only about x1.2.
			distanceMult = Mathf.Lerp( 1f, 100f, playerObj.transform.position.z/1000000f);
			distanceMultiplierText.text = "Distance multiplier: x" + (Mathf.Round(distanceMult*100)/100).ToString();
					
			// Score is credited for z progress since the last frame. previousZ starts at 0, so the
			// first frame credits the full starting z.
			score = score + scorePerSecMult*altitudeMultiplier*(playerObj.transform.position.z-previousZ) * distanceMult * 0.1f;
		
			previousZ = playerObj.transform.position.z;

			scoreText.text = "$ " + Mathf.CeilToInt(score).ToString();
		}
		
    	// deathTime is set only by Death, so the menu loads three seconds after health runs out.
    	if (deathTime >0 && Time.time > deathTime + 3){
				Application.LoadLevel("Menu");
		}
		
		// finalTime is set only once, on passing 98 percent. 2.5 s later the level is advanced and
		// saved along with the score.
		if (finalTime >0){
			if (Time.time > finalTime +2.5f){
					level++;
					PlayerPrefs.SetInt("level", level);
					PlayerPrefs.SetFloat("Score", score);
					PlayerPrefs.Save();
				
					Application.LoadLevel("Menu");
			}
		}
		else{
			if (playerObj.transform.position.z / fullLength > 0.98f){
				finalTime = Time.time;
			}
		}
		// Escape saves the score but not the level, so the same level is replayed.
		if (Input.GetKeyDown(KeyCode.Escape)){
			PlayerPrefs.SetFloat("Score", score);
			PlayerPrefs.Save();
			Application.LoadLevel("Menu");			
		}
	}
}
