/*
 * Spawns a smoke particle prefab under this object every 1.5 seconds while a coroutine runs,
 * started and stopped by name.
 */
using UnityEngine;
using System.Collections;

public class SmokeAnim : MonoBehaviour {

    int passCount = 0;
	void Start () {
	}

    IEnumerator StartAnim()
    {
        while (true)
        {

            // passCount skips the first pass, so the first smoke appears 1.5 seconds after
            // StartSmokeAnim.
            if (passCount > 0)
            {
                GameObject smokeObj = (GameObject)Instantiate(Resources.Load("Particles/smoke"));
                smokeObj.transform.SetParent(transform);
                smokeObj.transform.localScale = new Vector3(64f, 64f, 64f);
                smokeObj.transform.localPosition = new Vector3(0f, 0f, 0f);
                
            }
            passCount++;
            yield return new WaitForSeconds(1.5f);

        }
    }

    public void StartSmokeAnim()
    {
        passCount = 0;
        StartCoroutine("StartAnim");
    }

    public void StopSmokeAnim()
    {
        StopCoroutine("StartAnim");
    }
}
