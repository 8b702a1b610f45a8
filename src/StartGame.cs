/*
 * On the title screen, Return loads Credits; the first Start press sets the shared letMove, plays
 * the horn once, lifts this object toward y 0.75 and loads PlayScene1 after five seconds.
 */
using UnityEngine;

public class StartGame : MonoBehaviour {
	public AudioSource fogHorn;
	public bool letSound;
	public static bool letMove;
	public float count;
	// Use this for initialization
	void Start () {
		letSound = false;
		letMove = false;
		count = 0;
	}
	// Update is called once per frame
	void Update () {
		if (Input.GetButtonDown("Return")){
			Application.LoadLevel("Credits");
		}
		else if (Input.GetButtonDown("Start") && letMove == false){
			letMove = true;
			letSound = true;
		}
		if (letSound == true){
			fogHorn.Play();
			letSound = false;
		}
		if (letMove == true) {
			// Lerp only approaches 0.75, so the 0.7 check ends the lift.
			if (transform.position.y < 0.7f) {
				transform.position = new Vector3(
					transform.position.x,
					Mathf.Lerp(transform.position.y, 0.75f, Time.deltaTime * 4),
					transform.position.z); 	
			}
			count+= Time.deltaTime;
		}
		
		if (count > 5 ){
		Application.LoadLevel("PlayScene1");	
		}
	}
}
