/*
 * Drives the game the way a player does. Each test starts a match or just lets the scene run, then
 * feeds touches, swipes, mouse presses, keys or host commands and steps Engine frames. It then
 * checks game flags, ball and camera transforms, labels, PlayerPrefs and the lines printed to the
 * captured output. The seeded Random and fresh engine from CourtTest keep the ball's flight the
 * same on every run.
 */
using UnityEngine;
using Xunit;
using static TennisGamePhysics;

/// <summary>One test for each thing the game does, driven as a player does.</summary>
public class PlayTests : CourtTest
{
	[Fact]
	public void PlayStartsAMatchWithThePlayerServingFromTheLeft()
	{
		host.Play(DifficultyLevel.MEDIUM);

		Assert.True(GuiHandler.instance.panelInGame.activeSelf);
		Assert.Equal("0 - 0", view.pointsLabel.text);
		Assert.Equal(DifficultyLevel.MEDIUM, game.difficultyLevel);
		GameObject target = game.servicePlane[0];
		bool blinked = false;
		// 60 frames is one second at the default frame rate. The left target must show at least
		// once, and the right one must stay hidden on every frame.
		for (int i = 0; i < 60; i++)
		{
			Engine.Frame();
			blinked |= target.activeSelf;
			Assert.False(game.servicePlane[1].activeSelf);
		}
		Assert.True(blinked);
		Assert.Equal(Vector3.one, view.pointsLabel.transform.localScale);
		Vector3 ball = game.transform.position;
		// The ball waits at the first player service point's x, about 7 units up.
		Assert.Equal(game.playerServicePoints[0].position.x, ball.x, 0.1f);
		Assert.Equal(7f, ball.y, 0.2f);
	}

	[Fact]
	public void ASwipeIsRaisedWithItsDirectionAndTheTrailFollowsTheFinger()
	{
		host.Play(DifficultyLevel.EASY);
		Vector3 direction = Vector3.zero;
		float distance = 0;
		SwipeControler.OnSwipe heard = (d, speed, l) => { direction = d; distance = l; };
		SwipeControler.onSwipe += heard;
		// One frame each for Began at y 100, Moved and Ended at y 500. Direction and length are
		// taken from start to end, so (0, 400) gives Vector3.up and 400.
		Input.touches = new[] { new Touch { position = new Vector2(640, 100), phase = TouchPhase.Began } };
		Engine.Frame();
		Input.touches = new[] { new Touch { position = new Vector2(640, 300), deltaPosition = new Vector2(0, 200), phase = TouchPhase.Moved } };
		Engine.Frame();
		TrailRenderer trail = Find("SwipeTrail").GetComponent<TrailRenderer>();
		Assert.True(trail.enabled);
		// The trail follows the last touch position, mapped through the UI camera with z 0.3,
		// which is also the camera's nearClipPlane.
		Assert.Equal(Find("UICamera").camera.ScreenToWorldPoint(new Vector3(640, 300, 0.3f)), trail.transform.position);
		Input.touches = new[] { new Touch { position = new Vector2(640, 500), phase = TouchPhase.Ended } };
		Engine.Frame();
		SwipeControler.onSwipe -= heard;

		Assert.Equal(Vector3.up, direction);
		Assert.Equal(400f, distance);
		Assert.False(trail.enabled);
	}

	[Fact]
	public void TheServeFliesIntoTheDiagonalBox()
	{
		Serve();

		Assert.True(ballVelocity.z > 0);
		Assert.True(game.racketaAnimationUser.IsPlaying("Racket_BallHit"));
		Assert.Contains("Sound: ServiceHit", output.ToString());
		// RunUntil gives the serve 120 frames to be called and fails the test if it is not called
		// by then.
		RunUntil(() => CourtColliders.instance.isServiceOver, 2f);
		Assert.True(CourtColliders.instance.isValidShot);
		Assert.Equal(0, game.countServiceFault);
		// The ball must end past x = -15.71 on the positive-z side, where the serve was sent.
		Assert.True(game.transform.position.x > -15.71f && game.transform.position.z > 0);
	}

	[Fact]
	public void TheComputerReturnsAGoodServe()
	{
		Serve();

		RunUntil(() => ballVelocity.z < 0, 3f);
		Assert.True(game.racketAnimation.IsPlaying("Racket_BallHit"));
		// This is the same 68 to 69 range as RuleTests' EASY row for a player power of 72.
		Assert.InRange(game.AIShotPower, 68, 69);
		Assert.False(game.isAITurnToPlay);
	}

