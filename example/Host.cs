using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Does the engine's part for the court: runs the frame loop and turns commands into the touches,
/// key presses and button presses a player makes.
/// </summary>
public class Host
{
	public const string Usage = "usage: play easy|medium|hard | swipe X1 Y1 X2 Y2 SECONDS | wait SECONDS | key a | music V | sound V | share | look";

	public readonly Court court;

	public Host(Court court)
	{
		this.court = court;
		Engine.Frame();
	}

	/// <summary>The menu's Play: the camera's court view, then the match.</summary>
	public void Play(TennisGamePhysics.DifficultyLevel difficulty)
	{
		Time.timeScale = 1f;
		GuiHandler.instance.winPanel.SetActive(false);
		court.physics.difficultyLevel = difficulty;
		bool started = false;
		court.cameraMovement.StartCoroutine(PressPlay(() => started = true));
		while (!started) Engine.Frame();
	}

	IEnumerator PressPlay(Action started)
	{
		IEnumerator view = court.cameraMovement.ShowCourtView(2);
		while (view.MoveNext()) yield return view.Current;
		court.physics.InitConfig();
		started();
	}

	/// <summary>One touch from the first screen point to the second over that time.</summary>
	public void Swipe(float x1, float y1, float x2, float y2, float seconds)
	{
		int frames = Math.Max(1, Mathf.RoundToInt(seconds * Application.targetFrameRate));
		Vector2 last = new Vector2(x1, y1);
		for (int i = 0; i <= frames; i++)
		{
			float t = (float)i / frames;
			Vector2 at = new Vector2(x1 + (x2 - x1) * t, y1 + (y2 - y1) * t);
			TouchPhase phase = i == 0 ? TouchPhase.Began : i == frames ? TouchPhase.Ended : TouchPhase.Moved;
			Input.touches = new[] { new Touch { position = at, deltaPosition = new Vector2(at.x - last.x, at.y - last.y), phase = phase } };
			Input.mousePosition = at;
			last = at;
			Engine.Frame();
		}
	}

	public void Key(string key)
	{
		Input.keysDown.Add(key);
		Engine.Frame();
	}

	/// <summary>Runs one command line; false for an unknown or malformed one.</summary>
	public bool Run(string line)
	{
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float[] n = w.Skip(1).Select(s => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : float.NaN).ToArray();
		bool numbers = n.Length > 0 && !n.Any(float.IsNaN);
		switch (w.FirstOrDefault())
		{
			case "play" when w.Length == 2 && Enum.TryParse(w[1], true, out TennisGamePhysics.DifficultyLevel d) && !char.IsDigit(w[1][0]):
				Play(d);
				break;
			case "swipe" when w.Length == 6 && numbers:
				Swipe(n[0], n[1], n[2], n[3], n[4]);
				break;
			case "wait" when w.Length == 2 && numbers:
				Engine.Run(n[0]);
				break;
			case "key" when w.Length == 2:
				Key(w[1]);
				break;
			case "music" when w.Length == 2 && numbers:
				court.musicSlider.sliderValue = n[0];
				break;
			case "sound" when w.Length == 2 && numbers:
				court.soundSlider.sliderValue = n[0];
				break;
			case "share" when w.Length == 1:
				court.share.FBPost();
				break;
			case "look" when w.Length == 1:
				Look();
				break;
			default:
				return false;
		}
		return true;
	}

	public void Look()
	{
		foreach (GameObject o in Engine.objects)
			Console.WriteLine(o.name + (o.activeSelf ? " active" : " inactive") + " at " + o.transform.position + " rotation " + o.transform.eulerAngles + " scale " + o.transform.localScale);
		Console.WriteLine("ambient light " + RenderSettings.ambientLight + ", time scale " + Time.timeScale + ", lifetime score " + PlayerPrefs.GetInt("LifeTimeScore"));
	}

	/// <summary>What the player sees: time, ball, score, and the fault and win texts while shown.</summary>
	public string Status()
	{
		GuiHandler gui = GuiHandler.instance;
		return string.Format(CultureInfo.InvariantCulture, "[t={0:F2}] ball {1} points {2} games {3}{4}{5}", Time.time, court.physics.transform.position,
			gui.inGameView.pointsLabel.text, gui.inGameView.gamesLabel.text,
			gui.faultLabel.gameObject.activeSelf ? " | " + gui.faultLabel.text : "",
			gui.winPanel.activeSelf ? " | " + gui.winnerLabel.text : "");
	}
}
