using UnityEngine;

public class DumbParticle1 : MonoBehaviour {
	public float count;
	// Use this for initialization
	void Start () {
		// Emission stays off until 204 seconds, one second before the DumbParticle burst.
		particleSystem.enableEmission = false;
		count = 0;
	}
	
	// Update is called once per frame
	void Update () {
		count += Time.deltaTime;
		if ((count > 204) && count < 245) particleSystem.enableEmission = true;
		if (count > 245) particleSystem.enableEmission = false;
	}
}
