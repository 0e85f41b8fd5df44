using UnityEngine;

public class DeviceAudioListener : MonoBehaviour
{
    public GameObject SoundBG;	
	// Use this for initialization
	void Start ()
    {
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        Invoke("PlayBGSound", 0.05f);

    }

    public void PlayBGSound()
    {
        // A missing isMusic key reads as 0, so music plays by default; any other stored value
        // stops it.
        if (PlayerPrefs.GetInt("isMusic", 0) == 0)
        {
            SoundBG.GetComponent<AudioSource>().Play();
        }
        else
        {
            SoundBG.GetComponent<AudioSource>().Stop();
        }
    } 

    void  OnApplicationFocus (bool focus)
    {
	    // This sets the global listener volume, so losing focus mutes sound effects as well as
	    // music.
	    if (!focus)
	    {
		    // pause the song when switching to another Windows
			AudioListener.volume = 0;
	    }
	    else
	    {
		    // play the song
			AudioListener.volume = 1f;
	    }
    }
}
