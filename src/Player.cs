using UnityEngine;

/// <summary>
/// The player's side of the chair calls: its team, being pushed away in a clash, and being stilled
/// when the game is won.
/// </summary>
public class Player : MonoBehaviour {

	public int teamNum = 1;

	protected float _repelDrag;

	void FixedUpdate () {
		// The drag multiplier eases the repel speed back toward rest; a larger one stops it sooner.
		rigidbody.velocity = Vector3.Lerp(rigidbody.velocity, Vector3.zero, _repelDrag * Time.fixedDeltaTime);
	}

	/// <summary>
	/// Sends the player straight away from pos at repelVelocity.
	/// </summary>
	public void repelFromPos(Vector3 pos, float repelVelocity, float dragMultiplier)
	{
		rigidbody.velocity = (transform.position - pos).normalized * repelVelocity;
		_repelDrag = dragMultiplier;
	}

	/// <summary>
	/// Stills the player for good: a kinematic body no longer moves by its velocity.
	/// </summary>
	public void endGame()
	{
		rigidbody.velocity = Vector3.zero;
		rigidbody.isKinematic = true;
	}
}
