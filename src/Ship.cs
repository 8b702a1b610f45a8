/*
 * Each physics step rotates the rigidbody about z toward targetAngle, which GameManager sets, by
 * at most rotateSpeed degrees per second; with 10 and a 0.02 s step, that is 0.2 degrees.
 */
using UnityEngine;

public class Ship : MonoBehaviour {
	public float frequency = 0.2f;
	public float amplitude = 5.0f;
	public float rotateSpeed = 10.0f;
	public float rotateAngle = 30;
	
	protected float _targetAngle;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void FixedUpdate ()
	{	
		float totalAngle = Quaternion.Angle(transform.rotation, Quaternion.Euler(0, 0, _targetAngle));
		float step = Mathf.Min(this.rotateSpeed * Time.fixedDeltaTime, totalAngle);
		rigidbody.MoveRotation(Quaternion.RotateTowards(transform.rotation, Quaternion.Euler(0, 0, _targetAngle), 
			step));
	}
	
	public float targetAngle{
		get{ return _targetAngle; }
		set{ _targetAngle = value; }
	}
}
