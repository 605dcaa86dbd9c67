using System.Collections;
using UnityEngine;

public class Coroutines : MonoBehaviour
{
	public static Coroutines instance;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Blinks the target service box until StopBallService stops every coroutine here.
	/// </summary>
	public IEnumerator AnimateServicePlane(int index)
	{
		GameObject plane = TennisGamePhysics.instance.servicePlane[index];
		while (true)
		{
			plane.SetActive(!plane.activeSelf);
			yield return new WaitForSeconds(0.5f);
		}
	}
}
