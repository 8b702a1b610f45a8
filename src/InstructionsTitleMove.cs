/*
 * Hides the cursor on load. When the static flag is set, it snaps the panel to world y 0 and
 * slides it down at 20 units per second to local y -10, clamping there.
 */
using UnityEngine;

public class InstructionsTitleMove : MonoBehaviour {

	public static bool InstructionsStartVisible = false;

	protected bool _movingDown = false;

	// Use this for initialization
	void Start () {

		Screen.showCursor = false;

		if(InstructionsStartVisible)
		{
			transform.position = new Vector3(transform.position.x, 0, transform.position.z);
			_movingDown = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(_movingDown){
			transform.localPosition += Vector3.down*20*Time.deltaTime;
			if(transform.localPosition.y <= -10)						{
				transform.localPosition = new Vector3(transform.localPosition.x, -10, transform.localPosition.z);
				_movingDown = false;
			}
		}	
	}
}
