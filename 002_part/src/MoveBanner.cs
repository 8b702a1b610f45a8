using UnityEngine;

public class MoveBanner : MonoBehaviour {
	public static float counter;
	public Vector3 origPos;
	// Use this for initialization
	void Start () {
		origPos = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		// counter is static and not reset here, so all banners share one clock and ease toward x 7
		// after 5 seconds.
		counter += Time.deltaTime;
		
		if (counter > 5){
			transform.position = new Vector3(Mathf.Lerp(
				transform.position.x, 7, Time.deltaTime * 2),
				transform.position.y, transform.position.z); 	
		}
		
	}
}
