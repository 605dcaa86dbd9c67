using System.Collections;
using UnityEngine;

public class InGameView : MonoBehaviour
{
	public UILabel pointsLabel;

	public UILabel gamesLabel;

	/// <summary>
	/// Brings the labels in at the start of a match, growing from nothing over half a second.
	/// </summary>
	public void AnimateLabels()
	{
		pointsLabel.text = "0 - 0";
		gamesLabel.text = "0 - 0";
		StartCoroutine(BringLabelsIn(0.5f));
	}

	IEnumerator BringLabelsIn(float time)
	{
		float i = 0.0f;
		while (i < 1.0f)
		{
			i = Mathf.Clamp01(i + Time.deltaTime / time);
			pointsLabel.transform.localScale = gamesLabel.transform.localScale = Vector3.one * i;
			yield return 0;
		}
	}
}
