using UnityEngine;

/// <summary>
/// Static switches read by every caller; both start on.
/// </summary>
public class AudioPlayer
{
    //Is Player Music turned on/off
    public static bool canPlayMusic = true;
    //Is player Sound  turned on/off
    public static bool canPlaySound = true;
    
    /// <summary>
    /// Used for only SFX
    /// </summary>
    /// <param name="source"></param>
    /// <param name="clip"></param>
    public static void PlayOneShotAudio(AudioSource source, AudioClip clip)
    {   
        if (canPlaySound)
            source.PlayOneShot(clip);
    }

    /// <summary>
    /// Used for Background sound
    /// </summary>
    /// <param name="source"></param>
    /// <param name="clip"></param>
    public static void PlayBackdround(AudioSource source, AudioClip clip)
    {
        if (canPlayMusic)
            source.PlayOneShot(clip);
    }
}
