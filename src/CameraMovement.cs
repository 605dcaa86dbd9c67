/*
 * Follows the ball each frame with a fixed downward tilt, keeping x within -20 to -10 and z within
 * -65 to -55, and holds the projector 5 units above the ball. SetCamera runs a two-second
 * half-turn orbit, and isRotating pauses Update's following until the orbit ends. ShowCourtView
 * slides the camera from startPoint to the position saved in Start.
 */
using System.Collections;
using UnityEngine;

public class CameraMovement : MonoBehaviour 
{
	public static CameraMovement instance;

	public Transform userPlayer, projector, ball, startPoint, baseLine, net;

	internal Vector3 mainPosition;

	internal Quaternion mainRotation;

	internal bool isCourtViewRunning;

	private bool isRotating;


	// Use this for initialization
	void Start () 
	{
		instance = this;

		mainPosition = transform.position;
		instance.transform.eulerAngles = new Vector3 (11.2f, 0, 0);
		Debug.Log (Vector3.Distance (baseLine.position, net.position));
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (isRotating)
			return;

		instance.transform.eulerAngles = new Vector3 (11.2f, 0, 0);

		float x = Mathf.Lerp (transform.position.x, ball.position.x, Time.deltaTime*5.0f);
		x = Mathf.Clamp (x, -20.0f, -10.0f);

		projector.position = new Vector3 (ball.position.x, ball.position.y + 5, ball.position.z);

		// The Lerp factor grows with the ball's distance from the baseline: at 60 fps and 60
		// units, t = 1/60*60 = 1, so value = 5 and z steps back by 0.25.
		float value = Mathf.Lerp (0, 5, Time.deltaTime * Vector3.Distance (ball.position, baseLine.position));

		if (Vector3.Distance (ball.position, baseLine.position) > 50.0f) {
			transform.position = new Vector3 (x, transform.position.y, Mathf.Clamp(transform.position.z - (value/20.0f), -65.0f,-55.0f));
		} else {
			transform.position = new Vector3 (x, transform.position.y, Mathf.Clamp(transform.position.z + (value/30.0f), -65.0f,-55.0f));
		}
	
	}

	public IEnumerator ShowCourtView (float time)
	{
		float i = 0.0f;
		float rate = 1.0f / time;

		while (i < 1.0f)
		{
			i += rate * Time.deltaTime;

			transform.position = Vector3.Lerp (startPoint.position, mainPosition, i);

			yield return 0;
		}
	}

	private IEnumerator RotateAround (float time)
	{
		isRotating = true;

		float i = 0.0f;

		float rate = 1.0f / time;

		Vector3 pos = transform.position;
		transform.position = new Vector3(-15.71f, 10, 0);

		while (i < 1.0f) {

			i += rate * Time.deltaTime;

			// Each frame turns 180*dt/time degrees, summing to about 180 over time seconds.
			transform.RotateAround(new Vector3(-15.71f, 10, 0),Vector3.up,180*Time.deltaTime/time);

			yield return 0;
		}


		// Only the position is restored; Update resets the tilt on the next frame.
		transform.position = pos;

		isRotating = false;
		if (TennisGamePhysics.instance.isLevelCompleted) {
			Time.timeScale = 0.0f;

		}
		TennisGamePhysics.instance.isLevelCompleted = false;

	}

	public void SetCamera()
	{
		StartCoroutine (RotateAround (2.0f));
	}

}
