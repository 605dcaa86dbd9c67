using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The game keeps static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a reset engine, its own PlayerPrefs file, a seeded Random and the example's
/// court; what the game prints is kept in output.
/// </summary>
public abstract class CourtTest : IDisposable
{
	protected readonly Court court;
	protected readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;
	Host started;

	protected CourtTest()
	{
		Engine.Reset();
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
		UnityEngine.Random.InitState(1);
		Console.SetOut(output);
		court = new Court();
	}

	/// <summary>The host, started on first use, after a test has changed the court.</summary>
	protected Host host { get { return started ??= new Host(court); } }
	protected TennisGamePhysics game { get { return court.physics; } }
	protected Vector3 ballVelocity { get { return game.GetComponent<Rigidbody>().velocity; } }
	protected InGameView view { get { return GuiHandler.instance.inGameView; } }

	protected static GameObject Find(string name)
	{
		return Engine.objects.First(o => o.name == name);
	}

	protected static void RunUntil(Func<bool> condition, float seconds)
	{
		for (int i = 0; i < seconds * Application.targetFrameRate && !condition(); i++) Engine.Frame();
		Assert.True(condition());
	}

	/// <summary>Plays a match and serves with a quick upward swipe.</summary>
	protected void Serve(TennisGamePhysics.DifficultyLevel difficulty = TennisGamePhysics.DifficultyLevel.EASY)
	{
		host.Play(difficulty);
		host.Swipe(640, 100, 640, 500, 0.15f);
		Engine.Frame();
	}

	public void Dispose()
	{
		Console.SetOut(console);
		File.Delete(PlayerPrefs.path);
	}
}
