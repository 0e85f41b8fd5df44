/*
 * Gives the gameplay screen a new hidden close button each time it is enabled. It passes the
 * close, next and previous button presses to the DrawLineTest1 on the object named GamePlay.
 */
using UnityEngine;

public class GameplayUI : MonoBehaviour {

	public GameObject closeBtn;
	#region Unity Built-in Functions
	// Use this for initialization
	void OnEnable () {
		// Any button left from an earlier enable is destroyed first, so enabling the screen again
		// does not leave extra copies.
		if(closeBtn != null)
			Destroy (closeBtn);

		closeBtn = StackManager.SpawnObjectFromResource("UIPrefeb","GameplayClose",true); 
		closeBtn.GetComponent<CloseAnim>().Location = "gameplay";
		closeBtn.SetActive(false);

	}
	
	void Start () {

	}
	#endregion

	#region GameplayUI-Button-Callbacks

	public void OnBtnClose(){
		GameObject.Find ("GamePlay").GetComponent<DrawLineTest1> ().OnBtnClose ();
	}

	public void OnBtnNext(){
		Resources.UnloadUnusedAssets();
		GameObject.Find ("GamePlay").GetComponent<DrawLineTest1> ().OnBtnNext ();
	}

	public void OnBtnPrev(){
		closeBtn.SetActive(false);
		GameObject.Find ("GamePlay").GetComponent<DrawLineTest1> ().OnBtnPrev ();
	}

	#endregion
}
