using UnityEngine;

public class Rotation : MonoBehaviour {

	public float angle = 1;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

		// Turns by angle degrees per frame around Z, so the speed depends on frame rate.
		transform.eulerAngles += new Vector3(0,0,angle);
	}


}
