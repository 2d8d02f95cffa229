using UnityEngine;

public class FlyerMainMenu : MonoBehaviour {

	private Animator animator;
	
	// Use this for initialization
	void Awake () {
		// Needs an Animator on this object with a state named Menu.
		animator = GetComponent<Animator>();	
		animator.Play("Menu");
	}
	
	// Update is called once per frame
	void Update () {
	}
}
