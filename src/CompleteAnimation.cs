/*
 * Puts itself at z -180, moves the "Ballon" child in from y -10 over 5 seconds and spins "Dance"
 * two full turns over 7 seconds. The balloon's oncomplete destroys the whole object after 5
 * seconds, which cuts the spin short.
 */
using UnityEngine;

public class CompleteAnimation : MonoBehaviour {

	// Use this for initialization
	void Start () {

        this.transform.localPosition = new Vector3(0, 0, -180);

		BalloonAnimation ();
	}
	
	void BalloonAnimation(){
		GameObject balloon = this.transform.FindChild ("Ballon").gameObject;
		iTween.MoveFrom (balloon, iTween.Hash ("y",-10, "LoopType", iTween.LoopType.none, "time",5f, "easetype", iTween.EaseType.linear, "oncomplete", "animationDone", "oncompletetarget",this.gameObject));

		GameObject viking = this.transform.FindChild ("Dance").gameObject;
		iTween.RotateBy (viking, iTween.Hash ("y", 2, "LoopType",iTween.LoopType.none ,"time", 7f , "easetype", iTween.EaseType.linear));
	}

	void animationDone(){
		Destroy (this.gameObject);
	}
	
}
