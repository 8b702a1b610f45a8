/*
 * Flickers the tint at random and, from the tilt read through DetectRotate, sets DudeRunning's
 * shared flags and may switch itself off, raising makeSound for PlaySounds.
 */
using UnityEngine;

public class Flicker : MonoBehaviour {
	public float level;
	public float timer;
	public float shouldI;
	
	public static bool makeSound;
	
	// Use this for initialization
	void Start () {
		makeSound = false;
	}
	
	// Update is called once per frame
	void Update () {
		timer+= Time.deltaTime;
		level = Random.Range(.4f, 1);
		
		if ((DetectRotate.currentRotation < 0.01f) && (DetectRotate.currentRotation > -0.01f) ) {
			DudeRunning.tiltLeft = false;
			DudeRunning.tiltRight = false;
		}
		// timer is never reset, so after the first 0.1 seconds this block runs every frame.
		if (timer > 0.1) {
			shouldI = Random.Range(0, 4f);
			
			if(shouldI > 3.9) renderer.material.SetColor("_TintColor", new Color (level,level,level, 1));
			
			if (shouldI < 0.002) gameObject.SetActive(false);
			
			// currentRotation is a quaternion's z component; this small negative band sets
			// tiltLeft, which pushes the runner right.
			if ( (DetectRotate.currentRotation > -0.08f) && (DetectRotate.currentRotation < -0.03f) ) {
				DudeRunning.tiltLeft = true;
				if (shouldI < 0.3){
					if (transform.position.x > 5) {
						makeSound = true;
						gameObject.SetActive(false);
					}
				}
			}	
			
			if ((DetectRotate.currentRotation < 0.08f) && (DetectRotate.currentRotation > 0.03f) ) {
				DudeRunning.tiltRight = true;
				if (shouldI < 0.3) {
					if (transform.position.x < -8) {
						makeSound = true;
						gameObject.SetActive(false);
					}
				}
			}	
			
			// Past 0.1 either way, shouldI below 0.4 gives a one-in-ten chance each frame of
			// switching off; the die flags below are still set this frame.
			if (((DetectRotate.currentRotation < -0.1f) || (DetectRotate.currentRotation > 0.1f)) && (shouldI < 0.4)){
				makeSound = true;
				gameObject.SetActive(false);
			}
			
			if (DetectRotate.currentRotation < -0.1f) {DudeRunning.dieLeft = true;}
			if (DetectRotate.currentRotation > 0.1f) {DudeRunning.dieRight = true;}
		}
	}
}
