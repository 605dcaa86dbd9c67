/*
 * Publishes the last awakened instance statically, requests 60 frames per second, and adds each
 * reported score to a running PlayerPrefs total that persists between sessions.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
	public static GameManager instance;

	public GameObject btnLeaderBoard;

	void Awake()
	{
		GameManager.instance = this;
		Application.targetFrameRate = 60;
	}

	public void UpdateLifeTimeScore(int score)
	{
		if (PlayerPrefs.HasKey("LifeTimeScore"))
		{
			PlayerPrefs.SetInt("LifeTimeScore", PlayerPrefs.GetInt("LifeTimeScore") + score);
		}
		else
		{
			PlayerPrefs.SetInt("LifeTimeScore", score);
		}
	}

}
