/*
 * Slides the panel down at 30 units per second from scene start until its local y reaches -20.
 * After startMovingUp it slides back up to local y 0, clamps there and clears movingUp, which
 * GameManager polls before loading a scene.
 */
using UnityEngine;

public class InstructionsMove : MonoBehaviour {

	protected bool _movingUp;
	protected bool _movingDown = true;

	public bool movingUp
	{
		get { return _movingUp; }
	}

	// Use this for initialization
	void Start () {
	   
	}
	
	// Update is called once per frame
	void Update () {
		if(_movingDown)
		{
			transform.localPosition += Vector3.down*30*Time.deltaTime;
			if(transform.localPosition.y <= -20)
			{
				_movingDown = false;
			}
		}
		if(_movingUp)
		{
			transform.localPosition += Vector3.up*30*Time.deltaTime;
			if(transform.localPosition.y >= 0)
			{
				transform.localPosition = new Vector3(transform.localPosition.x, 0, transform.localPosition.z);
				_movingUp = false;
			}
		}
	}

	public void startMovingUp(){
		_movingUp = true;
	}
}
