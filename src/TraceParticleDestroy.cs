/*
 * Pulses particle emission in a loop: waits 0.2 s, sets rate 20, waits 0.21 s, sets rate 10, waits
 * 0.22 s, then restarts itself.
 */
using UnityEngine;
using System.Collections;

public class TraceParticleDestroy : MonoBehaviour {

	// Use this for initialization
	void Start () {
		StartCoroutine ("SetEmission");
	}

	IEnumerator SetEmission()
	{
		yield return new WaitForSeconds(0.2f);

		gameObject.GetComponent<ParticleSystem> ().emissionRate = 20f;

		yield return new WaitForSeconds(0.21f);

		gameObject.GetComponent<ParticleSystem> ().emissionRate = 10f;

		yield return new WaitForSeconds(0.22f);

		StartCoroutine ("SetEmission");
	}
	
}
