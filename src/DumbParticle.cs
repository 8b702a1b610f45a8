using UnityEngine;

public class DumbParticle : MonoBehaviour {
	public float count;
// Use this for initialization
	void Start () {
		count = 0;
	}
	
	// Update is called once per frame
	void Update () {
		// count is seconds since Start. The burst runs from 205 to 245 seconds, and then emission
		// stops.
		count += Time.deltaTime;
		
		if ((count > 205) && (count < 245)){
			particleSystem.emissionRate = 1000;
			particleSystem.maxParticles = 10000;
			particleSystem.startSpeed = 25;
		}
		Debug.Log(count);
		if (count > 245) particleSystem.enableEmission = false;
	}
}
