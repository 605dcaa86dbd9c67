using System.Collections;
using UnityEngine;

public class GuiHandler : MonoBehaviour
{
	public static GuiHandler instance;

	public bool isSwipeIndicationOn = true;

	public GameObject panelInGame;

	public InGameView inGameView;

	public UILabel faultLabel;

	public GameObject winPanel;

	public UILabel winnerLabel;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Shows FAULT or LET for two seconds.
	/// </summary>
	public void ShowFault(string text)
	{
		faultLabel.text = text;
		faultLabel.gameObject.SetActive(true);
		StartCoroutine(HideFault());
	}

	IEnumerator HideFault()
	{
		yield return new WaitForSeconds(2.0f);
		faultLabel.gameObject.SetActive(false);
	}

	/// <summary>
	/// Shows both sides' points (50 stands for advantage) and games, then starts the next serve:
	/// after a longer wait when the point ended a game, as both points are back to 0 then.
	/// </summary>
	public void ShowGameScore(int[] points, int[] wins)
	{
		inGameView.pointsLabel.text = PointText(points[0]) + " - " + PointText(points[1]);
		inGameView.gamesLabel.text = wins[0] + " - " + wins[1];
		if (points[0] == 0 && points[1] == 0)
		{
			CourtColliders.instance.StartCoroutine(CourtColliders.instance.WaitForNextGame());
		}
		else
		{
			CourtColliders.instance.StartCoroutine(CourtColliders.instance.WaitForTime());
		}
	}

	string PointText(int points)
	{
		return points == 50 ? "AD" : points.ToString();
	}

	public void ShowUserWinPanel(string userName)
	{
		winnerLabel.text = "Winner: " + userName;
		winPanel.SetActive(true);
	}
}
