// Stand-in for the AudioController of the audio toolkit the scripts use: named categories with
// volumes, each audio item in one category, as the scene sets them. There is no sound device:
// playing an item prints it with its category's volume.
using System.Linq;
using UnityEngine;

public class AudioCategory
{
	public string Name;
	public float Volume = 1f;
	public string[] AudioItems;
}

public class AudioController : MonoBehaviour
{
	static AudioController instance;
	public AudioCategory[] AudioCategories;

	void Awake()
	{
		instance = this;
	}

	public static void SetCategoryVolume(string name, float volume)
	{
		instance.AudioCategories.First(c => c.Name == name).Volume = volume;
	}

	public static void Play(string audioID)
	{
		AudioCategory category = instance.AudioCategories.First(c => c.AudioItems.Contains(audioID));
		Debug.Log("Sound: " + audioID + " at volume " + category.Volume);
	}

	public static void StopAll()
	{
		Debug.Log("Sound: all stopped");
	}
}
