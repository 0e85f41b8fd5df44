using UnityEngine;

public class HandAnimation : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void TurnRed(){		
		gameObject.GetComponent<SpriteRenderer> ().color = Color.red;
	}
}
