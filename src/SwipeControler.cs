/*
 * Turns a press, drag and release on this object's widget collider into swipe events for
 * subscribers to onSwipe. A press records the start point and time and starts a half-second timer.
 * Once the timer has run, the first moved drag fires a swipe early, and the release fires one
 * again if the game allows play. Drags also move a trail placed in front of the GUI camera.
 */
using UnityEngine;
using System.Collections;

public class SwipeControler : MonoBehaviour
{
	public delegate void OnSwipe(Vector3 direction, float speed, float distance);
	public static event OnSwipe onSwipe;

	public GameObject guiCamera;
	public TrailRenderer trail;
	private bool isDragStarted;
	Vector3 startTouchPoint;
	Vector3 endTouchPoint;

	float lastSwipeSpeed;
	float lastSwipeDistance;
	float lastSwipeTime;

	bool canHit;

	void Start()
	{
		NGUITools.AddWidgetCollider(gameObject);
		isDragStarted = false;
		canHit = false;
	}
	
	public Vector3 GetSwipeDirection()
	{
		Vector3 normalizedDirection = (endTouchPoint - startTouchPoint).normalized;
		// Halving x after normalizing weights sideways movement less: a swipe of (3,4) becomes
		// (0.3,0.8), so the result is no longer unit length.
		normalizedDirection.x /= 2;
		return normalizedDirection;
	}
	
	public float GetSwipeSpeed()
	{
		// This is integer arithmetic; at a screen height of 1200 pixels the cap is 15000 pixels
		// per second, and the ratio is clamped to 0.01–1.
		float maxSpeed = 7500 * Screen.height / 600;
		float normalizedSpeed = Mathf.Clamp(lastSwipeSpeed / maxSpeed, 0.01f, 1);
		return normalizedSpeed;
	}
	
	public float GetSwipeDistance()
	{
		return Vector3.Distance(startTouchPoint, endTouchPoint);
	}

	public void SetTrail(Vector3 pos)
	{
		if (!GuiHandler.instance.isSwipeIndicationOn)
			return;

		if (TennisGamePhysics.instance.isGameRunning || !TennisGamePhysics.instance.isServiceUsed && !TennisGamePhysics.instance.isAITurnToPlay)
		{
			Vector3 wp = guiCamera.camera.ScreenToWorldPoint( new Vector3(pos.x, pos.y, guiCamera.camera.nearClipPlane) );
						
			if (trail.enabled == false)
				trail.enabled = true;

			trail.transform.position = wp;
		}
	}

	void OnPress (bool isDown)
    {
        Vector3 pos = Input.touchCount > 0 ? (Vector3)Input.GetTouch(0).position : Input.mousePosition;
        if (isDown)
        {     
            startTouchPoint = pos;
			lastSwipeTime = Time.time;

			isDragStarted = true;

			StopAllCoroutines ();
			StartCoroutine (Wait());
        }
        else 
        {
            endTouchPoint = pos;
			// lastSwipeTime is reused to hold the press duration, and the next line divides the
			// distance by it to get pixels per second.
			lastSwipeTime = Time.time - lastSwipeTime;
			lastSwipeSpeed = GetSwipeDistance() / lastSwipeTime;

			if (onSwipe != null)
			{
				if (TennisGamePhysics.instance.canPlayGame) 
					onSwipe(GetSwipeDirection(), GetSwipeSpeed(), GetSwipeDistance());
			}

			isDragStarted = false;
			trail.enabled = false;
		}
    }
	
	void OnDrag(Vector2 delta) 
    {
		if (isDragStarted)
		{
			if (Input.touches.Length > 0)
			{
				for(int i=0; i<Input.touchCount; i++)
				{
					if (Input.GetTouch(i).phase == TouchPhase.Moved)
					{
						SetTrail(Input.GetTouch(i).position);

						if (canHit)
						{
							endTouchPoint = Input.GetTouch(i).position;
							lastSwipeSpeed = GetSwipeDistance() / (Time.time - lastSwipeTime);
							onSwipe(GetSwipeDirection(), GetSwipeSpeed(), GetSwipeDistance());
							canHit = false;
						}
					
						break;
					}
				}
			}
			else
			{
				if (canHit)
				{
					endTouchPoint = Input.mousePosition;
					lastSwipeSpeed = GetSwipeDistance() / (Time.time - lastSwipeTime);
					onSwipe(GetSwipeDirection(), GetSwipeSpeed(), GetSwipeDistance());
					canHit = false;
				}

				SetTrail(Input.mousePosition);
			}
		}
	}

	IEnumerator Wait()
	{
		// Each new press restarts this through StopAllCoroutines, so canHit becomes true only 0.5
		// seconds after the latest press.
		canHit = false;
		yield return new WaitForSeconds (0.5f);
		canHit = true;
	}
}
