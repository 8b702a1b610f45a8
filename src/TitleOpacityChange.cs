using UnityEngine;

public class TitleOpacityChange : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Not scaled by deltaTime: 100 units per frame, 6000 per second at 60 fps.
		transform.position = new Vector3(transform.position.x + 100, transform.position.y, transform.position.z);
	}
}
