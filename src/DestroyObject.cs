/*
 * Destroys its GameObject Delay seconds after each enable, and re-enabling restarts the countdown.
 */
using UnityEngine;
using System.Collections;

public class DestroyObject : MonoBehaviour
{

	public float Delay;

	// Use this for initialization
	void OnEnable ()
	{

		StopCoroutine ("DespawnObject");
		StartCoroutine ("DespawnObject");

	}
	
	IEnumerator DespawnObject ()
	{
		yield return new WaitForSeconds (Delay);
		Destroy (gameObject);
	}
}
