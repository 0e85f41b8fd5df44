using UnityEngine;

public class Rotation_Chakra : MonoBehaviour {
	public float angle = 1;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Starting from 1, it takes about 175 frames to reach -6. After that it spins steadily at
		// about 6 degrees per frame in the negative direction.
		if(angle>-6)
		{
			angle-=0.04f;
		}
	
		transform.eulerAngles += new Vector3(0,0,angle);
	}
}
