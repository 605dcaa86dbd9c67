using UnityEngine;

/// <summary>
/// The scene, laid out in code as the engine would load it, with the fields wired as the inspector
/// would. Feet: net at z = 0, centre line x = -15.71, baselines z = -39 (player) and +39 (computer).
/// </summary>
public class Court
{
	const float centre = -15.71f, half = 13.5f, serviceLine = 21f, baseLine = 39f;
	const int uiLayer = 5;

	public TennisGamePhysics physics;
	public CameraMovement cameraMovement;
	public UISlider musicSlider, soundSlider;
	public share share;
	public AutoPlaySequence autoPlay;
	public USStopAudioEvent stopAudio;
	public AudioSource crowd;
	public Transform rotator;

	public Court()
	{
		Physics.gravity = new Vector3(0, -32.2f, 0);

		GameObject ball = Object("Ball", centre - 5, 7, -41);
		ball.AddComponent<Rigidbody>();
		SphereCollider sphere = ball.AddComponent<SphereCollider>();
		sphere.radius = 0.25f;
		sphere.material.bounciness = 0.7f;
		CourtColliders colliders = ball.AddComponent<CourtColliders>();
		colliders.ValidColliderForAI = new[] { "LeftServiceCourt1", "RightServiceCourt1", "BackCourt1" };
		colliders.ValidColliderForPlayer = new[] { "LeftServiceCourt2", "RightServiceCourt2", "BackCourt2" };
		physics = ball.AddComponent<TennisGamePhysics>();
		physics.ball = ball;
		physics.trail = ball.AddComponent<TrailRenderer>();

		physics.baseLine1 = Object("BaseLine1", centre, 3, -baseLine);
		physics.baseLine2 = Object("BaseLine2", centre, 3, baseLine);
		physics.userPlayer = Object("Player", centre, 3, -baseLine);
		physics.racketaAnimationUser = physics.userPlayer.AddComponent<Animation>();
		physics.AIPlayer = Object("Computer", centre, 3, baseLine);
		physics.racketAnimation = physics.AIPlayer.AddComponent<Animation>();
		physics.gameBase = Object("GameBase", centre, 0, 0).transform;
		physics.playerServicePoints = new[] { Object("PlayerServiceLeft", centre - 5, 7, -41).transform, Object("PlayerServiceRight", centre + 5, 7, -41).transform };
		physics.aiServicePoints = new[] { Object("AIServiceLeft", centre + 5, 7, 41).transform, Object("AIServiceRight", centre - 5, 7, 41).transform };
		physics.servicePlane = new[] { Object("ServicePlaneLeft", centre + half / 2, 0, serviceLine / 2), Object("ServicePlaneRight", centre - half / 2, 0, serviceLine / 2) };

		// The floor, and on it thin trigger boxes: "...1" on the player's half, "...2" on the computer's.
		Box("Floor", centre, -5, 0, 2000, 10, 2000, false);
		Box("LeftServiceCourt1", centre - half / 2, 0, -serviceLine / 2, half, 0.4f, serviceLine, true);
		Box("RightServiceCourt1", centre + half / 2, 0, -serviceLine / 2, half, 0.4f, serviceLine, true);
		Box("LeftServiceCourt2", centre + half / 2, 0, serviceLine / 2, half, 0.4f, serviceLine, true);
		Box("RightServiceCourt2", centre - half / 2, 0, serviceLine / 2, half, 0.4f, serviceLine, true);
		Box("BackCourt1", centre, 0, -(serviceLine + baseLine) / 2, 2 * half, 0.4f, baseLine - serviceLine, true);
		Box("BackCourt2", centre, 0, (serviceLine + baseLine) / 2, 2 * half, 0.4f, baseLine - serviceLine, true);
		Box("groundCollider", centre - half - 100, 0, 0, 200, 0.4f, 400, true);
		Box("groundCollider", centre + half + 100, 0, 0, 200, 0.4f, 400, true);
		Box("groundCollider", centre, 0, -baseLine - 100, 2 * half, 0.4f, 200, true);
		Box("groundCollider", centre, 0, baseLine + 100, 2 * half, 0.4f, 200, true);
		physics.net = Box("Net1Trigger", centre, 1.75f, 0, 2 * half + 3, 3.5f, 0.5f, true);

		GameObject camera = Object("MainCamera", -7, 9.3f, -65);
		cameraMovement = camera.AddComponent<CameraMovement>();
		cameraMovement.userPlayer = physics.userPlayer.transform;
		cameraMovement.projector = Object("Projector", centre, 12, -41).transform;
		cameraMovement.ball = ball.transform;
		cameraMovement.startPoint = Object("CameraStart", centre, 60, -20).transform;
		cameraMovement.baseLine = physics.baseLine1.transform;
		cameraMovement.net = physics.net.transform;

		// The UI, away from the court.
		GameObject uiCamera = Object("UICamera", 1000, 0, 0);
		uiCamera.layer = uiLayer;
		uiCamera.AddComponent<Camera>();
		uiCamera.AddComponent<UICamera>();
		GameObject swipeArea = Object("SwipeArea", 1000, 0, 0);
		swipeArea.layer = uiLayer;
		SwipeControler swipe = swipeArea.AddComponent<SwipeControler>();
		swipe.guiCamera = uiCamera;
		swipe.trail = Object("SwipeTrail", 1000, 0, 0).AddComponent<TrailRenderer>();
		swipe.trail.enabled = false;

		GuiHandler gui = Object("GUI", 1000, 0, 0).AddComponent<GuiHandler>();
		gui.panelInGame = Object("PanelInGame", 1000, 0.9f, 0);
		gui.inGameView = gui.panelInGame.AddComponent<InGameView>();
		gui.inGameView.pointsLabel = Object("PointsLabel", 999.5f, 0.9f, 0).AddComponent<UILabel>();
		gui.inGameView.gamesLabel = Object("GamesLabel", 1000.5f, 0.9f, 0).AddComponent<UILabel>();
		gui.panelInGame.SetActive(false);
		gui.faultLabel = Object("FaultLabel", 1000, 0.5f, 0).AddComponent<UILabel>();
		gui.faultLabel.gameObject.SetActive(false);
		gui.winPanel = Object("WinPanel", 1000, 0, 0);
		gui.winnerLabel = gui.winPanel.AddComponent<UILabel>();
		gui.winPanel.SetActive(false);

		SoundManager sound = Object("SoundManager", 1000, 0, 0).AddComponent<SoundManager>();
		sound.musicSlider = musicSlider = Object("MusicSlider", 1000, -0.5f, 0).AddComponent<UISlider>();
		musicSlider.onValueChange = value => sound.OnMusicSliderChange();
		sound.soundSlider = soundSlider = Object("SoundSlider", 1000, -0.7f, 0).AddComponent<UISlider>();
		soundSlider.onValueChange = value => sound.OnSoundSliderChange();
		Object("AudioController", 1000, 0, 0).AddComponent<AudioController>().AudioCategories = new[]
		{
			new AudioCategory { Name = "Sound", AudioItems = new[] { "BallHit", "Clap", "Fault", "Net", "Out", "ServiceHit" } },
			new AudioCategory { Name = "Music", AudioItems = new[] { "BGMusic" } }
		};

		Object("GameManager", 1000, 0, 0).AddComponent<GameManager>();
		Object("Coroutines", 1000, 0, 0).AddComponent<Coroutines>();
		share = Object("Share", 1000, 0, 0).AddComponent<share>();

		// The opening cut-scene: a message, then the crowd's murmur stops.
		GameObject sequence = Object("Sequence", 0, 0, 100);
		USMessageEvent message = sequence.AddComponent<USMessageEvent>();
		message.message = "Welcome to the court!";
		stopAudio = sequence.AddComponent<USStopAudioEvent>();
		stopAudio.FireTime = 0.5f;
		stopAudio.AffectedObject = Object("Crowd", centre, 5, 60);
		crowd = stopAudio.AffectedObject.AddComponent<AudioSource>();
		crowd.Play();
		autoPlay = sequence.AddComponent<AutoPlaySequence>();
		autoPlay.sequence = sequence.AddComponent<USSequencer>();
		autoPlay.sequence.events = new USEventBase[] { message, stopAudio };

		rotator = Object("Trophy", centre, 20, 60).transform;
		rotator.gameObject.AddComponent<Rotator>();
		Object("AmbientLight", 0, 50, 0).AddComponent<AmbientLightAdjuster>();
	}

	static GameObject Object(string name, float x, float y, float z)
	{
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(x, y, z);
		return go;
	}

	static GameObject Box(string name, float x, float y, float z, float width, float height, float depth, bool isTrigger)
	{
		GameObject go = Object(name, x, y, z);
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(width, height, depth);
		box.isTrigger = isTrigger;
		return go;
	}
}
