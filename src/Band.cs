/*
 * Plays the "Band" animation while the game is running, and every frame eases the band's x
 * position toward a target. The target is -0.2 when blue chairs outnumber red, 0.1 when red
 * outnumbers blue, and -0.05 on a tie.
 */
using UnityEngine;

public class Band : MonoBehaviour {

	private tk2dSpriteAnimator _animator;
	
	void Start () {
	    _animator = GetComponent<tk2dSpriteAnimator>();
		transform.localPosition = new Vector3(-0.05f, 3.5f, 0);		
	}
	
	// Update is called once per frame
	void Update () {
	    if(GameManager.instance.currentState == GameManager.GameState.RUNNING) {
	        _animator.Play("Band");
	    }
	    if(GameManager.numBlueChairs > GameManager.numRedChairs) {
	        Vector3 start = transform.localPosition;
            Vector3 end = new Vector3(-0.2f, 3.5f, 0);
            // Lerp by Time.deltaTime moves a small fraction of the remaining gap each frame (about
            // 1.7% at 60 fps), so the band glides toward the target and never quite reaches it.
            transform.localPosition = Vector3.Lerp(start, end, Time.deltaTime);
	    }
        if(GameManager.numBlueChairs < GameManager.numRedChairs) {
	        Vector3 start = transform.localPosition;
            Vector3 end = new Vector3(0.1f, 3.5f, 0);
            transform.localPosition = Vector3.Lerp(start, end, Time.deltaTime);
	    }
        if(GameManager.numBlueChairs == GameManager.numRedChairs) {
	        Vector3 start = transform.localPosition;
            Vector3 end = new Vector3(-0.05f, 3.5f, 0);
            transform.localPosition = Vector3.Lerp(start, end, Time.deltaTime);
	    }
	}
}
