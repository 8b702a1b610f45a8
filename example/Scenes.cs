using System.Linq;
using UnityEngine;

/// <summary>
/// The three levels in build order, each made in code: the names, tags, layers, children, components
/// and field values that the scripts look up or are handed. No art: blank clips, plain colours.
/// </summary>
public static class Scenes {

	public static readonly Color Green = new Color32(121, 206, 71, 255);
	public static readonly Color Pink = new Color32(231, 147, 232, 255);

	/// <summary>The title's lights, lit or burnt out.</summary>
	public static GameObject[] Lights = new GameObject[0];

	/// <summary>
	/// Clearing first lets a second call rebuild the list without duplicates. The order here is the
	/// build order, so the title is level 0 and the credits level 2.
	/// </summary>
	public static void Register() {
		Engine.Levels.Clear();
		Engine.Levels.Add(("TitleScreen", TitleScreen));
		Engine.Levels.Add(("PlayScene1", PlayScene1));
		Engine.Levels.Add(("Credits", Credits));
	}

	/// <summary>
	/// The position is set after parenting, so x and y are relative to the parent. z is always 0.
	/// </summary>
	static GameObject Make(string name, GameObject parent, float x = 0, float y = 0) {
		var go = new GameObject(name);
		if(parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static AudioSource Sound(GameObject go, string clip, float length) {
		AudioSource source = go.AddComponent<AudioSource>();
		// A null name leaves the source without a clip.
		source.clip = clip == null ? null : new AudioClip(clip, length);
		return source;
	}

	static GameObject MainCamera(string name) {
		GameObject camera = Make(name, null);
		camera.tag = "MainCamera";
		// At z -10 the camera sits in front of everything Make places at z 0. An orthographic size
		// of 10 shows world y -10 to 10 around it.
		camera.transform.position = new Vector3(0, 0, -10);
		camera.AddComponent<Camera>().orthographicSize = 10;
		return camera;
	}

	static BoxCollider Box(GameObject go, string layer, float centerY, float width, float height) {
		go.layer = LayerMask.NameToLayer(layer);
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.center = new Vector3(0, centerY, 0);
		box.size = new Vector3(width, height, 1);
		return box;
	}

	static GameObject Effect(string name) {
		GameObject effect = Make(name, null);
		effect.AddComponent<ParticleSystem>();
		return Engine.KeepOut(effect);
	}

	public static void TitleScreen() {
		MainCamera("Main Camera");

		GameObject title = Make("title", null, 0, -3);
		title.AddComponent<StartGame>().fogHorn = Sound(title, "foghorn", 3);

		GameObject music = Make("music", null);
		StopSound stopSound = music.AddComponent<StopSound>();
		stopSound.music = Sound(music, "titlemusic", 60);
		stopSound.music.loop = true;
		stopSound.music.Play();

		Make("instructions", null, 0, -30).AddComponent<InstructionsTitleMove>();
		Make("titleship", null, 0, -6).AddComponent<DetectRotate>();
		// Six lights at x -10 to 8, y 5. Each load of the title replaces the array with the newly
		// made lights.
		Lights = new[] { -10f, -9f, -3f, 3f, 6f, 8f }.Select(x => Make("light", null, x, 5)).ToArray();
		foreach(GameObject light in Lights) {
			light.AddComponent<Renderer>();
			light.AddComponent<Flicker>();
		}
		Make("runner", null, 0, -4).AddComponent<DudeRunning>();
		GameObject sounds = Make("sounds", null);
		sounds.AddComponent<PlaySounds>().electric = Sound(sounds, "zap", 0.5f);
		Make("banner", null, -10, 7).AddComponent<MoveBanner>();
		Make("titleopacity", null).AddComponent<TitleOpacityChange>();
		Make("moveaway", null).AddComponent<moveAway>();
		Make("particles", null).AddComponent<ParticleSystem>().gameObject.AddComponent<DumbParticle>();
		Make("particles1", null).AddComponent<ParticleSystem>().gameObject.AddComponent<DumbParticle1>();

		GameObject titleChair = Make("titlechairprefab", null);
		titleChair.AddComponent<Rigidbody>();
		titleChair.AddComponent<BoxCollider>();
		Make("titlechair", null, -12, -2).AddComponent<TitleChair>().chair = Engine.KeepOut(titleChair);
	}

	public static void PlayScene1() {
		GameObject managerObj = Make("GameManager", null);
		GameManager manager = managerObj.AddComponent<GameManager>();
		// This source gets no clip; the manager's clips are the fields set below.
		Sound(managerObj, null, 0);
		manager.chairsToWin = 3;
		manager.timeToStart = 3;
		manager.gameSongList = new[] { new AudioClip("song1", 30), new AudioClip("song2", 30) };
		manager.winSong = new AudioClip("winsong", 10);
		manager.lowPingClip = new AudioClip("lowping", 0.3f);
		manager.highPingClip = new AudioClip("highping", 0.5f);

		GameObject camera = MainCamera("tk2dCamera");
		camera.AddComponent<tk2dCamera>();
		camera.AddComponent<SinkingCamera>();
		Sound(camera, null, 0);

		GameObject ship = Make("ship", null, 0, -5);
		// The physics step skips kinematic bodies, so the ship never moves by its velocity.
		ship.AddComponent<Rigidbody>().isKinematic = true;
		ship.AddComponent<Ship>();
		// Under the ship at y -5 the floor's centre is at y -5.5. Its box, 1 high, spans y -6 to
		// -5, so its top is at y -5.
		GameObject floor = Make("floor", ship, 0, -0.5f);
		floor.tag = "Floor";
		Box(floor, "Floor", 0, 24, 1);
		Goal(ship, "bluegoalarea", "Team1Goal", -8, Green);
		Goal(ship, "redgoalarea", "Team2Goal", 8, Pink);

		GameObject uiText = Make("UIText", null, 0, 3);
		uiText.AddComponent<UIText>();
		foreach(string size in new[] { "large", "small" }) {
			GameObject front = Make("front" + size + "text", uiText);
			front.AddComponent<tk2dTextMesh>();
			// Each back text is a child of its front text, which is a child of UIText.
			Make("back" + size + "text", front).AddComponent<tk2dTextMesh>();
		}

		Make("instructions", null).AddComponent<InstructionsMove>();
		GameObject smoke = Make("Smoke", null);
		Make("smoke1", smoke).AddComponent<ParticleSystem>();
		Make("smoke2", smoke).AddComponent<ParticleSystem>();

		for(int team = 1; team <= 2; team++) {
			// Team 1 starts at x -4 and team 2 at x 4. Team numbers are 1 and 2, not 0 and 1.
			GameObject player = Make("player" + team, null, team == 1 ? -4 : 4, -4);
			player.tag = "Player";
			player.AddComponent<Rigidbody>();
			player.AddComponent<Player>().teamNum = team;
		}

		Make("PhysicsConstants", null).AddComponent<PhysicsConstants>();
		Make("band", null).AddComponent<tk2dSpriteAnimator>().gameObject.AddComponent<Band>();
		GameObject waves = Make("waves", null, 0, -8);
		waves.transform.localScale = new Vector3(2, 1, 1);
		// The parent's x scale of 2 puts the four waves at world x 0, 2, 4 and 6, at y -8.
		for(int i = 0; i < 4; i++) Make("wave", waves, i).AddComponent<Wave>();

		GameObject progressBar = Make("progressbar", null);
		progressBar.AddComponent<ChairScoreProgressBar>();
		Make("progress", progressBar).AddComponent<Renderer>();
		Engine.KeepOut(progressBar);
		GameObject sparks = Effect("sparks"), poof = Effect("smokepoof");
		// Two chair prefabs hand each other on, so a respawn makes a fresh chair and not a copy of
		// the dying one.
		Chair first = ChairPrefab(progressBar, sparks, poof), second = ChairPrefab(progressBar, sparks, poof);
		first.chairPrefab = second.gameObject;
		second.chairPrefab = first.gameObject;
		// The manager gets only the first prefab; each chair prefab refers on to the other.
		manager.chairPrefab = first.gameObject;
	}

	/// <summary>
	/// With the goal's scale (6, 0.5), a box of centre 2 and size 1 x 4 becomes 6 wide and 2 high,
	/// centred 1 above the goal. For the red goal at world (8, -5), it spans x 5 to 11 and y -5 to
	/// -3.
	/// </summary>
	static void Goal(GameObject ship, string name, string layer, float x, Color color) {
		GameObject goal = Make(name, ship, x);
		goal.transform.localScale = new Vector3(6, 0.5f, 1);
		Box(goal, layer, 2, 1, 4);
		goal.AddComponent<Renderer>().material.color = color;
		goal.AddComponent<Goal>();
		// Local x ±0.5 scales to ±3, the goal's outer edge. The blue wall stands at x -11 and the
		// red at x 11, each 0.6 wide and 2 high.
		GameObject bounce = Make("bounce", goal, x < 0 ? -0.5f : 0.5f);
		bounce.tag = "Bounce";
		Box(bounce, "Default", 2, 0.1f, 4);
		bounce.AddComponent<Animation>();
	}

	static Chair ChairPrefab(GameObject progressBar, GameObject sparks, GameObject poof) {
		// Each chair starts at y 20, above the camera's top edge at y 10.
		GameObject chairObj = Make("chair", null, 0, 20);
		chairObj.tag = "Chair";
		Box(chairObj, "Chair", 0, 1, 1);
		chairObj.AddComponent<Rigidbody>();
		Chair chair = chairObj.AddComponent<Chair>();
		chair.audioSource1 = Sound(chairObj, null, 0);
		chair.audioSource2 = Sound(chairObj, null, 0);
		chair.audioSource3 = Sound(chairObj, null, 0);
		chair.clashSound = new AudioClip("clash", 0.5f);
		chair.fallingSound = new AudioClip("falling", 1);
		chair.lockingSound = new AudioClip("lock", 0.5f);
		chair.detachSound = new AudioClip("detach", 0.5f);
		chair.bounceSound = new AudioClip("bounce", 0.3f);
		chair.goalBounceSound = new AudioClip("goalbounce", 0.5f);
		chair.scoreProgressPrefab = progressBar;
		chair.sparksParticle = sparks;
		chair.smokePoof = poof;
		Make("chairtrail", chairObj).AddComponent<TrailRenderer>();
		Make("polySurface567", Make("chairmesh", chairObj)).AddComponent<Renderer>();
		Engine.KeepOut(chairObj);
		return chair;
	}

	public static void Credits() {
		MainCamera("Main Camera");
		Make("credits", null, 0, -10).AddComponent<moveCredits>();
		Make("leave", null).AddComponent<LeaveCredits>();
	}
}
