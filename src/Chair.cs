/*
 * Runs a chair's per-physics-step behaviour. While a player holds it, it looks for overlapping
 * chairs held by the other team and pushes both holders apart. While it lies loose in a goal area,
 * it times how long it stays there, shows a progress bar, and locks it onto the nearest free
 * ScoreLock when time runs out. It also handles the red, spinning "deadly" state and respawns the
 * chair above the screen once it falls far below it. attachToFloor starts the finishAttachToFloor
 * coroutine and stores its handle; detachFromFloor stops it and undoes the lock. Start must run
 * first, because FixedUpdate uses the ship, goal, trail and mesh references it finds.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class Chair : MonoBehaviour {

    public AudioClip clashSound;
    public AudioClip fallingSound;
    public AudioClip lockingSound;
    public AudioClip detachSound;

    public AudioClip bounceSound;
    public AudioClip goalBounceSound;

    public AudioSource audioSource1;
    public AudioSource audioSource2;
    public AudioSource audioSource3;

    public GameObject scoreTextPrefab;
    public GameObject scoreProgressPrefab;
    public GameObject smokePoof;
    public GameObject sparksParticle;
    public GameObject chairPrefab;
    


    public Color chairColor;
    public float safeVelocity = 0.5f;
    public float uprightRotateSpeed = 360;
    public float uprightTranslateSpeed = 10;
    public float detachForce = 20;
    /// <summary>
    /// Seconds a loose chair must stay in one goal before it locks; both goal counters are reset to
    /// this value whenever the chair leaves.
    /// </summary>
    public float timeToLock = 1.5f;
    /// <summary>
    /// Cooldown after a clash during which no new overlap check is made, so one contact does not
    /// repel players on every step.
    /// </summary>
    public float timeToFlip = 0.2f;
    /// <summary>
    /// Grace period after the chair is released (owner set to null) before a deadly chair can lose
    /// that state by coming to rest.
    /// </summary>
    public float deadlyTime = 0.2f;
    /// <summary>
    /// Degrees per second that the mesh spins about its local Y axis while deadly.
    /// </summary>
    public float corkscrewSpeed = 1080;
    protected float _blueCounter;
    protected float _redCounter;
    protected float _flipCounter;
    protected float _deadlyCounter;

    /// <summary>
    /// After a detach, goal detection stays off for this many seconds so the chair cannot
    /// immediately lock again.
    /// </summary>
    public float detachedTime = 0.2f;


    protected Transform _chairMesh;
    protected Renderer _chairOutline;

    protected bool _deadly;
    public bool deadly
    {
        get {
            return _deadly;
        }

        set {
            _deadly = value;
        }
    }

    protected Player _owner;
    public Player owner
    {
        get
        {
            return _owner;
        }

        set
        {
            _owner = value;

            // Releasing the chair restarts the deadly grace timer.
            if(_owner == null)
            {
                _deadlyCounter = deadlyTime;
            }
        }
    }

    protected bool _attachedToFloor;
    public bool attachedToFloor
    {
        get
        {
            return _attachedToFloor;
        }

        set
        {
            _attachedToFloor = value;
        }
    }

    protected int _attachedTeam;
    public int attachedTeam
    {
        get
        {
            return _attachedTeam;
        }

        set
        {
            _attachedTeam = value;
        }
    }

    protected ScoreLock _attachedLock;
    /// <summary>
    /// Handle to the running finishAttachToFloor coroutine, kept so detachFromFloor can stop it.
    /// </summary>
    protected Coroutine _attaching;

    protected Transform _redGoal;
    protected Transform _blueGoal;
    

    /// <summary>
    /// Goal membership from the previous step, compared with the current step to detect entering
    /// and leaving, which creates or destroys the progress bar.
    /// </summary>
    protected bool _lastInRedGoal;
    protected bool _lastInBlueGoal;

    protected ChairScoreText _redGoalText;
    protected ChairScoreText _blueGoalText;

    protected ChairScoreProgressBar _redGoalProgress;
    protected ChairScoreProgressBar _blueGoalProgress;

    protected float _detachedCounter;

    protected bool _onFloor;

    protected Ship _ship;

    protected TrailRenderer _trail;

    /// <summary>
    /// Set to false once respawn starts; this halts FixedUpdate so the respawn coroutine is not
    /// started twice.
    /// </summary>
    protected bool _alive;

	// Use this for initialization
    void Start()
    {
        audioSource1.clip = fallingSound;
        audioSource1.Play();
        _blueCounter = timeToLock;
        _redCounter = timeToLock;
        _alive = true;
        _deadlyCounter = deadlyTime;

        // The ship and its two goal areas are looked up by object name, so renaming them in the
        // scene breaks every chair.
        _ship = GameObject.Find("ship").GetComponent<Ship>();
        _redGoal = _ship.transform.FindChild("redgoalarea");
        _blueGoal = _ship.transform.FindChild("bluegoalarea");

        _trail = transform.FindChild("chairtrail").GetComponent<TrailRenderer>();
        _trail.enabled = false;

        _chairMesh = transform.FindChild("chairmesh");
        // The outline renderer is what changeColor tints.
        _chairOutline = _chairMesh.FindChild("polySurface567").renderer;
    }

    void FixedUpdate()
    {
        // A chair that is waiting to respawn does nothing more.
        if(!_alive) {
            return;
        }

        if(_owner != null)
        {
            int otherTeamNum;
            // Team 1 faces team 2; any other team number is treated as facing team 1.
            if(_owner.teamNum == 1) {
                otherTeamNum = 2;
            } else {
                otherTeamNum = 1;
            }

            if(_flipCounter <= 0f)
            {
                // Only chairs held by the opponent are found: a team-1 owner checks the
                // "Team2Held" layer within radius 0.5.
                Collider[] colliders = Physics.OverlapSphere(transform.position, 0.5f, 1<<LayerMask.NameToLayer(string.Format("Team{0}Held", otherTeamNum)));
                                   //We hit something!
                foreach(Collider collider in colliders) {
                    if(collider.tag == "Chair") {
                        Chair otherChair = collider.GetComponent<Chair>();
                        if(otherChair == null) {
                            // The tagged collider may sit on a child object, so the Chair
                            // component is then taken from its parent.
                            otherChair = collider.transform.parent.GetComponent<Chair>();
                        }

                        float chairAngleDiff = Quaternion.Angle(transform.rotation, otherChair.transform.rotation);
                        float repelVelocity = PhysicsConstants.RepelVelocity;
                        float dragMultiplier = PhysicsConstants.RepelDragMultiplier * 2; 
                        // Chairs turned more than 125 degrees apart repel at double velocity with
                        // base drag; otherwise they use base velocity with double drag. For
                        // example, at 150 degrees you get 2×RepelVelocity and RepelDragMultiplier,
                        // and at 90 degrees RepelVelocity and 2×RepelDragMultiplier.
                        if(chairAngleDiff > 125) {
                            repelVelocity *= 2;
                            dragMultiplier = PhysicsConstants.RepelDragMultiplier;
                        }
                        _owner.repelFromPos(otherChair.owner.transform.position, repelVelocity, dragMultiplier);

                        otherChair.owner.repelFromPos(owner.transform.position, repelVelocity, dragMultiplier);

                        // The clash sound plays here only if the other chair's first source is
                        // idle, which limits doubled sounds when both chairs detect the same hit.
                        if(!otherChair.audioSource1.isPlaying) {
                            audioSource1.clip = clashSound;
                            audioSource1.Play();
                        }

                        // Only the team-1 side passes this test, so a head-on clash makes one
                        // spark burst and one camera shake, not two.
                        if(otherTeamNum == 2 && chairAngleDiff > 125) {
                            GameObject particleEffect = (GameObject) Instantiate(sparksParticle, (transform.position + otherChair.transform.position) * 0.5f, Quaternion.identity);
                            Destroy(particleEffect, 0.5f);

                            SinkingCamera sinkCam = GameObject.Find("tk2dCamera").GetComponent<SinkingCamera>();
                            sinkCam.Shake(0.004f, 0.015f);
                        }

                        // Starts the cooldown and stops after the first opposing chair.
                        _flipCounter = timeToFlip;
                        break;
                    }
                }
            }
        }

        if(_flipCounter > 0f) {
            _flipCounter -= Time.fixedDeltaTime;
        }

        if(_deadlyCounter > 0f) {
            _deadlyCounter -= Time.fixedDeltaTime;
        }

        if(_detachedCounter > 0){
            _detachedCounter -= Time.fixedDeltaTime;
        }

        // A released deadly chair stops being deadly once the grace time is over and both its
        // linear and angular speed are at or below the rigidbody's sleep thresholds.
        if(_owner == null && _deadly && _deadlyCounter <= 0f) {
            if(rigidbody.velocity.magnitude <= rigidbody.sleepVelocity) {
                if(rigidbody.angularVelocity.magnitude <= rigidbody.sleepAngularVelocity) {
                    deadly = false;
                }
            }
        }

        bool detachedClear = _detachedCounter <= 0;

        // Computed now, used at the end of the step to detect that the chair has fallen off
        // screen.
        Vector3 screenPos = Camera.main.WorldToScreenPoint(transform.position);

        RaycastHit floorHit;
        bool onFloor = Physics.Raycast(transform.position, Vector3.down, out floorHit, 0.9f, 1<<LayerMask.NameToLayer("Floor"));

        // Counts as in the blue goal (layer Team1Goal, radius 0.6) only while the game runs, the
        // chair is loose and unlocked, and the detach cooldown is over.
        bool inBlueGoal = GameManager.instance.currentState == GameManager.GameState.RUNNING && _owner == null && !_attachedToFloor && _detachedCounter <= 0 && Physics.CheckSphere(transform.position, 0.6f, 1<<LayerMask.NameToLayer("Team1Goal"));
        //Progress bar
        if(inBlueGoal && !_lastInBlueGoal) {
            GameObject go = Instantiate(scoreProgressPrefab, new Vector3(transform.position.x, transform.position.y + 1, scoreProgressPrefab.transform.position.z),Quaternion.identity) as GameObject;
            _blueGoalProgress = go.GetComponent<ChairScoreProgressBar>();
            _blueGoalProgress.setColor(_blueGoal.renderer.material.color);
        }
        else if(!inBlueGoal && _lastInBlueGoal) {
            Destroy(_blueGoalProgress.gameObject);
        }
        else if(inBlueGoal) {
            _blueGoalProgress.transform.position = new Vector3(transform.position.x, transform.position.y + 1, _blueGoalProgress.transform.position.z);
            // Bar fill rises from 0 to 1 as the counter drains; with timeToLock 1.5 and 0.6
            // seconds left, progress is 1 - 0.6/1.5 = 0.6.
            float progress = 1 - _blueCounter/timeToLock;
            _blueGoalProgress.setProgress(progress);
        }
        _lastInBlueGoal = inBlueGoal;

        // Leaving the goal or being picked up refills the counter, so the time must be spent in
        // one continuous stay.
        if(inBlueGoal && _owner == null && !_attachedToFloor) {
            _blueCounter -= Time.fixedDeltaTime;
        } else {
            _blueCounter = timeToLock;
        }

        bool inRedGoal = GameManager.instance.currentState == GameManager.GameState.RUNNING && _owner == null && !_attachedToFloor && _detachedCounter <= 0 && Physics.CheckSphere(transform.position, 0.6f, 1<<LayerMask.NameToLayer("Team2Goal"));
        if(inRedGoal && !_lastInRedGoal) {
            GameObject go = Instantiate(scoreProgressPrefab, new Vector3(transform.position.x, transform.position.y + 1, scoreProgressPrefab.transform.position.z),Quaternion.identity) as GameObject;
            _redGoalProgress = go.GetComponent<ChairScoreProgressBar>();
            _redGoalProgress.setColor(_redGoal.renderer.material.color);
        }
        else if(!inRedGoal && _lastInRedGoal) {
            Destroy(_redGoalProgress.gameObject);
        }
        else if(inRedGoal) {
            _redGoalProgress.transform.position = new Vector3(transform.position.x, transform.position.y + 1, _redGoalProgress.transform.position.z);
            float progress = 1 - _redCounter/timeToLock;
            _redGoalProgress.setProgress(progress);
        }
        _lastInRedGoal = inRedGoal;

        if(inRedGoal && _owner == null && !_attachedToFloor) {
            _redCounter -= Time.fixedDeltaTime;
        } else {
            _redCounter = timeToLock;
        }

        // Blue is checked before red, so a chair that qualifies for both locks to blue. If
        // attachToFloor finds no free lock, the counter stays at or below zero and the attempt
        // repeats each step.
        if(_owner == null && !_attachedToFloor && detachedClear && inBlueGoal && _blueCounter <= 0){
            chairColor = _blueGoal.renderer.material.color;
            attachToFloor(1, floorHit.point, chairColor);
        } else if(_owner == null && !_attachedToFloor && detachedClear && inRedGoal && _redCounter <= 0){
            chairColor = _redGoal.renderer.material.color;
            attachToFloor(2, floorHit.point, chairColor);
        } else if(_deadly && !_attachedToFloor) {
            changeColor(Color.red);
        } else if(!_attachedToFloor) {
            changeColor(Color.black);
        }

        // The spin and the trail show only once the deadly timer has started counting down from
        // deadlyTime; otherwise yaw snaps back to 0 and the trail is hidden.
        if(_deadly && _deadlyCounter < deadlyTime)
        {
            Vector3 oldScale = _chairMesh.localScale;
            float chairYRot = _chairMesh.localRotation.eulerAngles.y;
            _chairMesh.localRotation = Quaternion.Euler(_chairMesh.localRotation.eulerAngles.x, chairYRot + Time.fixedDeltaTime * corkscrewSpeed, _chairMesh.localRotation.eulerAngles.z);
            _chairMesh.localScale = oldScale;
            _trail.enabled = true;
        } else 
        {
            Vector3 oldScale = _chairMesh.localScale;
            _chairMesh.localRotation = Quaternion.Euler(_chairMesh.localRotation.eulerAngles.x, 0f, _chairMesh.localRotation.eulerAngles.z);
            _chairMesh.localScale = oldScale;

            _trail.enabled = false;
        }


        // Below -Screen.height/2 means half a screen under the bottom edge; only loose chairs in a
        // running game respawn.
        if(screenPos.y < -Screen.height/2 && _owner == null && GameManager.instance.currentState == GameManager.GameState.RUNNING) {
            _alive = false;
            StartCoroutine(respawn());
        }
    }

    protected void changeColor(Color color) {
        _chairOutline.material.color = color;
    }

    /// <summary>
    /// Picks a spawn point 50 pixels above the top of the screen, within 50 pixels either side of
    /// the centre, at the chair's current depth from the camera. It retries each fixed step until
    /// no Chair-layer collider lies within 0.5.
    /// </summary>
    public IEnumerator respawn() {

        Vector3 chairPos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width/2 + UnityEngine.Random.value*100 - 50, Screen.height + 50, transform.position.z - Camera.main.transform.position.z));
        bool chairPosSafe = !Physics.CheckSphere(chairPos, 0.5f, 1 << LayerMask.NameToLayer("Chair"));
        while(!chairPosSafe) 
        {
            yield return new WaitForFixedUpdate();
            chairPos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width/2 + UnityEngine.Random.value*100 - 50, Screen.height + 50, transform.position.z - Camera.main.transform.position.z));
            chairPosSafe = !Physics.CheckSphere(chairPos, 0.5f, 1 << LayerMask.NameToLayer("Chair"));
        }


        // If the game stopped while waiting, this chair stays dead and no replacement is made.
        if(GameManager.instance.currentState != GameManager.GameState.RUNNING) {
            yield break;
        }

        // Respawning replaces the chair with a fresh prefab instance instead of reusing this
        // object.
        GameObject chairObj = Instantiate(chairPrefab) as GameObject;
        chairObj.rigidbody.MovePosition(chairPos);
        Destroy(gameObject);
    }

    public void attachToFloor(int teamNum, Vector3 shipPoint, Color chairColor) {
        // Picks the nearest ScoreLock without a chair among the goal's children, skipping children
        // tagged "Bounce".
        Transform goal = teamNum == 1 ? _blueGoal : _redGoal;

        ScoreLock nearestScoreLock = null;
        float nearestDistance = 0.0f;
        foreach(Transform child in goal) {
            if(child.tag == "Bounce") {
                continue;
            }

            float distance = Vector3.Distance(transform.position, child.position);
            ScoreLock scoreLock = child.GetComponent<ScoreLock>();
            if(nearestScoreLock == null || distance < nearestDistance) {
                if(!scoreLock.hasChair) {
                    nearestScoreLock = scoreLock;
                    nearestDistance = distance;
                }
            }
        }

        // If every lock is taken the chair stays loose and nothing else changes.
        if(nearestScoreLock == null) {
            return;
        }

        audioSource1.clip = lockingSound;
        audioSource1.Play();

        changeColor(chairColor);
        // The mesh's local z offset is 3 while locked; detachFromFloor sets it to -5.
        _chairMesh.transform.localPosition = new Vector3(_chairMesh.transform.localPosition.x, _chairMesh.transform.localPosition.y, 3);
        _attachedToFloor = true;
        _attachedTeam = teamNum;
        // Tag and layer become "Team{n}Score", for example "Team2Score", which removes the chair
        // from Chair-layer checks such as the respawn clearance test.
        gameObject.tag = string.Format("Team{0}Score", _attachedTeam);
        changeLayer(LayerMask.NameToLayer(string.Format("Team{0}Score", teamNum)));

        // Made kinematic so physics stops moving it while the coroutine steers it onto the lock.
        rigidbody.isKinematic = true;

        _attachedLock = nearestScoreLock;
        // The lock is claimed at once, before the chair arrives, so no other chair can pick it in
        // the meantime.
        _attachedLock.hasChair = true;

        _attaching = StartCoroutine(finishAttachToFloor(nearestScoreLock));
    }

    /// <summary>
    /// Each fixed step turns the chair toward the ship's rotation and moves it in x and y toward
    /// the lock, capped per step (at 360 deg/s and a 0.02 s step, 7.2 degrees and 0.2 units). The
    /// lock's position is re-read every step because the ship can move. When the chair is within
    /// 0.1 degrees and 0.1 units, it snaps into place, waits one step, then is parented to the ship
    /// so it moves with it.
    /// </summary>
    protected IEnumerator finishAttachToFloor(ScoreLock scoreLock) {
        Vector2 shipSurfacePos = scoreLock.transform.position;
        float rotDistance = Quaternion.Angle(transform.rotation, _ship.transform.rotation);
        float linDistance = Vector2.Distance(transform.position, shipSurfacePos);
        while(rotDistance >= 0.1f || linDistance > 0.1f) {
            shipSurfacePos = scoreLock.transform.position;
            rotDistance = Quaternion.Angle(transform.rotation, _ship.transform.rotation);
            linDistance = Vector2.Distance(transform.position, shipSurfacePos);
            float maxRotDelta = Mathf.Min(rotDistance, uprightRotateSpeed*Time.fixedDeltaTime);
            float maxTranslateDelta = Mathf.Min(linDistance, uprightTranslateSpeed*Time.fixedDeltaTime); 
            transform.rotation = Quaternion.RotateTowards(transform.rotation, _ship.transform.rotation, maxRotDelta);
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(shipSurfacePos.x, shipSurfacePos.y, transform.position.z), maxTranslateDelta);

            yield return new WaitForFixedUpdate();
        }

        shipSurfacePos = scoreLock.transform.position;
        rigidbody.MovePosition(new Vector3(shipSurfacePos.x, shipSurfacePos.y, transform.position.z));
        rigidbody.MoveRotation(_ship.transform.rotation);

        yield return new WaitForFixedUpdate();
        transform.parent = _ship.transform;
    }

    /// <summary>
    /// The detach sound and sparks play even when the chair is not locked; the state changes below
    /// happen only for a locked chair.
    /// </summary>
    public void detachFromFloor() {
        _chairMesh.transform.localPosition = new Vector3(_chairMesh.transform.localPosition.x, _chairMesh.transform.localPosition.y, -5);
        audioSource1.clip = detachSound;
        audioSource1.Play();

        GameObject particleEffect = (GameObject) Instantiate(sparksParticle, transform.position - new Vector3(0, 0.5f, 0), Quaternion.identity);
        Destroy(particleEffect, 0.5f);

        if(!_attachedToFloor) {
            return;
        }

        _attachedLock.hasChair = false;
        _detachedCounter = detachedTime;
        // Stops the approach coroutine in case the chair is detached before it finished settling.
        StopCoroutine(_attaching);


        // Team 1 chairs are flung up-left and team 2 chairs up-right. After normalising, the
        // direction is about (±0.707, 0.707), so detachForce 20 gives an impulse of about (±14.1,
        // 14.1).
        Vector2 forceDir = _attachedTeam == 1 ? new Vector2(-1, 1) : new Vector2(1, 1); 
        forceDir.Normalize();
        transform.parent = null;
        rigidbody.isKinematic = false;
        changeLayer(LayerMask.NameToLayer("Chair"));

        _attachedToFloor = false;

        // Applying the impulse 0.8 units behind the centre, along the push direction, makes the
        // chair spin as it flies.
        rigidbody.AddForceAtPosition(forceDir * detachForce, transform.position - (Vector3)(forceDir*0.8f), ForceMode.Impulse);
        changeColor(Color.black);
        gameObject.tag = "Chair";
    }

    /// <summary>
    /// Changes the layer of this object and its direct children only; deeper descendants keep their
    /// layers.
    /// </summary>
    public void changeLayer(int newLayer) {
        gameObject.layer = newLayer;
        foreach(Transform child in transform) {
            child.gameObject.layer = newLayer;
        }
    }

    void OnCollisionEnter(Collision other)
    {
        // Any collision while moving sideways plays the bounce sound and a short smoke puff.
        if(Mathf.Abs(rigidbody.velocity.x) > 0f) {
            audioSource3.clip = bounceSound;
            audioSource3.Play();
            GameObject poof = (GameObject) Instantiate(smokePoof, transform.position - new Vector3(0, 0.7f, 0), Quaternion.identity);
            Destroy(poof, 0.7f);
        }

        foreach(ContactPoint contact in other.contacts) {
            Collider hitCollider = contact.otherCollider;
            if(hitCollider.tag == "Bounce") {
                // The goal-bounce effect plays only if the chair was still deadly when it struck a
                // "Bounce" object; deadly is cleared afterward, so the effect fires once.
                if(_deadly) {
                    audio.PlayOneShot(goalBounceSound);
                    hitCollider.animation.Play("GoalBounce");
                }
                _deadly = false;
                _onFloor = true;
            }
        }

        foreach(ContactPoint contact in other.contacts) {
            Collider hitCollider = contact.otherCollider;
            // Touching anything tagged "Floor" also ends the deadly state.
            if(hitCollider.tag == "Floor") {
                _deadly = false;
                _onFloor = true;
            }
        }
    }

    /// <summary>
    /// Stay and exit events keep _onFloor matched to contact with "Floor"-tagged colliders only.
    /// </summary>
    void OnCollisionStay(Collision other)
    {
        if(other.collider.tag == "Floor") {
            _onFloor = true;
        }
    }

    void OnCollisionExit(Collision other)
    {
        if(other.collider.tag == "Floor") {
            _onFloor = false;
        }
    }
}
