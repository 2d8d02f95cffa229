/*
 * Plays a timed ending sequence measured from when the object awakes. Between 20 and 40 seconds
 * the terrain and bark materials fade to new colors and five leaf objects grow from zero to their
 * authored scale. Between 40 and 60 seconds the fog distance, fog color and skybox tint blend to
 * new values, and after 60 seconds an end text appears. Awake resets the shared materials and
 * render settings to their starting colors, hides the leaves and text, and records each leaf
 * object's scale as its growth target. Update then works out the elapsed time each frame and lerps
 * each effect by the fraction of its window that has passed.
 */
using UnityEngine;

public class FinalController : MonoBehaviour {
		
	float timeStart;	
	float timeCurrent;
	float timeFogBegin = 40f;
	float timeFogEnd = 60f;
	float timeColorBegin = 20f;
	float timeColorEnd = 40f;
	float theEndTextBegin = 60f;
	float leavesBegin = 20f;
	float leavesEnd = 40f;
	
	public Material terrainMaterial;
	public Material terrainFarMaterial;
	public Color terrainOldColor;
	public Color terrainNewColor;
	
	public Material barkMaterial;
	public Color barkOldColor;
	public Color barkNewColor;
	
	public Color fogOldColor;
	public Color fogNewColor;
	
	public Material skyBox;
	public Color skyOldColor;
	public Color skyNewColor;	
	
	public GameObject theEndText;
	
	public GameObject Leaves1;
	public GameObject Leaves2;
	public GameObject Leaves3;
	public GameObject Leaves4;
	public GameObject Leaves5;
	
	Vector3 leaves1Scale;
	Vector3 leaves2Scale;
	Vector3 leaves3Scale;
	Vector3 leaves4Scale;
	Vector3 leaves5Scale;
	

	
	// Use this for initialization
	void Awake () {
		// Every phase window below is measured from this moment, not from game start.
		timeStart = Time.time;
		
		// Materials and RenderSettings are shared, so they are put back to the start colors here
		// before any blending begins.
		terrainMaterial.color = terrainOldColor;
		terrainFarMaterial.color = terrainOldColor;
		barkMaterial.color = barkOldColor;
		RenderSettings.fogColor = fogOldColor;
		skyBox.SetColor("_Tint", skyOldColor);

		theEndText.SetActive(false);

		Leaves1.SetActive(false);
		Leaves2.SetActive(false);
		Leaves3.SetActive(false);
		Leaves4.SetActive(false);
		Leaves5.SetActive(false);
		
		// Deactivating an object does not change its localScale, so these still hold the full
		// authored sizes used as lerp targets.
		leaves1Scale = Leaves1.transform.localScale;
		leaves2Scale = Leaves2.transform.localScale;
		leaves3Scale = Leaves3.transform.localScale;
		leaves4Scale = Leaves4.transform.localScale;
		leaves5Scale = Leaves5.transform.localScale;

	}
	
	// Update is called once per frame
	void Update () {
		timeCurrent = Time.time - timeStart;
		
		// Strict comparisons mean nothing is written outside the window. At 50 s the factor is
		// (50-40)/(60-40)=0.5, which puts the fog end distance at 900. Past 60 s the values stay
		// at whatever the last frame inside the window set, which can fall slightly short of the
		// target.
		if (timeCurrent > timeFogBegin && timeCurrent < timeFogEnd){
			RenderSettings.fogEndDistance = Mathf.Lerp(300, 1500, (timeCurrent-timeFogBegin) / (timeFogEnd-timeFogBegin));
			RenderSettings.fogColor = Color.Lerp(fogOldColor, fogNewColor, (timeCurrent-timeFogBegin) / (timeFogEnd-timeFogBegin));
			skyBox.SetColor("_Tint", Color.Lerp(skyOldColor, skyNewColor, (timeCurrent-timeFogBegin) / (timeFogEnd-timeFogBegin)));					
		}
		if (timeCurrent > timeColorBegin && timeCurrent < timeColorEnd){
			terrainMaterial.color = Color.Lerp(terrainOldColor, terrainNewColor, (timeCurrent-timeColorBegin) / (timeColorEnd-timeColorBegin));
			terrainFarMaterial.color = Color.Lerp(terrainOldColor, terrainNewColor, (timeCurrent-timeColorBegin) / (timeColorEnd-timeColorBegin));
			barkMaterial.color = Color.Lerp(barkOldColor, barkNewColor, (timeCurrent-timeColorBegin) / (timeColorEnd-timeColorBegin));

		}
		if (timeCurrent > leavesBegin && timeCurrent < leavesEnd){
			
			// The leaves are switched on every frame of the window, so they first appear just
			// after 20 s at nearly zero scale.
			Leaves1.SetActive(true);
			Leaves1.transform.localScale = Vector3.Lerp(new Vector3(0,0,0), leaves1Scale, (timeCurrent-leavesBegin) / (leavesEnd-leavesBegin));
			
			Leaves2.SetActive(true);
			Leaves2.transform.localScale = Vector3.Lerp(new Vector3(0,0,0), leaves2Scale,(timeCurrent-leavesBegin) / (leavesEnd-leavesBegin));
			
			Leaves3.SetActive(true);
			Leaves3.transform.localScale = Vector3.Lerp(new Vector3(0,0,0), leaves3Scale, (timeCurrent-leavesBegin) / (leavesEnd-leavesBegin));
			
			Leaves4.SetActive(true);
			Leaves4.transform.localScale = Vector3.Lerp(new Vector3(0,0,0), leaves4Scale, (timeCurrent-leavesBegin) / (leavesEnd-leavesBegin));
			
			Leaves5.SetActive(true);
			Leaves5.transform.localScale = Vector3.Lerp(new Vector3(0,0,0), leaves5Scale,(timeCurrent-leavesBegin) / (leavesEnd-leavesBegin));
			
			
		}
		if (timeCurrent > theEndTextBegin){
			theEndText.SetActive(true);
		}
	}
}
