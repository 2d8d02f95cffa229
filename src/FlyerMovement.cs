/*
 * Drives the player ship. Each frame the Rigidbody velocity is rebuilt from a forward speed, which
 * accelerates toward a slowly rising cap, plus fixed sideways and vertical speeds from the arrow
 * or WASD keys. The ship tilts within limits while keys are held and levels out again when they
 * are released. At start the visible model sits raised and behind the body and glides down before
 * control is granted. A collision reports damage to the game controller, locks control and starts
 * a timed recovery. During that recovery speed eases down, the hull flashes and the rotation lerps
 * back to level.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlyerMovement : MonoBehaviour {
	#region old params
	/// <summary>
	/// Current forward speed cap. It starts at 80, creeps upward while the ship is at the cap, and
	/// goes back to moveSpeedBase on every collision.
	/// </summary>
	float moveSpeedMax = 80f;
	float moveSpeedBase = 80f;
	float moveSpeedDamaged = 30f;
	float moveSpeed;
	#endregion
	/// <summary>
	/// The cap grows by enginePower/200 per second, so the default 200 adds 1 unit per second.
	/// Start may replace this value with one from PlayerPrefs.
	/// </summary>
	float enginePower = 200f;
	float agileSpeed =20f;
	float accelerate = 10f;
	/// <summary>
	/// Above this world height the upward speed is zeroed, though the nose can still pitch up.
	/// </summary>
	float verticalLimit = 60f;
	bool canControl = true;
	
	public Text speedText;
	
	#region FlyerRotationParams
	float flyerHorizontalRotateSpeed = 120f;
	float flyerHorizontalRotateMax = 40f;
	float flyerHorizontalRotateMin = -40f;
	float flyerVerticalRotateSpeed = 120f;
	float flyerVerticalRotateMax = 35f;
	float flyerVerticalRotateMin = -35f;
	
	#endregion
	
	float speedVertical;
	float speedHorizontal;
	Rigidbody body;
	float newAngleX;
	float newAngleZ;
	
	#region Stabilization
	public GameObject gameController;
	/// <summary>
	/// Time of the last collision. A value of 0 means no recovery is in progress.
	/// </summary>
	float timeFromDestabilization;
	float timerBeforeStabilization = 2;
	float timeForStabilization = 0.5f;
	Vector3 anglesBeforStabilization;
	#endregion
	
	public Material shipMaterial;
	public Color defaultColor;
	public Color damagedColor;
	
	bool alive = true;
	public Color deathColor;
	
	public GameObject modelObj;
	/// <summary>
	/// The model starts 20 up and 20 back and moves 5 units per second on both axes, so landing
	/// takes about 4 seconds.
	/// </summary>
	float heightLocal = 20f;
	float landingSpeed =5f;
	// Use this for initialization
	void Start () {
		body = GetComponent<Rigidbody>();
		shipMaterial.color = defaultColor;
		// Speed starts at the damaged value of 30 and, once control is granted, gains 10 per
		// second, reaching the default cap of 80 in about 5 seconds.
		moveSpeed = moveSpeedDamaged;
		
		if (PlayerPrefs.HasKey("enginePower")){
			enginePower = PlayerPrefs.GetFloat("enginePower");
		}
		if (PlayerPrefs.HasKey("agileSpeed")){
			agileSpeed = PlayerPrefs.GetFloat("agileSpeed");
		}
		
		modelObj.transform.localPosition =new Vector3(0,heightLocal,-heightLocal);

	}

	void OnCollisionEnter(Collision collision) {
        timeFromDestabilization = Time.time;
		// The game controller applies its own damage cooldown. Recovery here restarts on every
		// hit, even when that hit costs no health.
		gameController.SendMessage("CollisionDamage");

		canControl = false;
		speedVertical = 0;
		speedHorizontal = 0;
		moveSpeedMax = moveSpeedBase;
    }
	
	void Death(){
		moveSpeed = 0;
		alive = false;
		shipMaterial.color = deathColor;
	}
	
	// Update is called once per frame
	void Update () {
		
		// Input stays locked while the model is above the body. Once y would drop below 0, the
		// model snaps to the origin and control returns.
		if (modelObj.transform.localPosition.y >0){	
			canControl = false;
			modelObj.transform.localPosition = new Vector3(0,modelObj.transform.localPosition.y-landingSpeed*Time.deltaTime,modelObj.transform.localPosition.z+landingSpeed*Time.deltaTime);
			if (modelObj.transform.localPosition.y < 0){
				modelObj.transform.localPosition =new Vector3(0,0,0);
				canControl = true;
			}
		}

		if (canControl){
			if (moveSpeed < moveSpeedMax){
				moveSpeed += accelerate*Time.deltaTime;
				if (moveSpeed > moveSpeedMax){
					moveSpeed = moveSpeedMax;
				}
			}
			// Exact float equality works here because the clamp above assigns moveSpeedMax
			// directly. Once speed sits at the cap, the cap creeps up and acceleration follows it.
			if (moveSpeed == moveSpeedMax){
				moveSpeedMax += enginePower/200f*Time.deltaTime;
			}
			
			if (Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W)){
				speedVertical = agileSpeed;
				
				// localEulerAngles reports 0 to 360, so values under 180 count as downward pitch
				// and larger ones as upward. Subtracting 360 maps 350 to -10 so it can be compared
				// with the -35 limit.
				if (transform.localEulerAngles.x < 180 && transform.localEulerAngles.x > flyerVerticalRotateMin){
					transform.localEulerAngles = new Vector3(transform.localEulerAngles.x - flyerVerticalRotateSpeed*Time.deltaTime, transform.localEulerAngles.y, transform.localEulerAngles.z);
					
				}
				else if (transform.localEulerAngles.x - 360f > flyerVerticalRotateMin){
					transform.localEulerAngles = new Vector3(transform.localEulerAngles.x - 360 - flyerVerticalRotateSpeed*Time.deltaTime, transform.localEulerAngles.y, transform.localEulerAngles.z);

				}


			}
			// This check comes after the up key, so it cancels only upward input. The down key
			// below can still set a negative speed.
			if (transform.position.y > verticalLimit){
				speedVertical = 0;
			}		
			
			if (Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S)){
				speedVertical = -agileSpeed;
				
				if (transform.localEulerAngles.x < 180 && transform.localEulerAngles.x < flyerVerticalRotateMax){
					transform.localEulerAngles = new Vector3(transform.localEulerAngles.x + flyerVerticalRotateSpeed*Time.deltaTime, transform.localEulerAngles.y, transform.localEulerAngles.z);
					
				}
				else if (transform.localEulerAngles.x > 180 && transform.localEulerAngles.x - 360f < flyerVerticalRotateMax){
					transform.localEulerAngles = new Vector3(transform.localEulerAngles.x - 360f + flyerVerticalRotateSpeed*Time.deltaTime, transform.localEulerAngles.y, transform.localEulerAngles.z);

				}
				
			}	
	
			if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D)){
				speedHorizontal = agileSpeed;
				
				if (transform.localEulerAngles.z < 180 && transform.localEulerAngles.z > flyerHorizontalRotateMin){
					transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z - flyerHorizontalRotateSpeed*Time.deltaTime);
				}
				else if (transform.localEulerAngles.z - 360 > flyerHorizontalRotateMin){
					transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z - 360 - flyerHorizontalRotateSpeed*Time.deltaTime);

				}
				
			}			
			if (Input.GetKey(KeyCode.LeftArrow) ||Input.GetKey(KeyCode.A)){
				speedHorizontal = -agileSpeed;
				
				if (transform.localEulerAngles.z < 180 && transform.localEulerAngles.z < flyerHorizontalRotateMax){
					transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z + flyerHorizontalRotateSpeed*Time.deltaTime);
				}
				else if (transform.localEulerAngles.z > 180 && transform.localEulerAngles.z - 360 < flyerHorizontalRotateMax){
					transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z - 360 + flyerHorizontalRotateSpeed*Time.deltaTime);
				}
				
			}
			// With no vertical key held, pitch returns toward 0 at the same rate. At 60 fps, 10
			// degrees drops by 2 each frame. Angles above 180 instead rise toward 360 and are set
			// to 0 once they pass it.
			if (!Input.GetKey(KeyCode.UpArrow) && !Input.GetKey(KeyCode.W) && !Input.GetKey(KeyCode.DownArrow) && !Input.GetKey(KeyCode.S)){
					speedVertical = 0;
					
					if(transform.localEulerAngles.x!=0){
		
						if (transform.localEulerAngles.x<180){
							newAngleX = transform.localEulerAngles.x - flyerVerticalRotateSpeed*Time.deltaTime;
							if (newAngleX < 0){
								newAngleX = 0;
							}
						}
						else {
							newAngleX = transform.localEulerAngles.x + flyerVerticalRotateSpeed*Time.deltaTime;
							if (newAngleX > 360){
								newAngleX = 0;
							}
						}

						transform.localEulerAngles = new Vector3(newAngleX, transform.localEulerAngles.y, transform.localEulerAngles.z);	
					}
					
				}
			if (!Input.GetKey(KeyCode.RightArrow) && !Input.GetKey(KeyCode.D) && !Input.GetKey(KeyCode.LeftArrow) && !Input.GetKey(KeyCode.A)){
					speedHorizontal = 0;
					if(transform.localEulerAngles.z !=0){
						if (transform.localEulerAngles.z<180){
							newAngleZ =  transform.localEulerAngles.z - flyerHorizontalRotateSpeed*Time.deltaTime;
							if (newAngleZ < 0){
								newAngleZ = 0;
							}
						}
						else{
							newAngleZ = transform.localEulerAngles.z + flyerHorizontalRotateSpeed*Time.deltaTime;	
							if (newAngleZ > 360){
								newAngleZ = 0;
							}
						}
						transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, newAngleZ);
					}
				}
				
		}						
		// Velocity is written every frame, even without control. After a collision the zeroed
		// sideways and vertical speeds therefore keep the ship moving straight ahead.
		body.velocity = new Vector3(speedHorizontal, speedVertical, moveSpeed);
		speedText.text = "Speed: " + Mathf.RoundToInt(moveSpeed).ToString();	
		
		
		
	
		// Recovery runs in two phases. For the first 2 s speed lerps from the cap down to 30 and
		// the current angles are sampled each frame. For the next 0.5 s those last sampled angles
		// lerp to level: at 2.25 s the factor is (2.25-2)/0.5=0.5. The sine flash cycles the hull
		// color about 1.6 times per second. After 2.5 s control returns. This whole block is
		// skipped once the ship is dead, so the death color stays.
		if (timeFromDestabilization > 0 && alive){
			if (Time.time - timeFromDestabilization < timerBeforeStabilization){
				anglesBeforStabilization = transform.localEulerAngles;
				shipMaterial.color = Color.Lerp(defaultColor, damagedColor, 0.5f + Mathf.Sin(Time.time * 10)/2f);
				moveSpeed = Mathf.Lerp(moveSpeedMax, moveSpeedDamaged, (Time.time - timeFromDestabilization)/timerBeforeStabilization);
			}
			if (Time.time - timeFromDestabilization > timerBeforeStabilization){
				
				body.angularVelocity = new Vector3(0,0,0);
				
				float x = Mathf.LerpAngle(anglesBeforStabilization.x,0,(Time.time - timeFromDestabilization - timerBeforeStabilization)/timeForStabilization);
				float y	= Mathf.LerpAngle(anglesBeforStabilization.y,0,(Time.time - timeFromDestabilization- timerBeforeStabilization)/timeForStabilization);
				float z	= Mathf.LerpAngle(anglesBeforStabilization.z,0,(Time.time - timeFromDestabilization- timerBeforeStabilization)/timeForStabilization);

				transform.localEulerAngles = new Vector3(x,y,z);
				shipMaterial.color = Color.Lerp(defaultColor, damagedColor, 0.5f + Mathf.Sin(Time.time * 10)/2f); 
			
			}
			if (Time.time > timeFromDestabilization + timerBeforeStabilization + timeForStabilization){
				transform.localEulerAngles = new Vector3(0,0,0);
				timeFromDestabilization = 0;
				canControl = true;
				shipMaterial.color = defaultColor;
			}
		}	

		// The camera uses the same 98 percent threshold, so both stop together near the course
		// end.
		if (transform.position.z > GameController.fullLength*0.98f){
			canControl = false;
		}
	}
}
