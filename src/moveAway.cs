using UnityEngine;

public class moveAway : MonoBehaviour {
	public float counter;
	// Use this for initialization
	void Start () {
		counter = 0;
	}
	
	// Update is called once per frame
	void Update () {
	
			// Falls 30 units per second whatever the frame rate.
			transform.localPosition = new Vector3(transform.localPosition.x, 
													transform.localPosition.y - Time.deltaTime * 30f, 
													transform.localPosition.z);
	
	}
}
