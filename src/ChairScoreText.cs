using UnityEngine;

public class ChairScoreText : MonoBehaviour {
	
	public tk2dTextMesh frontText;
	public tk2dTextMesh backText;
	
	// Use this for initialization
	void Start () {
	   
	}
	
	/// <summary>
	/// Only the front text takes the colour; the back copy keeps its own.
	/// </summary>
	public void setText(string text, Color color)
	{
		frontText.color = color;
		frontText.text = text;
		backText.text = text;
		frontText.Commit();
		backText.Commit();
	}

	// Update is called once per frame
	void Update () {
	    
	}
}
