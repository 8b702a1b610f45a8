/*
 * Runs a match as a state machine stepped in FixedUpdate. STARTING counts down with pings. RUNNING
 * spawns chairs on a random cooldown and counts tagged score objects each step to tilt the ship
 * and find a winner. WINSCREEN waits for a button to reload the scene or return to the title.
 * Spawning runs as a coroutine guarded by _spawningChair, and the static counts and stateOfGame
 * are rewritten here for other scripts to read.
 */
using UnityEngine;
using System.Collections;

public class GameManager : MonoBehaviour {
	public enum GameState
	{
		RUNNING,
		PAUSED,
		WINSCREEN,
		STARTING
	}
	
	public enum TeamColor 
	{
		NONE,
		RED,
		BLUE
	}
	
	public static GameState stateOfGame = GameState.RUNNING;
	public AudioClip[] gameSongList = new AudioClip[2];

	protected GameState _currentState = GameState.STARTING;
	public float timeToStart = 3.0f;
	
	public GameObject sparksParticle;
	public Transform chair1Pos, chair2Pos;
	public GameObject chairPrefab;
	private AudioClip gameSong;
	public AudioClip winSong;
	public static int numBlueChairs;
	public static int numRedChairs;
	public static int numWhiteChairs;
	
	private GameObject[] chairsArray;
	private GameObject blueText;
	private GameObject redText;
	
	public float sinkDepth = 11f;
	public int chairsToWin;
	protected int _chairsToSpawn;
	public float chairCooldownBase = 3;
	public GameManager.TeamColor winningTeam;
	protected bool _loadingScene;
	
	
	protected float _chairSpawnCooldown;
	
	protected static GameManager _instance;
	
	protected int _leftScore;
	protected int _rightScore;
	
	protected UIText _uiText;
	protected Ship _ship;
	protected InstructionsMove _instructions;
	
	protected bool _spawningChair;
	
	public AudioClip lowPingClip;
	public AudioClip highPingClip;
	
	protected float _startCounter;
	
	protected int _lastStartInt;
	
	public GameState currentState
	{
		get { return _currentState; }
		set { _currentState = value; }
	}

	public static GameManager instance{
		get { return _instance; }
	}
	
	public int leftScore{
		get { return _leftScore; }
		set{ _leftScore = value; }
	}
	
	public int rightScore{
		get { return _rightScore; }
		set{ _rightScore = value; }
	}
	
	// Use this for initialization
	void Start () {
		// One above the rounded-up countdown so that the first step always plays a ping: with
		// timeToStart 3 this is 4, while the first step's ceiling of about 2.98 is 3.
		_lastStartInt = Mathf.CeilToInt (timeToStart) + 1;
		
		_instance = this;
		
		_uiText = GameObject.Find("UIText").GetComponent<UIText>();

		

		// With chairsToWin 3 this is 5 chairs in all, two of which are dropped together when the
		// countdown ends.
		_chairsToSpawn = chairsToWin*2 - 1;
		// Random.value lies in [0,1], so the delay falls between chairCooldownBase and
		// chairCooldownBase plus 3 seconds.
		_chairSpawnCooldown = Random.value*3 + chairCooldownBase;
		
		_ship = GameObject.Find("ship").GetComponent<Ship>();
		
		_instructions = GameObject.Find("instructions").GetComponent<InstructionsMove>();
		
		_currentState = GameState.STARTING;
		_startCounter = timeToStart;
		
		tk2dCamera.Instance.audio.enabled = false;
	}
	
