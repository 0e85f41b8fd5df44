/*
 * Rate-us prompt pushed onto StackManager. No closes it. Yes waits 0.3 s, records RateUsDone = 1
 * in PlayerPrefs, calls OpenRateUS and then closes.
 */
using UnityEngine;

public class RateUsScreen : MonoBehaviour {
    void Start()
    {
        StackManager.Push(gameObject);
    }

    public void OnNoButtonPressed()
    {
        SettingScreen.isOpenScreen = false;
        StackManager.Instance.PlayAudio();
        StackManager.close();
    }

    public void OnYesButtonPressed()
    {
        SettingScreen.isOpenScreen = false;
        StackManager.Instance.PlayAudio();
        // Invoke calls OnRateUs by name, so renaming that method silently breaks this delay.
        Invoke("OnRateUs", 0.3F);
    }

    void OnRateUs() 
    {
        PlayerPrefs.SetInt("RateUsDone", 1);
        StackManager.Instance.OpenRateUS();
        StackManager.close();
    }
}
