/*
 * Pushes itself onto StackManager. Download opens the app link after 0.3 seconds, but only when
 * internet is available, then closes the screen. Close shuts the screen at once. Both buttons
 * clear SettingScreen.isOpenScreen and play audio.
 */
using UnityEngine;

public class DownloadSpellKids : MonoBehaviour {
    
    // Use this for initialization
	void Start () 
    {
        StackManager.Push(this.gameObject);
	}
	
	public void OnSpellKidsButtonPressed()
    {
        SettingScreen.isOpenScreen = false;
        StackManager.Instance.PlayAudio();
        if (StackManager.Instance.isInternetAvailable())
        {
            Invoke("OnSpellKidsURL",0.3f);
        }
    }
    private void OnSpellKidsURL()
    {
        StackManager.Instance.OpenSpellKidsAppURL();
        StackManager.close();
    }
    
    public void OnCloseButtonPressed()
    {
        SettingScreen.isOpenScreen = false;
        StackManager.Instance.PlayAudio();
        StackManager.close();
    }
    
}
