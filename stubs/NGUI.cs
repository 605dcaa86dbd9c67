// Stand-in for NGUI, the UI library the scripts use: sliders, labels, widget colliders, and the UI
// camera that turns touches into OnPress and OnDrag messages to the widgets. Nothing is drawn.
using System.Linq;
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public delegate void OnValueChange(float val);
	public OnValueChange onValueChange;
	float value = 1f;

	/// <summary>Setting the value raises onValueChange, as dragging the thumb does.</summary>
	public float sliderValue
	{
		get { return value; }
		set
		{
			this.value = Mathf.Clamp01(value);
			if (onValueChange != null) onValueChange(this.value);
		}
	}
}

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public static class NGUITools
{
	/// <summary>Gives the widget's object a collider, so that the UI camera sends it touches.</summary>
	public static void AddWidgetCollider(GameObject go)
	{
		if (!go.GetComponent<BoxCollider>()) go.AddComponent<BoxCollider>().isTrigger = true;
	}
}

/// <summary>Sends the first touch to each active widget collider on this camera's layer.</summary>
public class UICamera : MonoBehaviour
{
	void Update()
	{
		if (Input.touchCount == 0) return;
		Touch touch = Input.GetTouch(0);
		foreach (GameObject widget in Engine.objects.Where(o => o.activeSelf && o.layer == gameObject.layer && o.GetComponent<BoxCollider>()).ToList())
		{
			if (touch.phase == TouchPhase.Began) widget.SendMessage("OnPress", true);
			else if (touch.phase == TouchPhase.Moved) widget.SendMessage("OnDrag", touch.deltaPosition);
			else if (touch.phase == TouchPhase.Ended) widget.SendMessage("OnPress", false);
		}
	}
}
