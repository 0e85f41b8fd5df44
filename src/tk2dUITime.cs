/*
 * UI frame time that ignores Time.timeScale, so UI keeps moving while the game is slowed.
 */
using UnityEngine;

public static class tk2dUITime
{
    static double lastRealTime;
    
	static float _deltaTime = 1/60.0f;
	public static float deltaTime { 
		get {
			return _deltaTime;
		}
	}
	
	public static void Init() {
        lastRealTime = Time.realtimeSinceStartup;
        _deltaTime = Time.maximumDeltaTime;
	}
	
	public static void Update() {
        float newRealTime = Time.realtimeSinceStartup;
        // A near-zero scale can't be divided out, so real elapsed time is used, capped at 1/15 s.
        // At scale 0.5, a Time.deltaTime of 0.008 gives 0.016.
        if (Time.timeScale < 0.001f)
        {
            _deltaTime = Mathf.Min(1 / 15.0f, (float)(newRealTime - lastRealTime));
        }
        else
        {
            _deltaTime = Time.deltaTime / Time.timeScale;
        }
        lastRealTime = newRealTime;
	}
    
    
}
