/*
 * In Awake, scales this RectTransform to 0.9 when width/height is below 1.5, e.g. 4:3 gives 1.33.
 */
using UnityEngine;

public class resolutionchange : MonoBehaviour {


	void Awake()
	{

		Debug.Log ("Resoultion scale..");
		float ratio = (float)Screen.width / (float)Screen.height;

		if (ratio < 1.5f) 
		{
			Debug.Log ("in n9");
			gameObject.transform.GetComponent<RectTransform>().localScale = new Vector3(0.9f,0.9f,0.9f);	
		}
	}

	void Start()
	{
	
	}
}
