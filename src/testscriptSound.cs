/*
 * Draws four IMGUI buttons at x 50, stacked 70 pixels apart; each stops this AudioSource and plays
 * one of four assigned clips through AudioPlayer.PlayOneShotAudio.
 */
using UnityEngine;

public class testscriptSound : MonoBehaviour {

	public AudioClip clip_BG1;
	public AudioClip clip_BG2;
	public AudioClip clip_BG3;
	public AudioClip clip_BG4;
	AudioSource thisSource;
	
	// Use this for initialization
	void Start () {
		thisSource = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnGUI()
	{
		// The else-if chain handles at most one button press per OnGUI call.
		if (GUI.Button (new Rect (50, 50, 50, 50), "BG 1")) 
		{
			GetComponent<AudioSource>().Stop();
			AudioPlayer.PlayOneShotAudio(thisSource,clip_BG1);
		} 
		else if (GUI.Button (new Rect (50, 120, 50, 50), "BG 2")) 
		{
			GetComponent<AudioSource>().Stop();
			AudioPlayer.PlayOneShotAudio(thisSource,clip_BG2);
		} 
		else if (GUI.Button (new Rect (50, 190, 50, 50), "BG 3")) 
		{
			GetComponent<AudioSource>().Stop();
			AudioPlayer.PlayOneShotAudio(thisSource,clip_BG3);
		} 
		else if (GUI.Button (new Rect (50, 260, 50, 50), "BG 4")) 
		{
			GetComponent<AudioSource>().Stop();
			AudioPlayer.PlayOneShotAudio(thisSource,clip_BG4);
		} 
	}
}
