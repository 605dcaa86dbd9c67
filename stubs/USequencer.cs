// Stand-in for uSequencer, the cut-scene library the scripts use: a sequence that, once played,
// fires each of its events at the event's time and lets it process while the sequence runs.
using System;
using System.Collections.Generic;
using UnityEngine;

[AttributeUsage(AttributeTargets.Class)]
public class USequencerEventAttribute : Attribute
{
	public USequencerEventAttribute(string eventPath) { }
}

[AttributeUsage(AttributeTargets.Class)]
public class USequencerFriendlyNameAttribute : Attribute
{
	public USequencerFriendlyNameAttribute(string friendlyName) { }
}

public abstract class USEventBase : MonoBehaviour
{
	public float FireTime;
	public GameObject AffectedObject;

	public abstract void FireEvent();
	public abstract void ProcessEvent(float runningTime);
}

public class USSequencer : MonoBehaviour
{
	public USEventBase[] events = new USEventBase[0];
	public float Duration = 1f;
	readonly HashSet<USEventBase> fired = new HashSet<USEventBase>();
	float runningTime;
	bool isPlaying;

	public void Play()
	{
		fired.Clear();
		runningTime = 0f;
		isPlaying = true;
	}

	void Update()
	{
		if (!isPlaying) return;
		runningTime += Time.deltaTime;
		foreach (USEventBase e in events)
		{
			if (e.FireTime > runningTime) continue;
			if (fired.Add(e)) e.FireEvent();
			e.ProcessEvent(runningTime - e.FireTime);
		}
		isPlaying = runningTime < Duration;
	}
}
