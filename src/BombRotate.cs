/*
 * Spins the object about its Y axis at 60 degrees per second, in the direction set by rotateRight.
 */
using UnityEngine;

public class BombRotate : MonoBehaviour {
	public bool rotateRight;
	private float rotateSpeed =60.0f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (rotateRight){
			// Scaling by Time.deltaTime ties the turn to real time, so at 30 fps each frame adds 2
			// degrees.
			transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y + rotateSpeed * Time.deltaTime, transform.eulerAngles.z);
		}
		else{
			transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y - rotateSpeed * Time.deltaTime, transform.eulerAngles.z);	
		}
	}
}
