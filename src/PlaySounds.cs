using UnityEngine;

public class PlaySounds : MonoBehaviour {
	public AudioSource electric;
	public bool startFrame;
	
	
	public PlaySounds() {
		startFrame = true;
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Skips the first frame, but the flag stays set and plays next frame. Only one zap plays
		// per frame however many lights burn out.
		if (Flicker.makeSound && startFrame == false) {
			electric.Play();
			Flicker.makeSound = false;
		}
		startFrame = false;
	}
}
