/*
 * Holds a single settable hasChair flag with no behavior of its own.
 */
using UnityEngine;

public class ScoreLock : MonoBehaviour {

	protected bool _hasChair;

	public bool hasChair{
		get{ return _hasChair; }
		set{ _hasChair = value; }
	}
}
