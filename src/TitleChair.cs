/*
 * From Start on, spawns a copy of chair here every two seconds without end, giving it a velocity
 * of 5 along this object's local x, gravity, dynamics and an explosion push.
 */
using UnityEngine;
using System.Collections;

public class TitleChair : MonoBehaviour {
	public GameObject chair;
	// Use this for initialization
	void Start () {
		StartCoroutine(spawnChair());
	}
	
	// Update is called once per frame
	void Update () {
	  
	}

	IEnumerator spawnChair ()
	{
		while(true){
			GameObject newChair = Instantiate(chair, transform.position, Quaternion.identity) as GameObject;
			newChair.rigidbody.velocity = transform.TransformDirection(new Vector3(5f, 0, 0));
			newChair.rigidbody.useGravity = true;
			newChair.rigidbody.isKinematic = false;
			newChair.rigidbody.AddExplosionForce(100f, newChair.transform.localPosition, 1f);
			yield return new WaitForSeconds(2f);
		}
	}
}
