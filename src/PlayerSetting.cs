/*
 * Settings panel with two toggles bound to Constants flags. Start registers the panel with
 * StackManager and sets each toggle from its current flag. When the player changes a toggle, its
 * handler plays the click sound, updates the flag and saves it to PlayerPrefs. Close clears
 * SettingScreen.isOpenScreen so the settings screen can open another sub-screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerSetting : MonoBehaviour {
    /// <summary>
    /// True until SetAllButtons finishes. While it is true, the handlers ignore calls, so setting
    /// the toggles' starting values neither plays a sound nor rewrites PlayerPrefs.
    /// </summary>
    bool isFromStart = true;
    void Start() {
        StackManager.Push(gameObject);
        SetAllButtons();
    }

    void SetAllButtons() {
        // StopBtwnStrokes
        Toggle toggle = transform.FindChild("PlayerSetting-Root/allowStop").GetComponent<Toggle>();
        // Assigning isOn can invoke the change handlers, which is why isFromStart is still true
        // during these assignments.
        if (Constants.IsAllowStopBtwn) {
            toggle.isOn = true;
        } else {
            toggle.isOn = false;
        }

        //Show letter Toggle
        toggle = transform.FindChild("PlayerSetting-Root/showLetter").GetComponent<Toggle>();
        if (Constants.IsShowModel) {
            toggle.isOn = true;
        } else {
            toggle.isOn = false;
        }
        isFromStart = false;
    }

    // Close button event
    public void OnCloseButtonPressed() {
        // Clearing the shared flag lets SettingScreen open a sub-screen again once this one
        // closes.
        SettingScreen.isOpenScreen = false;
        StackManager.Instance.PlayAudio();
        StackManager.close();
    }

    // Allow button event
    public void OnAllowStop(bool isChecked) {
        if (!isFromStart) {
            StackManager.Instance.PlayAudio();
            if (isChecked) {
                Constants.IsAllowStopBtwn = true;
            } else {
                Constants.IsAllowStopBtwn = false;
            }
            // The value is stored as the bool's string form, "True" or "False", under the key
            // IsAllowStopBtwn.
            PlayerPrefs.SetString("IsAllowStopBtwn", Constants.IsAllowStopBtwn.ToString());
        }
    }

    // Show letter on/off button event
    public void OnShowModel(bool isChecked) {
        if (!isFromStart) {
            StackManager.Instance.PlayAudio();
            if (isChecked) {
                Constants.IsShowModel = true;
            } else {
                Constants.IsShowModel = false;
            }
            // Saved the same way as IsAllowStopBtwn, as "True" or "False".
            PlayerPrefs.SetString("IsShowModel", Constants.IsShowModel.ToString());
        }
    }
}
