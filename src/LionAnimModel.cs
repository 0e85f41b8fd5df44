/*
 * Drives the lion character: each public action sets one Animator trigger and, when
 * Constants.SOUND_STATUS is 0, plays the matching clips on the object's own AudioSource through
 * AudioPlayer.PlayOneShotAudio. Start caches the Animator and AudioSource, so the actions only
 * work after Start has run. Some actions delay or stagger their sounds in coroutines started by
 * name. Flute and Spring also show the child objects "flute" and "spring". Mainscreen calls
 * Train_Whistle and Train_HI from its idle loop.
 */
using UnityEngine;
using System.Collections;

public class LionAnimModel : MonoBehaviour {

	Animator Lion_Anim;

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
	public AudioClip clip_Whistle;
	
	AudioSource thisSource;

	void Start () {
		thisSource = gameObject.GetComponent<AudioSource>();
		Lion_Anim = gameObject.GetComponent<Animator>();
	}

	public void Clap(){
		Lion_Anim.SetTrigger ("clap");
		StartCoroutine ("PlayClapSound");
	}
	
	/// <summary>
	/// Runs 0.5 s after Clap sets its trigger. The sound setting is checked when the clip plays, so
	/// a toggle made during the wait still applies.
	/// </summary>
	IEnumerator PlayClapSound(){
		yield return new WaitForSeconds(0.5f);		
		if(Constants.SOUND_STATUS == 0){
			AudioPlayer.PlayOneShotAudio(thisSource , clip_Clap);
		}
	}
	
	public void Dance(){		
		Lion_Anim.SetTrigger ("dance");
	}
	
	/// <summary>
	/// This is a public iterator, so callers must run it with StartCoroutine; calling it directly
	/// runs none of its body. The flute child appears 0.2 s after the trigger.
	/// </summary>
	public IEnumerator Flute(){		
		Lion_Anim.SetTrigger ("flute");
		yield return new WaitForSeconds(0.2f);

		(transform.FindChild("flute")).gameObject.SetActive(true);
		StartCoroutine ("PlayFluteSound");
	}
	
	/// <summary>
	/// Timing from the trigger: the flute is shown at 0.2 s, the sound plays at 0.4 s, and the
	/// flute is hidden at 1.6 s whatever the sound setting.
	/// </summary>
	IEnumerator PlayFluteSound(){
		yield return new WaitForSeconds(0.2f);
		if(Constants.SOUND_STATUS == 0){
			AudioPlayer.PlayOneShotAudio(thisSource , clip_Flute);
		}
		yield return new WaitForSeconds(1.2f);
		(transform.FindChild("flute")).gameObject.SetActive(false);		
	}
	
	/// <summary>
	/// Id 1 plays the jump clip, and every other id, including 0 and negative ids, plays the
	/// pointing clip.
	/// </summary>
	public void PlayStickerAudio(int id){
		if(Constants.SOUND_STATUS == 0){
			if(id == 1){
				AudioPlayer.PlayOneShotAudio(thisSource , clip_jump);	
			}else{
				AudioPlayer.PlayOneShotAudio(thisSource , clip_Pointing);
			}
		}
	}
	
	public void Jump(){		
		Lion_Anim.SetTrigger ("jump");
		if(Constants.SOUND_STATUS == 0){
			AudioPlayer.PlayOneShotAudio(thisSource , clip_jump);
		}
	}
	
	public void Pointing(){		
		Lion_Anim.SetTrigger ("pointing");
		if(Constants.SOUND_STATUS == 0){
			AudioPlayer.PlayOneShotAudio(thisSource , clip_Pointing);	
		}		
	}
	
	public void RoundJump(){		
		Lion_Anim.SetTrigger ("lion_fly");
		StartCoroutine ("RoundJumpAudio");
	}
	
	/// <summary>
	/// Plays Rotate3 and Rotate1 together, then Rotate2, then Rotate1 again. Each of the two 0.01 s
	/// waits ends on a following frame, so the clips overlap.
	/// </summary>
	IEnumerator RoundJumpAudio(){
		if(Constants.SOUND_STATUS == 0){
			AudioPlayer.PlayOneShotAudio(thisSource , clip_Rotate3);
			AudioPlayer.PlayOneShotAudio(thisSource , clip_Rotate1);
		}
		yield return new WaitForSeconds(0.01f);
		if(Constants.SOUND_STATUS == 0){
			AudioPlayer.PlayOneShotAudio(thisSource , clip_Rotate2);
		}
		yield return new WaitForSeconds(0.01f);
		if(Constants.SOUND_STATUS == 0){
			AudioPlayer.PlayOneShotAudio(thisSource , clip_Rotate1);
		}
	}
	
	public void Sketing(){		
		Lion_Anim.SetTrigger ("sket");
		if(Constants.SOUND_STATUS == 0){
			AudioPlayer.PlayOneShotAudio(thisSource , clip_Skate);	
		}
	}
	
	public void Spring(){
		(transform.FindChild("spring")).gameObject.SetActive (true);
		Lion_Anim.SetTrigger ("spring_jump");
		StartCoroutine ("SpringJumpAudio");
	}
	
	/// <summary>
	/// Follows the same staggered pattern as RoundJumpAudio, so the three spring clips start a
	/// moment apart and overlap.
	/// </summary>
	IEnumerator SpringJumpAudio(){
		if(Constants.SOUND_STATUS == 0){
			AudioPlayer.PlayOneShotAudio(thisSource , clip_Spring1);
		}
		yield return new WaitForSeconds(0.01f);
		if(Constants.SOUND_STATUS == 0){
			AudioPlayer.PlayOneShotAudio(thisSource , clip_Spring2);
		}
		yield return new WaitForSeconds(0.01f);
		if(Constants.SOUND_STATUS == 0){
			AudioPlayer.PlayOneShotAudio(thisSource , clip_Spring3);
		}
	}
	
	public void Telling_NO(){
		Lion_Anim.SetTrigger ("telling_no");
		if(Constants.SOUND_STATUS == 0){
			AudioPlayer.PlayOneShotAudio(thisSource , clip_No);	
		}
	}
	
	public void Train_HI(){		
		Lion_Anim.SetTrigger ("hand_wave");
		if(Constants.SOUND_STATUS == 0){
			AudioPlayer.PlayOneShotAudio(thisSource , clip_Hi);	
		}
	}
	
	public void Train_Whistle(){		
		Lion_Anim.SetTrigger ("chain_pull");
		// Unity does not start coroutines on an inactive object. In that case the whistle sound is
		// skipped, but the trigger is still set.
		if(gameObject.activeInHierarchy){
			StartCoroutine ("WhistleAudio");
		}
	}
	
	IEnumerator WhistleAudio(){
		yield return new WaitForSeconds(0.5f);
		if(Constants.SOUND_STATUS == 0){
			AudioPlayer.PlayOneShotAudio(thisSource , clip_Whistle);
		}
	}
}
