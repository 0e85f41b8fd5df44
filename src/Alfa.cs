using UnityEngine;


public class Alfa : MonoBehaviour {
	private tk2dSprite sprite;
	float alfa;

	bool posDirection = true;
	// Use this for initialization
	void Start () {
		sprite=transform.GetComponent<tk2dSprite>();
	}
	
	// Update is called once per frame
	void Update () {
		if(posDirection)
		{
			// Changes by 0.03 per frame, so one fade from 0 to 1 takes about 34 frames and its
			// speed depends on frame rate.
			alfa=alfa+0.03f;
		}
		else
		{
			alfa=alfa-0.03f;
		}
		// The value is clamped at each end and the direction reverses.
		if(alfa>=1)
		{
			alfa=1;
			posDirection=false;
		}
		else if(alfa<=0)
		{
			alfa=0;
			posDirection=true;
		}
		sprite.color=new Color(1,1,1,alfa);
	}
}
