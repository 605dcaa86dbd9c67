using UnityEngine;

// Defines a new sequence event
[USequencerEvent("Debug/Log Message")]
[USequencerFriendlyName("Log Message")]
public class USMessageEvent : USEventBase {
	
	/// <summary>
	/// The message to log when the event is fired
	/// </summary>
	public string message = "Default Message";
	
	/// <summary>
	/// Logs once each time the event fires.
	/// </summary>
	public override void FireEvent() {
		
		// Log the message
		Debug.Log(message);
		
	}
	
	/// <summary>
	/// No per-frame work.
	/// </summary>
	public override void ProcessEvent(float deltaTime) {
	}
}
