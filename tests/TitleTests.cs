/*
 * Drives the title and credits scenes through the shared session harness. Each test boots a scene,
 * sends input with Do or Engine.Press, and advances simulated time with Engine.Run or Engine.Step.
 * It then checks positions, sounds, lights and the loaded level. InstructionsStartVisible is
 * static, so tests set it before Program.Boot.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TitleTests : Session {

	static float Runner { get { return Find("runner").transform.position.x; } }

	/// <summary>
	/// Single needs exactly one light at exactly x, compared as floats, or it throws; pass
	/// positions that match the scene exactly.
	/// </summary>
	static bool Lit(float x) { return Scenes.Lights.Single(l => l.transform.position.x == x).activeInHierarchy; }

	static void Title() {
		// Starts with the instructions hidden, as after a fresh launch. The step after boot lets
		// the scene's first update run before a test acts.
		InstructionsTitleMove.InstructionsStartVisible = false;
		Program.Boot("TitleScreen");
		Engine.Step();
	}

	[Fact]
	public void StartSoundsTheHornRaisesTheTitleAndLoadsThePlaySceneFiveSecondsLater() {
		Title();
		Do("press Start");
		Assert.Equal(1, Count("sound: foghorn"));
		Assert.Equal(1, Count("sound stopped: titlemusic"));
		Engine.Run(2);
		Assert.InRange(Find("title").transform.position.y, 0.7f, 0.75f);
		Engine.Run(2.9f);
		// The level changes between 4.9 and 5.1 seconds after Start.
		Assert.Equal(0, Application.loadedLevel);
		Engine.Run(0.2f);
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void StartCountsOnceAndReturnWinsInTheSameStep() {
		Title();
		Do("press Start");
		Engine.Run(2);
		Do("press Start");
		Assert.Equal(1, Count("sound: foghorn"));
		Engine.Run(3);
		Assert.Equal(1, Application.loadedLevel);

		Title();
		// Pressing both keys in one step loads level 2, yet the horn still sounds once.
		Engine.Press("Start", "Return");
		Assert.Equal(2, Application.loadedLevel);
		Assert.Equal(1, Count("sound: foghorn"));
	}

	[Fact]
	public void ReturnLoadsTheCredits() {
		Title();
		Assert.StartsWith("Credits credits=", Do("press Return"));
	}

	[Fact]
	public void InstructionsSlideDownOnlyAfterAGameAndTheCursorIsHidden() {
		Title();
		Engine.Run(1);
		Assert.Equal(-30, Find("instructions").transform.position.y);
		Assert.False(Screen.showCursor);

		InstructionsTitleMove.InstructionsStartVisible = true;
		Program.Boot("TitleScreen");
		Engine.Run(0.24f);
		// With the flag set, the instructions are partway down after 0.24 s and settle at -10
		// within 1.24 s.
		Near(-4.8f, Find("instructions").transform.position.y);
		Engine.Run(1);
		Assert.Equal(-10, Find("instructions").transform.position.y);
	}

	[Fact]
	public void SlightTiltsPushTheRunnerAndBurnOutLightsOnThatSide() {
		Title();
		Assert.StartsWith("TitleScreen", Do("tilt -5"));
		Engine.Run(5);
		// Tilting -5 pushes the runner to about x 6.4, burning out the lights at 6 and 8.
		Near(6.4f, Runner, 0.1f);
		Assert.False(Lit(6) || Lit(8));
		Assert.True(Count("sound: zap") > 0);

		Do("tilt 0");
		Engine.Run(0.1f);
		Assert.False(DudeRunning.tiltLeft || DudeRunning.tiltRight);
		float tilted = Runner;
		Engine.Run(2);
		Assert.True(Runner < tilted - 3);

		Do("tilt 5");
		Engine.Run(8);
		Near(-8, Runner, 0.1f);
		Assert.False(Lit(-10) || Lit(-9));
	}

	[Theory]
	[InlineData(-15, 1)]
	[InlineData(15, -1)]
	public void PastTheLimitTheRunnerSlidesOffAndAnyLightBurnsOut(float degrees, int side) {
		Title();
		Do("tilt " + degrees);
		Engine.Run(30);
		// side flips the check: -15 degrees needs x > 20, and 15 degrees needs x < -20.
		Assert.True(Runner * side > 20);
		Assert.DoesNotContain(Scenes.Lights, l => l.activeInHierarchy);
	}

	[Fact]
	public void UntiltedTheRunnerWalksBetweenItsTurns() {
		Title();
		float least = 0, most = 0;
		for(int i = 0; i < 1000; i++) {
			Engine.Step();
			least = Mathf.Min(least, Runner);
			most = System.Math.Max(most, Runner);
		}
		Assert.InRange(least, -8.7f, -8.5f);
		Assert.InRange(most, 6.9f, 7.1f);
	}

	[Fact]
	public void TitleMovesBannerPiecesParticlesAndSendsChairs() {
		Title();
		Vector3 opacity = Find("titleopacity").transform.position;
		Engine.Step();
		Assert.Equal(opacity.x + 100, Find("titleopacity").transform.position.x);
		Engine.Run(4.1f);
		Assert.Equal(-10, Find("banner").transform.position.x);
		GameObject[] sent = GameObject.FindGameObjectsWithTag("Untagged").Where(g => g.name == "titlechairprefab(Clone)").ToArray();
		Assert.Equal(3, sent.Length);
		// The first chair is at -12 + 5 * 4.14 = 8.7.
		Near(-12 + 5 * 4.14f, sent[0].transform.position.x);
		Engine.Run(5);
		Near(7, Find("banner").transform.position.x, 0.05f);
		// The bar has moved -30 * 9.14 = -274.2, within 0.5.
		Near(-30 * 9.14f, Find("moveaway").transform.position.y, 0.5f);

		ParticleSystem burst = Find("particles").particleSystem, glow = Find("particles1").particleSystem;
		Assert.False(glow.enableEmission);
		// About 201 s in, the glow is on and the burst is still at 0; one second later the burst
		// reaches 1000.
		Engine.Run(195.5f);
		Assert.True(glow.enableEmission);
		Assert.Equal(0, burst.emissionRate);
		Engine.Run(1);
		Assert.Equal(1000, burst.emissionRate);
		Engine.Run(40);
		Assert.False(glow.enableEmission || burst.enableEmission);
	}

	[Fact]
	public void CreditsRiseAndAnyKeyLeavesForTheTitle() {
		InstructionsTitleMove.InstructionsStartVisible = true;
		Program.Boot("Credits");
		Engine.Run(1);
		Near(-10 + 1.1f, Find("credits").transform.position.y);
		Assert.StartsWith("TitleScreen", Do("press x"));
		// Leaving the credits clears the flag again.
		Assert.False(InstructionsTitleMove.InstructionsStartVisible);
	}
}