	[Fact]
	public void APointIsCalledAndTheNextServeFollows()
	{
		Serve();
		RunUntil(() => !game.isGameRunning, 10f);

		Assert.NotEqual("0 - 0", view.pointsLabel.text);
		Assert.Contains("Sound: Clap", output.ToString());
		// The next serve is ready within 3.1 seconds. It moves to the right side and starts from
		// the second player service point.
		RunUntil(() => !game.isServiceUsed, 3.1f);
		Assert.Equal(ServiceSide.RIGH, game.serviceSide);
		Assert.Equal(game.playerServicePoints[1].position.x, game.transform.position.x, 0.1f);
	}

	[Fact]
	public void FourPointsWinAGameAndTheServePasses()
	{
		host.Play(DifficultyLevel.EASY);
		// Four straight points are given directly, without rallies.
		for (int i = 0; i < 4; i++) game.SetUserPointsData(ServiceTurn.PLAYER);

		Assert.Equal("0 - 0", view.pointsLabel.text);
		Assert.Equal("1 - 0", view.gamesLabel.text);
		Assert.Equal(ServiceTurn.AI, game.serviceTurn);
		Assert.Equal(ServiceSide.LEFT, game.serviceSide);
	}

	[Fact]
	public void TheCameraFollowsTheBallWithinItsClampsAndTheProjectorStaysOverIt()
	{
		Serve();
		Engine.Run(1.5f);
		Transform ball = game.transform;

		Assert.True(ball.position.x > -10f);
		// The ball is past x = -10, yet the camera holds at -10.
		Assert.Equal(-10f, court.cameraMovement.transform.position.x);
		// The projector stays within 2 units of the point 5 above the ball.
		Assert.True(Vector3.Distance(ball.position + new Vector3(0, 5, 0), court.cameraMovement.projector.position) < 2f);
		Assert.Equal(new Vector3(11.2f, 0, 0), court.cameraMovement.transform.eulerAngles);
	}

	[Fact]
	public void SoundSettingsStartAtDefaultsAndASliderChangeIsSavedAndApplied()
	{
		// "wait 2.1" lets the startup settings load. Both volumes then read 0.5 and the music
		// starts at that volume.
		host.Run("wait 2.1");

		Assert.Equal(0.5f, PlayerPrefs.GetFloat("SoundVolume"));
		Assert.Equal(0.5f, court.musicSlider.sliderValue);
		Assert.Contains("Sound: BGMusic at volume 0.5", output.ToString());
		host.Run("sound 0.8");
		Assert.Equal(0.8f, PlayerPrefs.GetFloat("SoundVolume"));
		// A clap played after the slider change is printed with the new volume of 0.8.
		SoundManager.instance.PlayClapSound();
		Assert.Contains("Sound: Clap at volume 0.8", output.ToString());
	}

	[Fact]
	public void TheShareButtonOpensTheShareDialog()
	{
		host.Run("share");

		Assert.Contains("Facebook share dialog: link=", output.ToString());
		Assert.Contains("caption=Awesome Game !", output.ToString());
	}

	[Fact]
	public void TheCutSceneLogsItsMessageOnceAndStopsTheCrowd()
	{
		Engine.Run(2f);

		// Two seconds of frames must print the welcome line exactly once. The crowd audio is
		// stopped by then.
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(output.ToString(), "Welcome to the court!"));
		Assert.False(court.crowd.isPlaying);
	}

	[Fact]
	public void TheTrophyTurnsAndPulsesAndTheAmbientLightIsSet()
	{
		Engine.Run(1f);

		// The trophy turns about 20 degrees in one second. Its scale has moved away from one, so
		// it is pulsing.
		Assert.Equal(20f, court.rotator.eulerAngles.y, 0.5f);
		Assert.NotEqual(Vector3.one, court.rotator.localScale);
		Assert.Equal(Color.red, RenderSettings.ambientLight);
	}

	[Fact]
	public void TheDebugKeyServesAgain()
	{
		Serve();
		Engine.Run(0.5f);

		host.Key("a");

		// Key "a" puts the serve back: the service is unused, it is not the computer's turn, and
		// the ball is back at the first service point's z.
		Assert.False(game.isServiceUsed);
		Assert.False(game.isAITurnToPlay);
		Assert.Equal(game.playerServicePoints[0].position.z, game.transform.position.z, 0.1f);
	}
}
