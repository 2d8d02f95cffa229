using UnityEngine;

public class CameraControll : MonoBehaviour {
	public GameObject flyer;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Follows only until 98% of the level, the point where the flyer also loses control.
		if (flyer.transform.position.z < GameController.fullLength*0.98f){
			transform.position = new Vector3(flyer.transform.position.x, flyer.transform.position.y+5.4f, flyer.transform.position.z-11f);

			transform.eulerAngles = new Vector3(15,0,0);
		}
	}
}
