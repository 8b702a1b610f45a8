/*
 * Boots PlayScene1 and lets it run, using Session commands for chairs and buttons, to check the
 * countdown, timed chair drops, goal locking, the ship's tilt, the win screen and its exits,
 * fallen-chair replacement and the waves. With no gravity in this physics, tests place chairs
 * themselves.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlaySceneTests : Session {

	[Fact]
	public void CountdownPingsThreeTwoOneThenDropsTwoChairs() {
		Program.Boot("PlayScene1");
		Engine.Run(1);
		Assert.InRange(Find("instructions").transform.position.y, -20.6f, -20);
		Engine.Run(2.02f);
		// Finds where each countdown number was first printed; the indexes must rise, so 3, 2, 1
		// and 0 appear in that order.
		int[] shown = new[] { "3", "2", "1", "0" }.Select(n => Printed.IndexOf("text: frontlargetext \"" + n + "\" (255,0,248)")).ToArray();
		Assert.True(shown[0] >= 0 && shown[0] < shown[1] && shown[1] < shown[2] && shown[2] < shown[3]);
		Assert.Equal(3, Count("sound: lowping"));
		Assert.Equal(1, Count("sound: highping"));
		Assert.Equal(GameManager.GameState.RUNNING, GameManager.instance.currentState);
		Assert.Null(Find("UIText"));
		Vector3[] spots = Chairs().Select(c => c.transform.position).OrderBy(p => p.x).ToArray();
		Assert.Equal(2, spots.Length);
		// Drops sit at x ±50/32 = ±1.5625 and height 10 + 1.5625 = 11.5625.
		Near(-50 / 32f, spots[0].x);
		Near(50 / 32f, spots[1].x);
		Near(10 + 50 / 32f, spots[0].y);
	}

	[Fact]
	public void ChairsKeepComingEveryThreeToSixSecondsUntilFive() {
		Play();
		float last = Time.time;
		for(int spawned = 2; Time.time < 60; Engine.Step()) {
			Chair[] chairs = Chairs();
			if(chairs.Length == spawned) continue;
			spawned = chairs.Length;
			// The bound of 6.2 leaves 0.2 s above 6 for the step on which a new chair is first
			// seen.
			Assert.InRange(Time.time - last, 3, 6.2f);
			last = Time.time;
			Chair newest = chairs.Last();
			Assert.InRange(newest.transform.position.x, -50 / 32f, 50 / 32f);
			// No gravity here: the test takes each new chair out of the drop zone, as a fall would.
			newest.transform.position = new Vector3(spawned - 3, -4.5f, 0);
		}
		// The loop runs to 60 s, so stopping at 5 shows drops cease at five chairs.
		Assert.Equal(5, Chairs().Length);
		Assert.Matches("sound: song[12] \\(loop\\)", Printed);
		Assert.True(GameManager.instance.audio.isPlaying && GameManager.instance.audio.loop);
	}

	[Fact]
	public void ChairAtRestInGoalShowsBarThenLocksAndRidesWithShip() {
		Play();
		Do("chair green");
		Engine.Run(0.76f);
		Transform bar = Find("progressbar(Clone)").transform.FindChild("progress");
		Assert.Equal(Scenes.Green.ToString(), bar.renderer.material.color.ToString());
		// After 0.76 s at rest the bar is half full.
		Near(0.5f, bar.localScale.x, 0.02f);
		Engine.Run(1);
		Assert.Equal(1, Count("sound: lock"));
		Assert.Null(Find("progressbar(Clone)"));
		Chair chair = Chairs("Team1Score").Single();
		Assert.Equal(Scenes.Green.ToString(), Outline(chair).ToString());
		Engine.Run(1);
		// One second after locking the chair has slid onto the middle slot, lock1, to within 0.11.
		Near(0, Vector3.Distance(Lock("bluegoalarea", 1).position, chair.transform.position), 0.11f);
		Engine.Run(3);
		Assert.Same(Find("ship").transform, chair.transform.parent);
	}

	[Fact]
	public void LocksTakeTheNearestFreeSlotAndLeavingEarlyStartsAgain() {
		Play();
		Score("green", 1);
		Assert.True(Lock("bluegoalarea", 1).GetComponent<ScoreLock>().hasChair);
		// Set down under the taken middle slot, a little toward slot 2.
		Vector3 spot = Lock("bluegoalarea", 1).position + Find("ship").transform.rotation * new Vector3(0.5f, -0.5f, 0);
		Chairs()[0].transform.position = spot;
		Engine.Run(2);
		// Slot 2 is nearer than slot 0 and wins; the taken slot 1 is skipped.
		Assert.True(Lock("bluegoalarea", 2).GetComponent<ScoreLock>().hasChair);
		Assert.False(Lock("bluegoalarea", 0).GetComponent<ScoreLock>().hasChair);

		while(Chairs().Length == 0) Engine.Step();
		Do("chair pink");
		Engine.Run(1);
		Chair pink = Chairs().OrderBy(c => c.transform.position.y).First();
		// Lifting the chair out cancels the bar; set down again, the wait restarts: unlocked at
		// 1.2 s, locked by 1.6 s.
		pink.transform.position = new Vector3(0, 2, 0);
		Engine.Step();
		Assert.Null(Find("progressbar(Clone)"));
		Do("chair pink");
		Engine.Run(1.2f);
		Assert.Empty(Chairs("Team2Score"));
		Engine.Run(0.4f);
		Assert.Single(Chairs("Team2Score"));
	}

	[Fact]
	public void ShipAndBandFollowTheLead() {
		Play();
		Score("green", 1);
		Transform ship = Find("ship").transform;
		for(int i = 0; i < 300; i++) {
			float before = ship.rotation.eulerAngles.z;
			Engine.Step();
			// Each step tilts the ship at most 0.21 degrees and never back, until it rests at 30
			// with green one chair ahead.
			Assert.InRange(ship.rotation.eulerAngles.z - before, 0, 0.21f);
		}
		Near(30, ship.rotation.eulerAngles.z);
		Assert.InRange(Find("band").transform.localPosition.x, -0.2f, -0.15f);
		Assert.True(Find("band").GetComponent<tk2dSpriteAnimator>().IsPlaying("Band"));

		Chairs("Team1Score")[0].detachFromFloor();
		Engine.Run(1);
		// Losing green's only locked chair brings the ship back to 20 within a second.
		Near(20, ship.rotation.eulerAngles.z, 0.05f);
	}

	[Fact]
	public void ThreeLockedChairsWinForGreen() {
		Play();
		Score("green", 3);
		Assert.Equal(GameManager.GameState.WINSCREEN, GameManager.instance.currentState);
		Assert.Contains("text: frontlargetext \"Green is King of the World!\" (121,206,71)", Printed);
		Assert.Contains("text: frontsmalltext \"Start: Replay\nB: Return to Title\" (121,206,71)", Printed);
		Assert.Equal(1, Count("sound: winsong (loop)"));
		Assert.All(Find("Smoke").GetComponentsInChildren<ParticleSystem>(), p => Assert.True(p.isStopped));
		Assert.All(GameObject.FindGameObjectsWithTag("Player"), p => Assert.True(p.rigidbody.isKinematic));
		Assert.Equal(90, Find("ship").GetComponent<Ship>().targetAngle);
		float cameraY = Camera.main.transform.position.y;
		Engine.Run(1);
		Near(cameraY + 1, Camera.main.transform.position.y);
	}

	[Fact]
	public void PinkWinsWhenBothReachThreeInOneStep() {
		Play();
		for(int i = 0; i < 3; i++) {
			// Bare objects with a score tag count as locked chairs; three each in one step is a
			// tie, which pink (RED) takes.
			new GameObject("green").tag = "Team1Score";
			new GameObject("pink").tag = "Team2Score";
		}
		Engine.Step();
		Assert.Equal(GameManager.TeamColor.RED, GameManager.instance.winningTeam);
		Assert.Contains("text: frontlargetext \"Pink is King of the World!\" (231,147,232)", Printed);
		Assert.Equal(-90, Find("ship").GetComponent<Ship>().targetAngle);
	}

	[Theory]
	[InlineData("Restart", 1)]
	[InlineData("Return", 0)]
	public void WinScreenReplaysOrLeaves(string button, int level) {
		// Cleared first so the test sees it turn true only on the Return path.
		InstructionsTitleMove.InstructionsStartVisible = false;
		Play();
		Score("green", 3);
		Do("press " + button);
		Engine.Run(0.64f);
		Near(0, Find("instructions").transform.localPosition.y, 0.7f);
		// 0.64 s after the press the instructions cover the screen but level 1 is still loaded;
		// the new level comes by 0.74 s.
		Assert.Equal(1, Application.loadedLevel);
		Engine.Run(0.1f);
		Assert.Equal(level, Application.loadedLevel);
		Assert.Equal(0, GameManager.numBlueChairs);
		Assert.Equal(level == 0, InstructionsTitleMove.InstructionsStartVisible);
		if(level == 0) Assert.InRange(Find("instructions").transform.position.y, -2.1f, 0);
		else Assert.Equal(GameManager.GameState.STARTING, GameManager.instance.currentState);
	}

	[Fact]
	public void FallenChairIsReplacedAtAFreeSpot() {
		Play();
		Chair fallen = Chairs().First();
		fallen.transform.position = new Vector3(0, -40, 0);
		Engine.Run(0.1f);
		Assert.DoesNotContain(fallen, Chairs());
		Chair[] chairs = Chairs();
		Assert.Equal(2, chairs.Length);
		// Both chairs sit at drop height 11.5625 and are 1 to 4 apart, as the two drop spots are
		// 3.125 apart.
		Assert.All(chairs, c => Assert.InRange(c.transform.position.y, 11.5f, 11.6f));
		Assert.InRange(Vector3.Distance(chairs[0].transform.position, chairs[1].transform.position), 1, 4);
	}

	[Fact]
	public void WavesBobAsATravellingWave() {
		Program.Boot("PlayScene1");
		Engine.Run(1.5f);
		foreach(Transform wave in Find("waves").transform) {
			// Expects y = 0.8·sin(2t + 2x/3.2); at t 1.5 a wave at x 1.6 sits at 0.8·sin(4) ≈
			// -0.605.
			Near(0.8f * Mathf.Sin(Time.time * 2 + wave.localPosition.x * 2 / 3.2f), wave.localPosition.y, 0.001f);
		}
	}
}
