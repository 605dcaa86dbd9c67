/*
 * Keeps the sound and music settings in PlayerPrefs and passes sound requests on to
 * AudioController. Start publishes the instance, writes default settings, applies the saved
 * volumes to the AudioController categories and the sliders, and then starts the background music
 * after two seconds. Effects play only while "Sound" is enabled with a nonzero volume, and music
 * only under the same rule for "Music".
 */
using UnityEngine;
using System.Collections;

public class SoundManager : MonoBehaviour {


	/// <summary>
	/// Assigned in Start, so it stays null until that has run.
	/// </summary>
	public static SoundManager instance;



	public UISlider musicSlider;
	public UISlider soundSlider;

    /// <summary>
    /// Becomes true only once the sliders hold the saved values, so the slider handlers cannot
    /// overwrite the stored volumes during startup.
    /// </summary>
    private bool isInitiated;

	void Start()
	{
		instance = this;
        InitConfig();
        StartCoroutine(WaitAndStart());

	}

    IEnumerator WaitAndStart()
    {
        
        // Music is checked once the delay ends, so it plays only if it is enabled at that moment.
        yield return new WaitForSeconds(2);
        PlayBackgroundMusic();
    }

    void InitConfig()
    {
        // Defaults are written only when a key is missing, so on a first run both flags are 1 and
        // both volumes are 0.5, and later runs keep the player's choices.
        if (!PlayerPrefs.HasKey("Sound"))
        {
            PlayerPrefs.SetInt("Sound", 1);
        }
        if (!PlayerPrefs.HasKey("Music"))
        {
            PlayerPrefs.SetInt("Music", 1);
        }

        if (!PlayerPrefs.HasKey("MusicVolume"))
        {
            PlayerPrefs.SetFloat("MusicVolume", 0.5f);
        }

        if (!PlayerPrefs.HasKey("SoundVolume"))
        {
            PlayerPrefs.SetFloat("SoundVolume", 0.5f);
        }

        

        SetVolume("Sound", PlayerPrefs.GetFloat("SoundVolume"));
        SetVolume("Music", PlayerPrefs.GetFloat("MusicVolume"));

        

        musicSlider.sliderValue = GetVolume("Music");
        soundSlider.sliderValue = GetVolume("Sound");

        isInitiated = true;




    }
	
	


	bool IsEnable(string what)
	{
		// Both the flag and the volume must be nonzero; for example, Music=1 with MusicVolume=0
		// counts as disabled.
		if (PlayerPrefs.GetInt(what) == 0 || PlayerPrefs.GetFloat(what + "Volume") == 0)
			return false;
		else
			return true;
	}
	void EnableOrDisable(string what, int enable)
	{
		PlayerPrefs.SetInt(what,enable);
	}
	
	/// <summary>
	/// The key is the name with "Volume" appended, so "Music" becomes "MusicVolume".
	/// </summary>
	void SaveVolume(string what, float volume)
	{
		PlayerPrefs.SetFloat(what + "Volume",volume);
	}
	

	/// <summary>
	/// Saves the value first and then applies it to the AudioController category of the same name,
	/// so the category names must match the preference prefixes.
	/// </summary>
	public void SetVolume(string what, float volume)
	{
		SaveVolume(what, volume);
      
        AudioController.SetCategoryVolume(what, volume);
	}
	
	public float GetVolume(string what)
	{
		return PlayerPrefs.GetFloat(what + "Volume");
	}

    public void StopMusic()
    {
        AudioController.StopAll();
    }

    public void PlayBallHItSound()
    {
        if (IsEnable("Sound"))
        {
            AudioController.Play("BallHit");
        }
    }

    public void PlayClapSound()
    {
        if (IsEnable("Sound"))
        {
            AudioController.Play("Clap");
        }
    }

    public void PlayFaultSound()
    {
        if (IsEnable("Sound"))
        {
            AudioController.Play("Fault");
        }
    }

    public void PlayNetSound()
    {
        if (IsEnable("Sound"))
        {
            AudioController.Play("Net");
        }
    }
    public void PlayOutSound()
    {
        if (IsEnable("Sound"))
        {
            AudioController.Play("Out");
        }
    }

    public void PlayServiceHitSound()
    {
        if (IsEnable("Sound"))
        {
            AudioController.Play("ServiceHit");
        }
    }

    public void PlayBackgroundMusic()
    {
        if (IsEnable("Music"))
        {
            AudioController.Play("BGMusic");
        }
    }

    public void OnMusicSliderChange()
    {
        if (isInitiated)
        {
            SetVolume("Music", musicSlider.sliderValue);
        }
    }

    public void OnSoundSliderChange()    
    {
        if (isInitiated)
        {
            SetVolume("Sound", soundSlider.sliderValue);
        }

    }
}
