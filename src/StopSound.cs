using UnityEngine;

public class StopSound : MonoBehaviour {
	
	public AudioSource music;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Checked every frame because letMove is a static that the title screen's StartGame sets.
		if (StartGame.letMove == true) {
			music.Stop();
		}
		
		Debug.Log (StartGame.letMove);
	}
}
