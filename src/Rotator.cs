using UnityEngine;

public class Rotator : MonoBehaviour {

	
	// Update is called once per frame
	void Update () {
		// Turns clockwise at 45 degrees per second, independent of frame rate.
		transform.Rotate(new Vector3(0,0,-45) * Time.deltaTime);
	}
}
