/*
 * Holds an inspector-set isLeft flag; Start performs no setup work.
 */
using UnityEngine;

public class ButtonSetter : MonoBehaviour {

	GameObject thisObject;
	public bool isLeft;

	void Start () {
		
	}
}
