/*
 * Checks the rules one at a time, mostly by setting the game's fields to a chosen state and
 * calling its methods directly. Land stands in for the ball entering a named trigger box, and
 * SetUserPointsData awards a point straight away. Swipes and Engine.Run drive the cases that need
 * real frames. Assertions read labels, counters, flags, PlayerPrefs and the printed "Sound:"
 * lines. The InlineData rows pin exact scores, power ranges and swipe numbers.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static TennisGamePhysics;

/// <summary>The rules the game rests on: line calls, scoring, the computer's returns, the player's
/// shots, the swipe, the sound settings and the cut-scene's error paths.</summary>
public class RuleTests : CourtTest
{
	/// <summary>The ball touches the named box, past the quarter-second guard between two calls.</summary>
	void Land(string name)
	{
		// Zeroing lastTriggerTime lets two Land calls in the same frame both count.
		CourtColliders.instance.lastTriggerTime = 0;
		CourtColliders.instance.OnTriggerEnter(Find(name).GetComponent<BoxCollider>());
	}

	void ServeAndLand(params string[] boxes)
	{
		// A 400-pixel upward swipe in 0.15 s serves. A quarter second of frames lets the hit
		// happen before the box touches are forced.
		host.Swipe(640, 100, 640, 500, 0.15f);
		Engine.Run(0.25f);
		foreach (string box in boxes) Land(box);
	}

	[Theory]
	[InlineData(ServiceTurn.PLAYER, ServiceSide.LEFT, "LeftServiceCourt2")]
	[InlineData(ServiceTurn.PLAYER, ServiceSide.RIGH, "RightServiceCourt2")]
	[InlineData(ServiceTurn.AI, ServiceSide.LEFT, "LeftServiceCourt1")]
	[InlineData(ServiceTurn.AI, ServiceSide.RIGH, "RightServiceCourt1")]
	public void OnlyTheDiagonalBoxTakesAServe(ServiceTurn turn, ServiceSide side, string box)
	{
		game.serviceTurn = turn;
		game.serviceSide = side;

		// Only the diagonal box answers false. BackCourt2 and Net1Trigger are faults for every
		// turn and side.
		foreach (string name in new[] { "LeftServiceCourt1", "RightServiceCourt1", "LeftServiceCourt2", "RightServiceCourt2", "BackCourt2", "Net1Trigger" })
			Assert.Equal(name != box, game.IsServiceFault(name));
	}

	[Fact]
	public void AFaultIsServedAgainAndASecondGivesThePointToTheReceiver()
	{
		host.Play(DifficultyLevel.EASY);
		// The first fault adds one to the count, shows FAULT and plays the Fault sound. The serve
		// then comes again from the same left side once isServiceUsed clears.
		ServeAndLand("BackCourt2");

		Assert.Equal(1, game.countServiceFault);
		Assert.Equal("FAULT", GuiHandler.instance.faultLabel.text);
		Assert.Contains("Sound: Fault", output.ToString());
		RunUntil(() => !game.isServiceUsed, 3f);
		Assert.False(GuiHandler.instance.faultLabel.gameObject.activeSelf);
		Assert.Equal(ServiceSide.LEFT, game.serviceSide);

		// A second fault on the ground resets the count to 0 and gives the receiver the point. The
		// label puts the player first, so it reads "0 - 15".
		ServeAndLand("groundCollider");
		Assert.Equal(0, game.countServiceFault);
		Assert.Equal("0 - 15", view.pointsLabel.text);
	}

	[Theory]
	[InlineData("LeftServiceCourt2", "LET", 0)]
	[InlineData("RightServiceCourt2", "FAULT", 1)]
	public void AServeOffTheNetIsALetWhenItLandsGoodAndElseAFault(string box, string call, int faults)
	{
		host.Play(DifficultyLevel.EASY);
		// A net touch followed by the diagonal box gives LET and no fault. Followed by any other
		// box it gives a counted FAULT. Either way isNetTouched is cleared after the call.
		ServeAndLand("Net1Trigger", box);

		Assert.Contains("Sound: Net", output.ToString());
		Assert.Equal(call, GuiHandler.instance.faultLabel.text);
		Assert.Equal(faults, game.countServiceFault);
		Assert.False(CourtColliders.instance.isNetTouched);
		RunUntil(() => !game.isServiceUsed, 3f);
	}

	[Theory]
	[InlineData(false, "BackCourt1", null, "0 - 0")]
	[InlineData(false, "BackCourt1", "BackCourt1", "0 - 15")]
	[InlineData(false, "groundCollider", null, "15 - 0")]
	[InlineData(false, "BackCourt2", null, "15 - 0")]
	[InlineData(true, "LeftServiceCourt2", "groundCollider", "15 - 0")]
	[InlineData(true, "RightServiceCourt1", null, "0 - 15")]
	public void ARallyShotInIsPlayedOnAndOutOrNotReturnedEndsThePoint(bool playerHit, string first, string second, string points)
	{
		host.Play(DifficultyLevel.EASY);
		// This puts a rally in progress. playerHit sets isAITurnToPlay, so true means the player
		// hit last.
		game.isGameRunning = game.isServiceUsed = CourtColliders.instance.isServiceOver = true;
		game.isAITurnToPlay = playerHit;

		Land(first);
		if (second != null) Land(second);

		Assert.Equal(points, view.pointsLabel.text);
		Assert.Equal(points == "0 - 0", game.isGameRunning);
		// The rows check three things: "0 - 0" means play goes on and the game is still running,
		// any score ends the point, and only a first landing on groundCollider plays the Out
		// sound.
		Assert.Equal(first == "groundCollider", output.ToString().Contains("Sound: Out"));
	}

	[Fact]
	public void DeuceGoesToAdvantageAndBackAndAdvantageWinsTheGame()
	{
		host.Play(DifficultyLevel.EASY);
		string[] seen = new string[10];
		// The first six points reach 40-40. The player's next point gives "AD - 40" and the
		// computer's brings it back to "40 - 40". Two computer points then give "40 - AD" and the
		// game.
		ServiceTurn[] points = { ServiceTurn.PLAYER, ServiceTurn.AI, ServiceTurn.PLAYER, ServiceTurn.AI, ServiceTurn.PLAYER,
			ServiceTurn.AI, ServiceTurn.PLAYER, ServiceTurn.AI, ServiceTurn.AI, ServiceTurn.AI };
		for (int i = 0; i < points.Length; i++)
		{
			game.SetUserPointsData(points[i]);
			seen[i] = view.pointsLabel.text;
			// The first point moves the serve from LEFT to RIGH.
			if (i == 0) Assert.Equal(ServiceSide.RIGH, game.serviceSide);
		}

		Assert.Equal(new[] { "15 - 0", "15 - 15", "30 - 15", "30 - 30", "40 - 30", "40 - 40", "AD - 40", "40 - 40", "40 - AD", "0 - 0" }, seen);
		Assert.Equal("0 - 1", view.gamesLabel.text);
		Assert.Equal(ServiceTurn.AI, game.serviceTurn);
		// After the game the serve passes to the computer and starts again from LEFT.
		Assert.Equal(ServiceSide.LEFT, game.serviceSide);
	}

	[Theory]
	[InlineData(DifficultyLevel.EASY, ServiceTurn.PLAYER, 100, "Winner: ")]
	[InlineData(DifficultyLevel.MEDIUM, ServiceTurn.PLAYER, 200, "Winner: ")]
	[InlineData(DifficultyLevel.HARD, ServiceTurn.PLAYER, 300, "Winner: ")]
	[InlineData(DifficultyLevel.HARD, ServiceTurn.AI, 0, "Winner: Bot")]
	public void TwoGamesWinTheMatchAndAPlayerWinAddsToTheLifetimeScore(DifficultyLevel difficulty, ServiceTurn winner, int score, string text)
	{
		// The score is seeded at 50. A player win then adds 100 on EASY, 200 on MEDIUM and 300 on
		// HARD, and a computer win adds nothing.
		PlayerPrefs.SetInt("LifeTimeScore", 50);
		host.Play(difficulty);
		// Eight straight points make two four-point games, which win the match.
		for (int i = 0; i < 8; i++) game.SetUserPointsData(winner);

		Assert.True(GuiHandler.instance.winPanel.activeSelf);
		Assert.Equal(text, GuiHandler.instance.winnerLabel.text);
		Assert.False(GuiHandler.instance.panelInGame.activeSelf);
		Assert.Equal(50 + score, PlayerPrefs.GetInt("LifeTimeScore"));
		Engine.Run(2.1f);
		// About two seconds after the win panel appears, time is stopped.
		Assert.Equal(0f, Time.timeScale);
	}

	[Fact]
	public void AGameEndTurnsTheCameraAroundAndPlayGoesOn()
	{
		host.Play(DifficultyLevel.EASY);
		for (int i = 0; i < 4; i++) game.SetUserPointsData(ServiceTurn.PLAYER);

		Engine.Run(1f);
		// One second into the game-end turn the camera's yaw is between 80 and 100 degrees. By 2.2
		// seconds time runs at 1 again and the camera is back at (11.2, 0, 0).
		Assert.InRange(court.cameraMovement.transform.eulerAngles.y, 80f, 100f);
		Engine.Run(1.2f);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(new Vector3(11.2f, 0, 0), court.cameraMovement.transform.eulerAngles);
	}

	[Fact]
	public void TheComputerServesAfterItsRacketSwingAndWalksBackToItsBaseline()
	{
		Serve();
		game.serviceTurn = ServiceTurn.AI;
		// Switching the turn and resetting the service hands the next serve to the computer.
		game.ResetService();

		Engine.Run(1.5f);
		Assert.True(game.racketAnimation.IsPlaying("Racket_BallHit_Position"));
		// The ball waits exactly at the first computer service point's z.
		Assert.Equal(game.aiServicePoints[0].position.z, game.transform.position.z);
		RunUntil(() => game.isServiceUsed, 0.5f);
		Assert.True(game.racketAnimation.IsPlaying("Racket_BallHit"));
		// The computer's serve leaves at a z speed faster than 50 toward the player.
		Assert.True(ballVelocity.z < -50f);
		Engine.Run(1.7f);
		// After the serve the computer's player walks back to within 0.5 of baseLine2.
		Assert.Equal(game.baseLine2.transform.position.z, game.AIPlayer.transform.position.z, 0.5f);
	}

	[Theory]
	[InlineData(DifficultyLevel.EASY, 20f, 70, 79, false)]
	[InlineData(DifficultyLevel.EASY, 50f, 65, 69, false)]
	[InlineData(DifficultyLevel.EASY, 72f, 68, 69, false)]
	[InlineData(DifficultyLevel.EASY, 80f, 43, 49, true)]
	[InlineData(DifficultyLevel.HARD, 50f, 80, 80, false)]
	public void TheComputersReturnFollowsThePlayersPower(DifficultyLevel difficulty, float userPower, int min, int max, bool rushesNet)
	{
		Serve(difficulty);
		game.userShotPower = userPower;

		RunUntil(() => ballVelocity.z < 0, 3f);
		Assert.InRange(game.AIShotPower, min, max);
		Engine.Run(1f);
		Assert.Equal(rushesNet, game.AIPlayer.transform.position.z < 30f);
	}

	[Theory]
	[InlineData(DifficultyLevel.EASY, 400f, 0.15f, 70.1f, false)]
	[InlineData(DifficultyLevel.EASY, 300f, 0.45f, 32.5f, true)]
	[InlineData(DifficultyLevel.HARD, 400f, 0.15f, 80f, false)]
	public void ThePlayersShotTakesItsPowerFromTheSwipeAndASlowLongSwipeLobs(DifficultyLevel difficulty, float length, float seconds, float power, bool lob)
	{
		Serve(difficulty);
		RunUntil(() => ballVelocity.z < 0, 3f);

		host.Swipe(640, 100, 640, 100 + length, seconds);
		RunUntil(() => ballVelocity.z > 0, 1.5f);
		Assert.Equal(power, game.userShotPower, 0.1f);
		// A lob here means the upward speed is more than half the forward speed.
		Assert.Equal(lob, ballVelocity.y > ballVelocity.z / 2);
	}

	[Fact]
	public void TheSwipeHalvesItsSidewaysPartAndALongDragHitsEarlyAtItsOwnSpeedAndTheTrailCanBeOffAndAMousePressSwipes()
	{
		host.Play(DifficultyLevel.EASY);
		List<(Vector3 direction, float speed)> heard = new List<(Vector3, float)>();
		SwipeControler.OnSwipe listener = (d, speed, l) => heard.Add((d, speed));
		SwipeControler.onSwipe += listener;
		// A (300, 400) swipe has unit direction (0.6, 0.8). The sideways part is halved to 0.3.
		// Its speed is 500 / 0.2 = 2500 pixels a second, divided by 7500 * 720 / 600 = 9000, which
		// gives about 0.278.
		host.Swipe(640, 100, 940, 500, 0.2f);
		host.Swipe(640, 100, 640, 300, 0.8f);
		// With the indication off, the trail stays where it was during the next swipe.
		GuiHandler.instance.isSwipeIndicationOn = false;
		Vector3 trail = Find("SwipeTrail").transform.position;
		host.Swipe(100, 100, 100, 600, 0.2f);
		// A press at y 100 and a release at y 400 on SwipeArea raise a swipe straight up.
		Input.mousePosition = new Vector3(640, 100, 0);
		Find("SwipeArea").SendMessage("OnPress", true);
		Engine.Run(0.2f);
		Input.mousePosition = new Vector3(640, 400, 0);
		Find("SwipeArea").SendMessage("OnPress", false);
		SwipeControler.onSwipe -= listener;

		Assert.Equal(new Vector3(0.3f, 0.8f, 0), heard[0].direction);
		Assert.Equal(500f / 0.2f / (7500 * 720 / 600), heard[0].speed, 3);
		Assert.Equal(heard[2].speed, heard[1].speed, 3);
		// The four gestures give five events, so one gesture is raised twice. The second and third
		// events carry the same speed.
		Assert.Equal(5, heard.Count);
		Assert.Equal(Vector3.up, heard[4].direction);
		Assert.Equal(trail, Find("SwipeTrail").transform.position);
	}

	[Fact]
	public void NothingIsPlayedWhileItsVolumeIsZero()
	{
		// Music saved at 0 and sound set to 0 with the host command: after startup and a ball-hit
		// sound, nothing prints "Sound: ".
		PlayerPrefs.SetFloat("MusicVolume", 0f);
		host.Run("sound 0");
		Engine.Run(2.1f);
		SoundManager.instance.PlayBallHItSound();

		Assert.Equal(0f, court.musicSlider.sliderValue);
		Assert.Equal(0f, PlayerPrefs.GetFloat("SoundVolume"));
		Assert.DoesNotContain("Sound: ", output.ToString());
	}

	[Fact]
	public void ACutSceneWithoutItsSequenceObjectOrAudioSourceOnlyLogs()
	{
		// Without a sequence the cut-scene logs that it has none and never prints the welcome
		// line.
		court.autoPlay.sequence = null;
		Engine.Run(2f);
		court.stopAudio.AffectedObject = null;
		court.stopAudio.FireEvent();
		court.stopAudio.AffectedObject = court.rotator.gameObject;
		// Firing stopAudio with no object, and then with the trophy, which has no AudioSource,
		// logs one message each. The crowd keeps playing.
		court.stopAudio.FireEvent();

		Assert.Contains("haven't assigned it a sequence", output.ToString());
		Assert.DoesNotContain("Welcome", output.ToString());
		Assert.Contains("didn't give it Audio To Play", output.ToString());
		Assert.Contains("doesn't contain an AudioClip", output.ToString());
		Assert.True(court.crowd.isPlaying);
	}
}
