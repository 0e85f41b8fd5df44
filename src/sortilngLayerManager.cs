using UnityEngine;

public class sortilngLayerManager : MonoBehaviour {

	public int _sortingOrder;

	// Use this for initialization
	void Awake () 
	{
		gameObject.GetComponent<Renderer>().sortingOrder = _sortingOrder;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Reapplied every frame, so any other change to sortingOrder is overwritten.
		gameObject.GetComponent<Renderer>().sortingOrder = _sortingOrder;
	}
}
