/*
 * Plays the attached audio from 4.9 seconds in, and shakes the camera whenever the spaceship's
 * active flag is raised.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour {

	private bool activate;
	private SpaceShip spShip;
	void Awake(){
		audio.Play ();
		audio.time = 4.9f;
	}
	void Start () {
		spShip = GameObject.Find("SpaceShiptAsset").GetComponent<SpaceShip>();
	}
	
	// Update is called once per frame
	void Update () {
		if (spShip.active) {
			//Top Down
			iTween.ShakePosition(gameObject, iTween.Hash("x",5, "y", 5, "z", 0, "time", 2,"delay", 0,"looptype", iTween.LoopType.none,"easetype", iTween.EaseType.linear));
			iTween.ShakeRotation(gameObject, iTween.Hash ("x", 2.5, "y", 0, "z",2.5,"time",2,"delay",0, "looptype", iTween.LoopType.none, "easetype", iTween.EaseType.linear));
			// Clearing the flag makes each activation start one two-second shake instead of a new
			// one every frame.
			spShip.active = false;
		}
	}
}
