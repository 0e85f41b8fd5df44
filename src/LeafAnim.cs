/*
 * Plays the sounds of a leaf transition and holds StackManager.IsLeafAnimation true from Start
 * until CloseLeaf destroys the object. LetterSelect reads that flag to ignore taps meanwhile.
 * Clips play only when Constants.SOUND_STATUS is 0.
 */
using UnityEngine;
using System.Collections;

public class LeafAnim : MonoBehaviour {

	public AudioClip clip_close;
	public AudioClip clip_open;
	private AudioSource thisSource; 
	IEnumerator Start(){
		thisSource = GetComponent<AudioSource>();
		StackManager.IsLeafAnimation = true;
		if(Constants.SOUND_STATUS == 0){
			yield return new WaitForSeconds (0.3f);
			AudioPlayer.PlayOneShotAudio(thisSource, clip_close);
		}
	}

	public void StartLeaf(){
		if(Constants.SOUND_STATUS == 0){
			AudioPlayer.PlayOneShotAudio(thisSource, clip_open);
		}
	}

	public void CloseLeaf(){
		Destroy (this.gameObject);
		StackManager.IsLeafAnimation = false;
	}
}
