/*
 * Drives a lion character. Each public method sets one Animator trigger and, when
 * Constants.SOUND_STATUS is 0, plays a matching clip through the cached AudioSource with
 * AudioPlayer.PlayOneShotAudio. Clap and Flute play their clip after a short coroutine delay,
 * RoundJump and Spring play three clips 0.01 s apart, and Dance and Train_Whistle play no sound.
 * Start caches both components, so these methods depend on it having run.
 */
using UnityEngine;
using System.Collections;

public class LionAnim : MonoBehaviour {


    /// <summary>
    /// Cached in Start. The trigger names used below must exist as trigger parameters on its
    /// controller for the calls to take effect.
    /// </summary>
    private Animator Lion_Anim;
    
	public AudioClip clip_jump;
	public AudioClip clip_Rotate1;
	public AudioClip clip_Rotate2;
	public AudioClip clip_Rotate3;
	public AudioClip clip_Skate;
	public AudioClip clip_Spring1;
	public AudioClip clip_Spring2;
	public AudioClip clip_Spring3;
	public AudioClip clip_Pointing;
	public AudioClip clip_Clap;	
	public AudioClip clip_Flute;
	public AudioClip clip_No;
	public AudioClip clip_Hi;
	private AudioSource thisSource; 

	void Start(){
		thisSource = GetComponent<AudioSource>();
		Lion_Anim = gameObject.GetComponent<Animator> ();
	}

    public void Clap()
    {
		Lion_Anim.SetTrigger ("clap");
		StartCoroutine ("PlayClapSound");
	}
	/// <summary>
	/// The clap clip starts 0.5 s after the trigger is set.
	/// </summary>
	IEnumerator PlayClapSound(){
		yield return new WaitForSeconds(0.5f);
		if(Constants.SOUND_STATUS == 0){
			AudioPlayer.PlayOneShotAudio(thisSource, clip_Clap);
		}
	}

    public void Dance()
    {
        Lion_Anim.SetTrigger("dance_start");
    }

    public void Flute()
    {
		Lion_Anim.SetTrigger ("flute");
		StartCoroutine ("PlayFluteSound");
	}
	/// <summary>
	/// The flute clip starts 0.2 s after the trigger is set.
	/// </summary>
	IEnumerator PlayFluteSound(){
		yield return new WaitForSeconds(0.2f);
		if(Constants.SOUND_STATUS == 0){
			AudioPlayer.PlayOneShotAudio(thisSource, clip_Flute);
		}
	}

    public void Jump()
    {
		Lion_Anim.SetTrigger ("jump");
		if(Constants.SOUND_STATUS == 0){
			AudioPlayer.PlayOneShotAudio(thisSource, clip_jump);
		}
	}

    public void Pointing()
    {
		Lion_Anim.SetTrigger ("pointing");
		if(Constants.SOUND_STATUS == 0){
			AudioPlayer.PlayOneShotAudio(thisSource, clip_Pointing);
		}
	}

    public void RoundJump()
    {
        Lion_Anim.SetTrigger("round_jump");
		StartCoroutine ("RoundJumpAudio");	
	}
	/// <summary>
	/// SOUND_STATUS is checked before each clip, so turning sound off between steps stops the
	/// remaining clips.
	/// </summary>
	IEnumerator RoundJumpAudio(){
		if(Constants.SOUND_STATUS == 0){
			AudioPlayer.PlayOneShotAudio(thisSource, clip_Rotate1);
		}
		// WaitForSeconds resumes only on a later frame, so each of these 0.01 s waits lasts at
		// least one frame.
		yield return new WaitForSeconds(0.01f);
		if(Constants.SOUND_STATUS == 0){
			AudioPlayer.PlayOneShotAudio(thisSource, clip_Rotate2);
		}
		yield return new WaitForSeconds(0.01f);
		if(Constants.SOUND_STATUS == 0){
			AudioPlayer.PlayOneShotAudio(thisSource, clip_Rotate3);
		}
	}

    public void Sketing()
    {
		Lion_Anim.SetTrigger ("skate_start");
		if(Constants.SOUND_STATUS == 0){
			AudioPlayer.PlayOneShotAudio(thisSource, clip_Skate);
		}
	}

    public void Spring()
    {
		Lion_Anim.SetTrigger ("springjump_start");
		StartCoroutine ("SpringJumpAudio");
	}
	/// <summary>
	/// Same three-step pattern as RoundJumpAudio, using the spring clips.
	/// </summary>
	IEnumerator SpringJumpAudio(){
		if(Constants.SOUND_STATUS == 0){
			AudioPlayer.PlayOneShotAudio(thisSource, clip_Spring1);
		}
		yield return new WaitForSeconds(0.01f);
		if(Constants.SOUND_STATUS == 0){
			AudioPlayer.PlayOneShotAudio(thisSource, clip_Spring2);
		}
		yield return new WaitForSeconds(0.01f);
		if(Constants.SOUND_STATUS == 0){
			AudioPlayer.PlayOneShotAudio(thisSource, clip_Spring3);
		}
	}

    public void Telling_NO()
    {
		Lion_Anim.SetTrigger ("telling_no");
		if(Constants.SOUND_STATUS == 0){
			AudioPlayer.PlayOneShotAudio(thisSource, clip_No);
		}
	}

    public void Train_HI()
    {
		Lion_Anim.SetTrigger ("train_hi");
		if(Constants.SOUND_STATUS == 0){
			AudioPlayer.PlayOneShotAudio(thisSource, clip_Hi);
		}
	}

    public void Train_Whistle()
    {
        Lion_Anim.SetTrigger("train_whistle");
    }
}
