using UnityEngine;

public class SinkingCamera : MonoBehaviour {

	private Vector3 originPosition;
	private Quaternion originRotation;
	private float shake_decay;
	private float shake_intensity;
	public Transform player1, player2;
	private float cameraLeftLimit, cameraRightLimit, cameraUpLimit, cameraDownLimit;
	public float sinkSpeed = 0.2f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		// Each frame jitters around the pose saved by Shake, and the intensity drops by the decay
		// amount per frame until it reaches zero; then the saved pose is restored.
		if(shake_intensity > 0){
			transform.position = originPosition + Random.insideUnitSphere * shake_intensity;
			// The quaternion components are offset directly and not renormalised, so the tilt
			// grows with intensity.
			transform.rotation = new Quaternion(
				originRotation.x + Random.Range(-shake_intensity,shake_intensity) * .2f,
				originRotation.y + Random.Range(-shake_intensity,shake_intensity) * .2f,
				originRotation.z + Random.Range(-shake_intensity,shake_intensity) * .2f,
				originRotation.w + Random.Range(-shake_intensity,shake_intensity) * .2f);
			shake_intensity -= shake_decay;
			if(shake_intensity <= 0){
				transform.position = originPosition;
				transform.rotation = originRotation;
			}
		}
	}
	
	/// <summary>
	/// Saves the current pose as the centre of the shake; call it again to restart from wherever
	/// the camera is now.
	/// </summary>
	public void Shake(float decay, float intensity){
		originPosition = transform.position;
		originRotation = transform.rotation;
		shake_decay = decay;
		shake_intensity = intensity;
	}
}
