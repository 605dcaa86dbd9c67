/*
 * A sequencer event that stops the AudioSource on its affected object when fired. It logs and
 * returns early if the object or its AudioSource is missing, and it does nothing per frame.
 */
using UnityEngine;

// Defines a new sequence event
[USequencerFriendlyName("Stop Audio")]
[USequencerEvent("Audio/Stop Audio")]
public class USStopAudioEvent : USEventBase {
	public override void FireEvent() {
		if(!AffectedObject) {
			Debug.Log("USSequencer is trying to play an audio clip, but you didn't give it Audio To Play from USPlayAudioEvent::FireEvent");
			return;
		}
		AudioSource audioClip = AffectedObject.GetComponent<AudioSource>();
		if(!audioClip)
		{
			Debug.Log("USSequencer is trying to play an audio source, but the GameObject doesn't contain an AudioClip from USPlayAudioEvent::FireEvent");
			return;
		}
		
		
		audioClip.Stop();
	}
	public override void ProcessEvent(float deltaTime) {
	}
}
