using UnityEngine;

public class moveCredits : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Credits rise 1.1 units per second whatever the frame rate.
		transform.position = new Vector3(transform.position.x, transform.position.y + Time.deltaTime * 1.1f, transform.position.z);
	}
}
