using UnityEngine;

public class MoveBanner : MonoBehaviour {
	public float counter;
	public Vector3 origPos;
	// Use this for initialization
	void Start () {
		origPos = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		// Each banner keeps its own clock and eases toward x 7 after 5 seconds.
		counter += Time.deltaTime;
		
		if (counter > 5){
			transform.position = new Vector3(Mathf.Lerp(
				transform.position.x, 7, Time.deltaTime * 2),
				transform.position.y, transform.position.z); 	
		}
		
	}
}