	public IEnumerator spawnChair()
	{
		// Picks a point 50 pixels above the top edge, within 50 pixels either side of center, at
		// this object's depth measured from the camera.
		Vector3 chairPos = Camera.main.ScreenToWorldPoint(
			new Vector3( 
				Screen.width/2 + 100*Random.value - 50 , 
				Screen.height + 50, 
				transform.position.z - Camera.main.transform.position.z));
		
		bool chairPosSafe = !Physics.CheckSphere(chairPos, 0.5f, 1 << LayerMask.NameToLayer("Chair"));
		
		// Retries with a new random point once per physics step until no Chair-layer collider lies
		// within 0.5 units of it.
		while(!chairPosSafe)
		{
			yield return new WaitForFixedUpdate();
			chairPos = Camera.main.ScreenToWorldPoint(
				new Vector3( 
					Screen.width/2 + Random.value*100 - 50 , 
					Screen.height + 50, 
					transform.position.z - Camera.main.transform.position.z));
			
			chairPosSafe = !Physics.CheckSphere(chairPos, 0.5f, 1 << LayerMask.NameToLayer("Chair"));
		}
		
		GameObject chairObj = Instantiate(chairPrefab) as GameObject;
		chairObj.rigidbody.MovePosition(chairPos);
		
		_chairsToSpawn--;
		_chairSpawnCooldown = Random.value*3 + chairCooldownBase;
		// Clearing the flag lets FixedUpdate schedule the next spawn once the reset cooldown runs
		// out.
		_spawningChair = false;
	}
	
