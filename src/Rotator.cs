/*
 * Rotates the object about one selected local axis at speed degrees per second and, when isScaling
 * is set, makes its X and Z scale swell and shrink in turn.
 */
using UnityEngine;

public class Rotator : MonoBehaviour
{
	public enum Axis
	{
		X,
		Y,
		Z
	}
	
	Vector3 rotationVector;
	
	public bool isScaling = true;
	public Axis onAxis = Axis.Y;
	public float speed = 20.0f;
	public float scaleFactor = 0.02f;

	void Start()
	{
		if (isScaling)
			transform.localScale = new Vector3(1, 1, 1);
		if (transform.GetComponent<BoxCollider>() != null)
			transform.GetComponent<BoxCollider>().enabled = true;
		switch(onAxis)
		{
		case Axis.X:
			rotationVector = Vector3.right;
			break;
		case Axis.Y:
			rotationVector = Vector3.up;
			break;
		case Axis.Z:
			rotationVector = Vector3.forward;
			break;
		}
	}
	
	void Update()
	{
		if (transform.localScale != Vector3.one && transform.GetComponent<BoxCollider>() != null && transform.GetComponent<BoxCollider>().enabled == true)
			transform.localScale = new Vector3(1, 1, 1);
		transform.Rotate(rotationVector * speed * Time.deltaTime);
		if (isScaling)
		{
			// Sin(2t) changes sign about every 1.57 seconds, so the scale grows by scaleFactor
			// each frame and then shrinks, which ties the rate of change to the frame rate.
			if (Mathf.Sin(2 * Time.time) < 0)
				transform.localScale += new Vector3(scaleFactor, 0, scaleFactor);
			else
				transform.localScale -= new Vector3(scaleFactor, 0, scaleFactor);
		}
	}
}
