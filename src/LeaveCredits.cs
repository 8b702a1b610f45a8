using UnityEngine;

public class LeaveCredits : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Any key returns to the title with the instructions hidden.
		if(Input.anyKeyDown){
			InstructionsTitleMove.InstructionsStartVisible = false;
			Application.LoadLevel("TitleScreen");
		}
	}
}