	void FixedUpdate () {

		stateOfGame = currentState;

		if(currentState == GameState.STARTING)
		{
			_startCounter -= Time.fixedDeltaTime;
			int curStartInt = Mathf.CeilToInt(_startCounter);

			// Plays the low ping each time the displayed second changes, except on reaching 0,
			// where the high ping plays instead.
			if(curStartInt != _lastStartInt && curStartInt != 0)
			{
				audio.PlayOneShot(lowPingClip, 1.0f);
			}

			_lastStartInt = curStartInt;

			_uiText.setLargeText(curStartInt.ToString(), new Color32(255, 0, 248,255));

			if(_startCounter <= 0)
			{				
				audio.clip = highPingClip;
				audio.Play();
				audio.loop = false;

				tk2dCamera.Instance.audio.enabled = true;

				// The two opening chairs drop 50 pixels to the left and right of center, above the
				// top edge.
				Vector3 chairPos = Camera.main.ScreenToWorldPoint(
					new Vector3( 
						Screen.width/2 + 50, 
						Screen.height + 50, 
						transform.position.z - Camera.main.transform.position.z));
				
				Instantiate(chairPrefab, chairPos, Quaternion.identity);
				
				chairPos = Camera.main.ScreenToWorldPoint(
					new Vector3( 
						Screen.width/2 - 50, 
						Screen.height + 50, 
						transform.position.z - Camera.main.transform.position.z));
				
				Instantiate(chairPrefab, chairPos, Quaternion.identity);

				_chairsToSpawn -= 2;

				_uiText.gameObject.SetActive(false);
				_currentState = GameState.RUNNING;
			}
		}
		
		else if(currentState == GameState.RUNNING)
		{
			//Update the chair spawn cooldown.
			if(_chairSpawnCooldown > 0)
			{
				_chairSpawnCooldown -= Time.fixedDeltaTime;
			}
			
			// The flag keeps a second spawn coroutine from starting while one is still searching
			// for a free spot.
			if(_chairsToSpawn > 0 && _chairSpawnCooldown <= 0 && !_spawningChair)
			{
				_spawningChair = true;
				StartCoroutine(spawnChair() );
			}

			// Starts a random looping game song whenever nothing is playing, for example after the
			// high ping ends.
			if (!audio.isPlaying) {
				gameSong = gameSongList[Random.Range(0, gameSongList.Length)];
				audio.clip = gameSong;
				audio.loop = true;
				audio.Play();		
			}

			numRedChairs = 0;
			numBlueChairs = 0;
			numWhiteChairs = 0;

			// The white count uses integer division, so 7 Chair-tagged objects give 2.
			numBlueChairs = GameObject.FindGameObjectsWithTag("Team1Score").Length;
			numRedChairs = GameObject.FindGameObjectsWithTag("Team2Score").Length;
			numWhiteChairs = GameObject.FindGameObjectsWithTag("Chair").Length/3;	

			// When blue is ahead the ship leans to +rotateAngle, when red is ahead to
			// -rotateAngle, and a tie levels it.
			if(numBlueChairs > numRedChairs)
			{
				_ship.targetAngle = _ship.rotateAngle;
			}
			else if(numRedChairs > numBlueChairs)
			{
				_ship.targetAngle = -_ship.rotateAngle;
			}
			else
			{
				_ship.targetAngle = 0;
			}
			
			// Red is checked first, so if both teams reach chairsToWin in the same step, red wins.
			if(numRedChairs >= chairsToWin)
			{
				GameObject smoke = GameObject.Find ("Smoke");
				ParticleSystem[] smokeParticles = smoke.GetComponentsInChildren<ParticleSystem>();
				foreach(ParticleSystem pSys in smokeParticles) {
					pSys.Stop();
				}
				GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
				foreach(GameObject player in players)
				{
					Player p = player.GetComponent<Player>();
					if(p != null)
					{
						p.endGame();
					}
				}
				
				winningTeam = GameManager.TeamColor.RED;
				var textColor = new Color32(231, 147, 232,255);
				_uiText.setLargeText("Pink is King of the World!", textColor);
				_uiText.setSmallText("Start: Replay\nB: Return to Title", textColor);
				_uiText.gameObject.SetActive(true);
				
				// Leaving RUNNING stops the recounting, so this win branch runs only once.
				currentState = GameState.WINSCREEN;
				_ship.targetAngle = -90;
				
				audio.clip = winSong;
        		audio.Play();
			}
			else if(numBlueChairs >= chairsToWin)
			{
				GameObject smoke = GameObject.Find ("Smoke");
				ParticleSystem[] smokeParticles = smoke.GetComponentsInChildren<ParticleSystem>();
				foreach(ParticleSystem pSys in smokeParticles) {
					pSys.Stop();
				}

				GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
				foreach(GameObject player in players)
				{
					Player p = player.GetComponent<Player>();
					if(p != null)
					{
						p.endGame();
					}
				}
				
				winningTeam = GameManager.TeamColor.BLUE;
				var textColor = new Color32(121, 206, 71,255);
				_uiText.setLargeText("Green is King of the World!", textColor);
				_uiText.setSmallText("Start: Replay\nB: Return to Title", textColor);
				_uiText.gameObject.SetActive(true);
				
				currentState = GameState.WINSCREEN;
				_ship.targetAngle = 90;
				
				audio.clip = winSong;
        		audio.Play();
			}
			else
			{
				winningTeam = TeamColor.NONE;
			}
		}
		
		else if(currentState == GameState.WINSCREEN)
		{
			Camera.main.transform.position += 1.0f*Time.fixedDeltaTime*Vector3.up;
			// _loadingScene keeps a held button from starting a second coroutine.
			if(Input.GetButton("Restart") && !_loadingScene){
				_loadingScene = true;
				StartCoroutine(WaitForReload());
			}
			else if(Input.GetButton("Return") && !_loadingScene){
				_loadingScene = true;
				StartCoroutine(WaitForReturnToTitle());
			}
		}
	}
	
	/// <summary>
	/// Waits a frame at a time until the panel has slid up, clears the static counts, which outlive
	/// the scene, then reloads the scene.
	/// </summary>
	protected IEnumerator WaitForReload(){
		_instructions.startMovingUp();

		while(_instructions.movingUp){
			yield return 0;
		}

		numRedChairs = 0;
		numBlueChairs = 0;
		Application.LoadLevel(Application.loadedLevel);
	}
	
	protected IEnumerator WaitForReturnToTitle(){
		_instructions.startMovingUp();
		while(_instructions.movingUp){
			yield return 0;
		}
		numRedChairs = 0;
		numBlueChairs = 0;
		// Makes the title scene start with the instructions shown and slide them down.
		InstructionsTitleMove.InstructionsStartVisible = true;
		Application.LoadLevel("TitleScreen");
	}
}
