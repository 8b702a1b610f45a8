using UnityEngine;

public class Wave : MonoBehaviour {
	
	public float frequency = 2;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Phase depends on the piece's x position scaled by the parent, so neighbouring pieces bob
		// out of step and form a travelling wave of height 0.8.
		float newY = 0.8f * Mathf.Sin(Time.time * frequency + transform.localPosition.x * transform.parent.localScale.x / 3.2f);
		transform.localPosition = new Vector3(transform.localPosition.x, newY, transform.localPosition.z);
	}
}
