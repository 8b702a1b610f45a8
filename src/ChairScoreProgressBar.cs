/*
 * Positions and colors a child bar named "progress" so that it fills from a fixed edge:
 * setProgress scales its x by the fraction given and shifts it so its left edge stays at -0.5,
 * e.g. 0.5 gives x -0.25.
 */
using UnityEngine;

public class ChairScoreProgressBar : MonoBehaviour {

	protected Transform _progress;

	// Use this for initialization
	void Start () {
		_progress = transform.FindChild("progress");
	}
	
	// Update is called once per frame
	void Update () {
	    
	}

	public void setColor(Color color)
	{
		if(_progress == null)
		{
			_progress = transform.FindChild("progress");
		}
		_progress.renderer.material.color = color;
	}

	public void setProgress(float percent)
	{
		_progress.localScale = new Vector3(percent, _progress.localScale.y, _progress.localScale.z);
		_progress.localPosition = new Vector3(-.5f + percent/2, _progress.localPosition.y, _progress.localPosition.z);
	}
}
