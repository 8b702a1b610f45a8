/*
 * Creates one ScoreLock child per chair needed to win, spaced evenly along local x between -0.5
 * and 0.5 at local y 2.
 */
using UnityEngine;

public class Goal : MonoBehaviour {


	// Use this for initialization
	void Start () {
		int numLocks =  GameManager.instance.chairsToWin;
		// Each lock sits at the centre of its slot: with 3 locks, at about -0.333, 0 and 0.333.
		float lockBegin = -0.5f + 0.5f/numLocks;

		for(int i = 0; i<numLocks; i++) {
			GameObject lockObj = new GameObject(string.Format("lock{0}", i));
			lockObj.AddComponent<ScoreLock>();
			lockObj.transform.parent = transform;
			lockObj.transform.localScale = Vector3.one;
			lockObj.transform.localPosition = new Vector3(lockBegin, 2, 0);
			lockBegin += 1.0f/numLocks;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
