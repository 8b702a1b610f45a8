/*
 * Moves this object left and right along x at a random whole speed, and shared static flags set
 * from Flicker override that patrol; because the flags are static, every instance sees the same
 * values and each Start resets them.
 */
using UnityEngine;

public class DudeRunning : MonoBehaviour {
	public bool walk;
	public float speed;
	public static bool tiltLeft;
	public static bool tiltRight;
	public float count;
	public static bool reset;
	public bool hasHap;
	public static bool dieLeft;
	public static bool dieRight;
	
	// Use this for initialization
	void Start () {
		dieLeft = false;
		dieRight = false;
		walk = true;
		// The int overload of Random.Range excludes its maximum, so speed is 2, 3 or 4.
		speed = Random.Range(2, 5);
		tiltLeft = false;
		tiltRight = false;
		count = 0;
		reset = false;
		hasHap= false;
	}
	
	// Update is called once per frame
	void Update () {
	
		// walk true moves left and false moves right, so the object turns back at x 7 and at x
		// -8.6.
		if (transform.position.x > 7 ) {
		walk = true;
		}
		
		if (transform.position.x < -8.6) {
		walk = false;
		}
		
		if (walk == true && tiltRight == false && tiltLeft == false){
			transform.localPosition = new Vector3 (transform.localPosition.x - Time.deltaTime * speed,
				transform.localPosition.y,transform.localPosition.z);
		}
		if (walk == false && tiltRight == false && tiltLeft == false){
			transform.localPosition = new Vector3 (transform.localPosition.x + Time.deltaTime * speed,
				transform.localPosition.y,transform.localPosition.z);
		}
		if (tiltLeft == true) {
			if (transform.position.x < 6.4) {
				transform.localPosition = new Vector3 (transform.localPosition.x + Time.deltaTime * speed,
				transform.localPosition.y,transform.localPosition.z);
				hasHap = true;
			}
		}
		
		
		if (tiltRight == true) {
			if (transform.position.x > -8) {
				transform.localPosition = new Vector3 (transform.localPosition.x - Time.deltaTime * speed,
				transform.localPosition.y,transform.localPosition.z);
				hasHap = true;
			}
		}
		
		// Once a tilt has happened and both tilt flags are clear again, the object eases toward x
		// -2 for two seconds on top of the patrol move; count is never reset, so this runs only
		// once per Start.
		if (hasHap == true && tiltRight == false && tiltLeft == false) {
			if (count <2) {
				transform.position = new Vector3(
				Mathf.MoveTowards(transform.position.x, -2, Time.deltaTime * 2),
				transform.position.y, transform.position.z); 
				count+= Time.deltaTime * 1;
				print ("It's Working");
			}
		}
		
		if (dieLeft == true) {
			transform.localPosition = new Vector3 (transform.localPosition.x + Time.deltaTime * speed * 1.5f,
				transform.localPosition.y,transform.localPosition.z);
		}
		
		if (dieRight == true) {
			transform.localPosition = new Vector3 (transform.localPosition.x - Time.deltaTime * speed * 1.5f,
				transform.localPosition.y,transform.localPosition.z);
		}
		
		
		
	}
}
