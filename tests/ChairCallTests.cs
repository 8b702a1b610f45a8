/*
 * Drives the chair, player and text scripts through their public methods, then steps the engine
 * and checks velocities, transforms, colours and the sound and text lines the scripts print. Most
 * tests start from Play, after the countdown has dropped two chairs, and Hold sets both up as
 * owned, held chairs 0.3 apart so the next step can make them clash.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>A chair's public calls, made as a player makes them.</summary>
public class ChairCallTests : Session {

	static Player Player(int team) { return Find("player" + team).GetComponent<Player>(); }

	/// <summary>Both chairs held side by side, 0.3 apart, the second turned by the given angle.</summary>
	static void Hold(int secondTeam, float secondAngle) {
		Engine.Run(1.2f);
		Chair[] chairs = Chairs();
		int[] teams = { 1, secondTeam };
		for(int i = 0; i < 2; i++) {
			chairs[i].owner = Player(teams[i]);
			// The layer follows the team, so two chairs of team 1 both go on Team1Held.
			chairs[i].changeLayer(LayerMask.NameToLayer("Team" + teams[i] + "Held"));
			chairs[i].transform.position = new Vector3(0.3f * i, 0, 0);
		}
		// 180 makes the chairs meet head on; 90 sets the second side-on, which the tests expect to
		// repel at half strength, 25 instead of 50.
		chairs[1].transform.rotation = Quaternion.Euler(0, 0, secondAngle);
	}

	[Fact]
	public void PlayerRepelMovesAwayAndDiesDownUntilTheGameEnds() {
		Program.Boot("PlayScene1");
		Engine.Step();
		Player player = Player(1);
		// A push from (-3,-4) sends the player left: one step later it is past x -4, moving left
		// at between 1 and 25.
		player.repelFromPos(new Vector3(-3, -4, 0), 25, 40);
		Engine.Step();
		Assert.True(player.transform.position.x < -4);
		Assert.InRange(player.rigidbody.velocity.x, -25, -1);
		Engine.Run(0.5f);
		Assert.InRange(player.rigidbody.velocity.magnitude, 0, 0.01f);
		player.endGame();
		// After endGame a further push must leave the position unchanged to the last printed
		// digit.
		player.repelFromPos(new Vector3(0, -4, 0), 25, 40);
		Vector3 still = player.transform.position;
		Engine.Run(0.5f);
		Assert.Equal(still.ToString(), player.transform.position.ToString());
	}

	[Fact]
	public void HeadOnClashRepelsBothSparksShakesAndRestsForFlipTime() {
		Play();
		Hold(2, 180);
		Vector3 cameraAt = Camera.main.transform.position;
		Engine.Step();
		Near(-50, Player(1).rigidbody.velocity.x, 0.1f);
		Near(50, Player(2).rigidbody.velocity.x, 0.1f);
		Assert.Equal(1, Count("sound: clash"));
		// Sparks appear midway between the chairs, at (0 + 0.3) / 2 = 0.15.
		Near(0.15f, Find("sparks(Clone)").transform.position.x);
		Assert.NotEqual(cameraAt.ToString(), Camera.main.transform.position.ToString());
		Engine.Run(0.1f);
		Assert.InRange(Player(1).rigidbody.velocity.magnitude, 0, 49);
		// Still one clash sound after 0.1 s though the chairs still touch; a second comes by 0.22
		// s, so clashes repeat after a rest rather than each step.
		Assert.Equal(1, Count("sound: clash"));
		Engine.Run(0.12f);
		Assert.Equal(2, Count("sound: clash"));
		Chairs()[1].transform.position = new Vector3(5, 0, 0);
		Engine.Run(0.6f);
		Assert.Null(Find("sparks(Clone)"));
	}

	[Fact]
	public void TeammatesDoNotClashAndSideBySideClashRepelsGently() {
		Play();
		Hold(1, 180);
		Engine.Step();
		// Teammates' chairs touch but leave the velocity exactly zero.
		Assert.Equal(Vector3.zero.ToString(), Player(1).rigidbody.velocity.ToString());
		Assert.Equal(0, Count("sound: clash"));

		Play();
		Hold(2, 90);
		Engine.Step();
		Near(-25, Player(1).rigidbody.velocity.x, 0.1f);
		Assert.Null(Find("sparks(Clone)"));
	}

	[Fact]
	public void ThrownChairSpinsRedUntilStillThenCalms() {
		Play();
		Chair chair = Chairs()[0];
		Transform mesh = chair.transform.FindChild("chairmesh");
		chair.owner = Player(1);
		chair.deadly = true;
		chair.owner = null;
		Engine.Step();
		// One step after the throw the mesh has spun 21.6 degrees about y.
		Near(21.6f, mesh.localRotation.eulerAngles.y, 0.1f);
		Assert.True(chair.transform.FindChild("chairtrail").GetComponent<TrailRenderer>().enabled);
		Assert.Equal(Color.red.ToString(), Outline(chair).ToString());
		Engine.Run(0.2f);
		// A chair at rest stops being deadly within 0.2 s; outline, trail and spin reset on the
		// next step.
		Assert.False(chair.deadly);
		Engine.Step();
		Assert.Equal(Color.black.ToString(), Outline(chair).ToString());
		Assert.False(chair.transform.FindChild("chairtrail").GetComponent<TrailRenderer>().enabled);
		Assert.Equal(0, mesh.localRotation.eulerAngles.y);
	}

	[Fact]
	public void ThrownChairStaysDeadlyWhileMovingAndCalmsOnTouch() {
		Play();
		Chair chair = Chairs()[0];
		chair.owner = Player(1);
		chair.deadly = true;
		chair.owner = null;
		chair.rigidbody.velocity = new Vector3(5, 0, 0);
		Engine.Run(0.3f);
		Assert.True(chair.deadly);

		// Into the green goal's bounce wall at x -11.
		chair.transform.position = new Vector3(-9.5f, -3.5f, 0);
		// From x -9.5 at 20 a second the chair covers the 1.5 to the wall in about 0.075 s, inside
		// the 0.1 s run.
		chair.rigidbody.velocity = new Vector3(-20, 0, 0);
		Engine.Run(0.1f);
		Assert.False(chair.deadly);
		Assert.Equal(1, Count("sound: goalbounce"));
		Assert.True(Find("ship").transform.FindChild("bluegoalarea").FindChild("bounce").animation.IsPlaying("GoalBounce"));
		Assert.True(Count("sound: bounce") > 0);
		Assert.NotNull(Find("smokepoof(Clone)"));
		Engine.Run(0.7f);
		Assert.Null(Find("smokepoof(Clone)"));

		// Down onto the deck: deadliness ends with no goal bounce and, going straight down, no bounce.
		int bounces = Count("sound: bounce");
		chair.deadly = true;
		chair.transform.position = new Vector3(0, -4.3f, 0);
		chair.rigidbody.velocity = new Vector3(0, -5, 0);
		Engine.Run(0.1f);
		Assert.False(chair.deadly);
		Assert.Equal(bounces, Count("sound: bounce"));
		Assert.Equal(1, Count("sound: goalbounce"));
	}

	[Fact]
	public void DetachFreesALockedChairAndPushesItAway() {
		Play();
		Score("pink", 1);
		Chair chair = Chairs("Team2Score").Single();
		chair.detachFromFloor();
		Assert.Equal(1, Count("sound: detach"));
		Assert.NotNull(Find("sparks(Clone)"));
		Assert.Null(chair.transform.parent);
		Assert.Equal("Chair", chair.tag);
		Assert.Equal(LayerMask.NameToLayer("Chair"), chair.gameObject.layer);
		Assert.Equal(Color.black.ToString(), Outline(chair).ToString());
		Assert.False(Lock("redgoalarea", 1).GetComponent<ScoreLock>().hasChair);
		// The push is 20 along 45 degrees, so x = y = 20 × 0.7071 ≈ 14.14, with no spin.
		Near(20 * 0.7071f, chair.rigidbody.velocity.x, 0.01f);
		Near(chair.rigidbody.velocity.x, chair.rigidbody.velocity.y, 0.01f);
		Near(0, chair.rigidbody.angularVelocity.magnitude);
		Assert.Equal(1, GameManager.numRedChairs);
		Engine.Step();
		// The red chair count still reads 1 right after the detach and drops only on the next
		// step.
		Assert.Equal(0, GameManager.numRedChairs);
		Do("chair pink");
		Engine.Run(0.1f);
		Assert.Null(Find("progressbar(Clone)"));
		Engine.Run(0.2f);
		Assert.NotNull(Find("progressbar(Clone)"));

		Chair loose = Chairs().First(c => c != chair);
		Vector3 before = loose.transform.position;
		loose.detachFromFloor();
		Assert.Equal(2, Count("sound: detach"));
		// A chair that is not locked still plays the detach sound but stays put, at rest.
		Assert.Equal(before.ToString(), loose.transform.position.ToString());
		Assert.Equal(Vector3.zero.ToString(), loose.rigidbody.velocity.ToString());
	}

	[Fact]
	public void TextsShowTheirWordsOnceCommitted() {
		Program.Boot("PlayScene1");
		Engine.Step();
		UIText ui = Find("UIText").GetComponent<UIText>();
		ui.setLargeText("Hello", Color.red);
		ui.setSmallText("World");
		// Each text prints twice: front in the given colour, back in white.
		Assert.Contains("text: frontlargetext \"Hello\" (255,0,0)\ntext: backlargetext \"Hello\" (255,255,255)", Printed);
		Assert.Contains("text: frontsmalltext \"World\" (255,255,255)\ntext: backsmalltext \"World\" (255,255,255)", Printed);

		GameObject score = new GameObject("score");
		ChairScoreText text = score.AddComponent<ChairScoreText>();
		text.frontText = new GameObject("front").AddComponent<tk2dTextMesh>();
		text.backText = new GameObject("back").AddComponent<tk2dTextMesh>();
		text.frontText.text = "unseen";
		// Assigning a text mesh's text prints nothing; only setText prints both lines, front in
		// pink (231,147,232).
		Assert.DoesNotContain("unseen", Printed);
		text.setText("+1", Scenes.Pink);
		Assert.Contains("text: front \"+1\" (231,147,232)\ntext: back \"+1\" (255,255,255)", Printed);
	}
}
