using UnityEngine;

// CameraScript shakes the camera once each time this is set.
public class SpaceShip : MonoBehaviour {
	public bool active;
}
