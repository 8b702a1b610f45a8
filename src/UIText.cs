/*
 * Sets a large and a small line of text, each made of a front mesh and a back mesh. The color goes
 * only to the front mesh, and both meshes are committed so they rebuild.
 */
using UnityEngine;

public class UIText : MonoBehaviour {

	protected tk2dTextMesh _frontLargeText;
	protected tk2dTextMesh _backLargeText;
	protected tk2dTextMesh _frontSmallText;
	protected tk2dTextMesh _backSmallText;

	// Use this for initialization
	void Start () {
		
		// Each back mesh is looked up under its front mesh, not under this object, and the setters
		// rely on Start having run first.
		_frontLargeText = transform.FindChild("frontlargetext").GetComponent<tk2dTextMesh>();
		_backLargeText = _frontLargeText.transform.FindChild("backlargetext").GetComponent<tk2dTextMesh>();

		_frontSmallText = transform.FindChild("frontsmalltext").GetComponent<tk2dTextMesh>();
		_backSmallText = _frontSmallText.transform.FindChild("backsmalltext").GetComponent<tk2dTextMesh>();
	}

	public void setLargeText(string text, Color color)
	{
		_frontLargeText.color = color;
		_frontLargeText.text = text;
		_backLargeText.text = text;
		_frontLargeText.Commit();
		_backLargeText.Commit();
	}

	/// <summary>
	/// The overloads without a color fall back to white.
	/// </summary>
	public void setLargeText(string text)
	{
		setLargeText(text, Color.white);
	}

	public void setSmallText(string text, Color color)
	{
		_frontSmallText.color = color;
		_frontSmallText.text = text;
		_backSmallText.text = text;
		_frontSmallText.Commit();
		_backSmallText.Commit();
	}
	
	public void setSmallText(string text)
	{
		setSmallText(text, Color.white);
	}
	
	// Update is called once per frame
	void Update () {
	  
	}
}
