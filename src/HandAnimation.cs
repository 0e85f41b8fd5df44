using UnityEngine;

public class HandAnimation : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void TurnRed(){		
		// The alpha is zero, so the sprite becomes fully transparent even though it is given a
		// green tint.
		gameObject.GetComponent<SpriteRenderer> ().color = new Color (0f, 0.5f, 0.2f, 0);
	}
}
