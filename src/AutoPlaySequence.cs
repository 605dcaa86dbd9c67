using UnityEngine;

public class AutoPlaySequence : MonoBehaviour {

	/// <summary>
	/// The time to delay the sequence starting from the first time a frame is drawn
	/// </summary>
	public float delay = 1.0f;
	public USSequencer sequence;
	
	private float currentTime;
	private bool hasPlayed;
	
	void Start () {

		// Only logs. Update checks the sequence itself, so without one it never plays.
		if (!sequence)
		{
			Debug.LogError("You have added an AutoPlaySequence, however you haven't assigned it a sequence", gameObject);
			return;
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		
		// If we've already played, just ignore the logic
		if (hasPlayed)
			return;

		// Increment time
		currentTime += Time.deltaTime;
		
		// Play the sequence
		if (currentTime >= delay && sequence)
		{
			sequence.Play();
			// Plays once. Later Updates return early.
			hasPlayed = true;
		}
		
	}
}
