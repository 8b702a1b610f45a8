/*
 * Holds inspector-tuned movement values and exposes them through static properties that read one
 * registered instance. Start registers that instance and sets the global physics gravity from the
 * gravity field, so the default gives a downward pull of 200.
 */
using UnityEngine;

public class PhysicsConstants : MonoBehaviour {
	
	public float runVelocity = 50;
	public float jumpVelocity = 100;
	public float gravity = -200;
	public float airDragMultiplier = 4;
	public float groundDragMultiplier = 15;
	public float rotateSpeed = 540;
	public int jumpCounter = 15;
	public float throwForce = 55;
	public float knockoutVelocity = 20;
	public float knockoutAngularVelocity = 10;
	public float repelVelocity = 25;
	public float repelDragMultiplier = 20;
	
	public float knockoutRepelForce = 25;
	
	public float chairAttachLinSpeed = 10;
	public float chairAttachRotSpeed = 540;
	
	/// <summary>
	/// This is assigned only in Start, so reading any static property before then dereferences null
	/// and throws.
	/// </summary>
	protected static PhysicsConstants _instance = null;
	
	public static float RunVelocity
	{
		get{ return _instance.runVelocity; }
	}
	public static float JumpVelocity
	{
		get{ return _instance.jumpVelocity; }
	}
	public static float Gravity
	{
		get{ return _instance.gravity; }
	}
	public static float AirDragMultiplier
	{
		get{ return _instance.airDragMultiplier; }
	}
	public static float GroundDragMultiplier
	{
		get{ return _instance.groundDragMultiplier; }
	}
	public static float RotateSpeed
	{
		get{ return _instance.rotateSpeed; }
	}
	public static int JumpCounter
	{
		get{ return _instance.jumpCounter; }
	}
	public static float ThrowForce{
		get{ return _instance.throwForce; }
	}
	public static float KnockoutVelocity{
		get{ return _instance.knockoutVelocity; }
	}
	public static float KockoutAngularVelocity
	{
		get{ return _instance.knockoutAngularVelocity; }
	}
	public static float RepelVelocity{
		get{ return _instance.repelVelocity; }
	}
	public static float RepelDragMultiplier{
		get{ return _instance.repelDragMultiplier; }
	}
	public static float KnockoutRepelForce{
		get{ return _instance.knockoutRepelForce; }
	}
	public static float ChairAttachLinSpeed{
		get{ return _instance.chairAttachLinSpeed; }
	}
	public static float ChairAttachRotSpeed{
		get{ return _instance.chairAttachRotSpeed; }
	}
	
	public static PhysicsConstants instance
	{
		get{ return _instance; }
	}
	
	// Use this for initialization
	void Start () {
		// If more than one instance exists, the one whose Start runs last is the one that the
		// static properties read.
		_instance = this;
		// Only the y component is set, so gravity points straight down when the value is negative.
		Physics.gravity = new Vector3(0, gravity, 0);
	}
	
	// Update is called once per frame
	void Update () {
	  
	}
}
