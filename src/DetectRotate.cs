using UnityEngine;

public class DetectRotate : MonoBehaviour {
	
	public static float currentRotation;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// This is the quaternion z component, not degrees. A value of 0.1 is about 11.5 degrees of
		// tilt.
		currentRotation = transform.rotation.z;
	}
}
