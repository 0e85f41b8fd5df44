/*
 * Main settings screen. On Start it calls StackManager.close, registers itself, sets the option
 * toggles from Constants and starts looping iTween animations on the rate icon and the more-apps
 * arrow. The static isOpenScreen flag stops a second sub-screen from opening while one is opening.
 * The sub-screens reset it when they close, and most openings also schedule SetDisable to clear it
 * after 2 s. Each toggle handler flips its Constants flag between 0 and 1, where 0 shows the
 * toggle on, saves it to PlayerPrefs, resets every label to brown and marks that option's label
 * red.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SettingScreen : MonoBehaviour
{
    /// <summary>
    /// Shared guard for opening sub-screens. PlayerSetting, RateUsScreen and ReportCard set it
    /// false when they close.
    /// </summary>
    public static bool isOpenScreen = false;
    public Transform OptionsPanel;
    /// <summary>
    /// Blocks the toggle handlers while SetAllButtons sets the starting isOn values, so no flag is
    /// flipped or saved.
    /// </summary>
    bool isFromStart = true;
    public GameObject btnMoreAppsArrow;

    void Start()
    {
        // The static flag keeps its value across instances, so each new settings screen starts
        // with it cleared.
        isOpenScreen = false;
        // close runs before Push, so it acts on the stack as it was before this screen was added.
        StackManager.close();
        StackManager.Push(gameObject);
        SetAllButtons();
        AnimateRateIcon();
        StartAnimatingArrow();
    }

    void StartAnimatingArrow()
    {
        if (btnMoreAppsArrow != null)
        {
            // Only an active arrow is animated. It scales from 1.05 back to its own scale over 0.8
            // s and repeats back and forth.
            if (btnMoreAppsArrow.activeSelf)
            {
                iTween.ScaleFrom(btnMoreAppsArrow,
                    iTween.Hash("X", 1.05f,
                    "Y", 1.05f,
                    "Time", 0.8f,
                    "easeType", iTween.EaseType.linear,
                    "loopType", iTween.LoopType.pingPong));
            }
        }
    }

    void SetAllButtons()
    {
        // Music off on
        Toggle toggle = OptionsPanel.FindChild("1/Toggle").GetComponent<Toggle>();
        // In all six options here, a flag of 0 means the toggle shows on and any other value shows
        // off.
        if (Constants.MUSIC_STATUS == 0)
        {
            toggle.isOn = true;
        }
        else
        {
            toggle.isOn = false;
        }

        // Sound off on
        toggle = OptionsPanel.FindChild("2/Toggle").GetComponent<Toggle>();
        if (Constants.SOUND_STATUS == 0)
        {
            toggle.isOn = true;
        }
        else
        {
            toggle.isOn = false;
        }

        //Phonic After
        toggle = OptionsPanel.FindChild("3/Toggle").GetComponent<Toggle>();
        if (Constants.PhnAfterTrace == 0)
        {
            toggle.isOn = true;
        }
        else
        {
            toggle.isOn = false;
        }

        //Phonic Letter display
        toggle = OptionsPanel.FindChild("4/Toggle").GetComponent<Toggle>();
        if (Constants.PhnLetterDisp == 0)
        {
            toggle.isOn = true;
        }
        else
        {
            toggle.isOn = false;
        }

        //Guardian report
        toggle = OptionsPanel.FindChild("6/Toggle").GetComponent<Toggle>();
        if (Constants.GenerateReport == 0)
        {
            toggle.isOn = true;
        }
        else
        {
            toggle.isOn = false;
        }

        //Letter visible
        toggle = OptionsPanel.FindChild("8/Toggle").GetComponent<Toggle>();
        if (Constants.VisibleMode == 0)
        {
            toggle.isOn = true;
        }
        else
        {
            toggle.isOn = false;
        }

        // Handlers react to changes only from this point on.
        isFromStart = false;
    }

    void AnimateRateIcon()
    {
        GameObject rateIcon = transform.FindChild("SettingScreenBoard/BtnRateUs/RateIconThumb").gameObject;
        // Rotates the rate icon to z = -5 degrees over 2 s, then back, looping indefinitely.
        iTween.RotateTo(rateIcon, iTween.Hash("time", 2f, "z", -5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
    }

    /// <summary>
    /// Clears the guard whenever the screen is disabled, so it never stays set after this screen
    /// goes away.
    /// </summary>
    void OnDisable()
    {
        SetDisable();
    }

    // close the screen button event
    public void OnCloseButtonPressed()
    {
        // Clears the guard, closes this screen through the stack, and sets isBackToMain before
        // MainScreen is spawned.
        SetDisable();
        StackManager.Instance.PlayAudio();
        StackManager.close();
        Resources.UnloadUnusedAssets();
        Constants.isBackToMain = true;
        StackManager.SpawnObjectFromResource("UIPrefeb", "MainScreen", true);
    }

    // Rate us button event
    public void OnRateButtonPressed()
    {
        StackManager.Instance.PlayAudio();
        // Without internet, the press only plays the click sound.
        if (StackManager.Instance.isInternetAvailable())
        {
            // Invoked by name after 0.3 s, so renaming OnRateUs breaks this call.
            Invoke("OnRateUs", 0.3F);
        }
    }

    void OnRateUs()
    {
        // Uses the same RateUsDone key and value that RateUsScreen writes.
        PlayerPrefs.SetInt("RateUsDone", 1);
        StackManager.Instance.OpenRateUS();
    }

    // open the Spell Kids download screen
    public void OnSpellKidsButtonPressed()
    {
        StackManager.Instance.PlayAudio();
        if (!isOpenScreen)
        {
            isOpenScreen = true;
            // Clearing the guard after 2 s means a later tap can open a screen even if the spawned
            // screen never resets the flag.
            Invoke("SetDisable", 2.0f);
            StackManager.SpawnUIObjectFromResource("UIPrefeb", "DownloadSpellKids");
        }
    }

    // On button event
    public void OnActionButtonPressed(string ButtonName)
    {
        StackManager.Instance.PlayAudio();
        // ButtonName is the name of a child of OptionsPanel: 5, 7, 9 and 10 open sub-screens
        // behind the guard, 11 and 12 open external pages, and any other name only recolours
        // labels.
        if (ButtonName == "5")
        {
            if (!isOpenScreen)
            {
                isOpenScreen = true;
                Invoke("SetDisable", 2.0f);
                StackManager.SpawnObjectFromResource("UIPrefeb", "TeachMode", true);
            }
        }
        else if (ButtonName == "7")
        {
            if (!isOpenScreen)
            {
                isOpenScreen = true;
                Invoke("SetDisable", 2.0f);
                StackManager.SpawnUIObjectFromResource("UIPrefeb", "ReportCard");
            }
        }


        else if (ButtonName == "9")
        {
            if (!isOpenScreen)
            {
                isOpenScreen = true;
                Invoke("SetDisable", 2.0f);
                StackManager.SpawnObjectFromResource("UIPrefeb", "PlayerSetting", true);
            }
        }

        else if (ButtonName == "10")
        {
            if (!isOpenScreen)
            {
                isOpenScreen = true;
                Invoke("SetDisable", 2.0f);
                StackManager.SpawnObjectFromResource("UIPrefeb", "HideSettingScreen", true);
            }
        }

        else if (ButtonName == "11")
        {
            // Options 11 and 12 skip the isOpenScreen guard, so repeated taps each start their own
            // coroutine.
            StartCoroutine(OpenExtra(1));
        }
        else if (ButtonName == "12")
        {
            StartCoroutine(OpenExtra(2));
        }

        // Resets all labels, then highlights the pressed one. A child named ButtonName with a Text
        // child must exist, or GetComponent on the missing transform throws.
        SetAllTextColor();
        OptionsPanel.FindChild(ButtonName + "/Text").GetComponent<Text>().color = Color.red;
        // Only some options have an underline image. A Transform converts to false when FindChild
        // finds nothing.
        if (OptionsPanel.FindChild(ButtonName + "/text-ULine"))
        {
            OptionsPanel.FindChild(ButtonName + "/text-ULine").GetComponent<Image>().color = Color.red;
        }
    }

    // Why it's free button Event
    public void OnWhyItsFreeButtonPressed(Transform btn)
    {
        StartCoroutine(ShowWhyItsFree(btn));
    }
    /// <summary>
    /// Inside the guard, wiggles the button with three chained RotateBy tweens of -0.01, +0.02 and
    /// -0.01 of a full turn, about ±3.6 degrees. They start at 0, 0.175 and 0.35 s and add up to
    /// zero. It then waits 0.5 s, spawns WhyFree and zeroes the rotation.
    /// </summary>
    IEnumerator ShowWhyItsFree(Transform btn)
    {
        if (!isOpenScreen)
        {
            // No SetDisable is scheduled here, so the guard stays true until OnDisable or a
            // sub-screen's close clears it.
            isOpenScreen = true;

            StackManager.Instance.PlayAudio();
            iTween.RotateBy(btn.gameObject, iTween.Hash("Z", -0.01, "Time", 0.15f, "easeType", iTween.EaseType.linear));
            iTween.RotateBy(btn.gameObject, iTween.Hash("Z", 0.02, "Time", 0.15f, "easeType", iTween.EaseType.linear, "delay", 0.175f));
            iTween.RotateBy(btn.gameObject, iTween.Hash("Z", -0.01, "Time", 0.15f, "easeType", iTween.EaseType.linear, "delay", 0.35f));

            yield return new WaitForSeconds(0.5f);
            StackManager.SpawnObjectFromResource("UIPrefeb", "WhyFree", true);
            // Zeroing the angles afterwards removes any drift the three tweens leave behind.
            btn.localEulerAngles = Vector3.zero;
        }
    }

    // set the is Open to false
    void SetDisable()
    {
        isOpenScreen = false;
    }

    // used to open the Extra applications
    IEnumerator OpenExtra(int id)
    {
        StackManager.Instance.PlayAudio();
        yield return new WaitForSeconds(0.25f);
        if (id == 1)
        {
            StackManager.Instance.OpenRateUS();
        }
        else
        {
            StackManager.Instance.OpenMoreApp();
        }
    }

    // Used to reset all options text color to the default brown
    void SetAllTextColor()
    {
        // Colour 101, 61, 17 is the default brown. Every child of OptionsPanel must have a child
        // named Text, or this loop throws.
        OptionsPanel.FindChild("13/text-ULine").GetComponent<Image>().color = new Color32(101, 61, 17, 255);
        foreach (Transform btn in OptionsPanel)
        {
            btn.FindChild("Text").GetComponent<Text>().color = new Color32(101, 61, 17, 255);
        }
    }

    /// <summary>
    /// isChecked is ignored and the flag is flipped from its current value. This stays in step with
    /// the toggle because SetAllButtons synced them at Start.
    /// </summary>
    public void IsBGSoundOnOff(bool isChecked)
    {
        if (!isFromStart)
        {
            StackManager.Instance.PlayAudio();
            if (Constants.MUSIC_STATUS == 0)
            {
                Constants.MUSIC_STATUS = 1;
            }
            else
            {
                Constants.MUSIC_STATUS = 0;
            }

            PlayerPrefs.SetInt("isMusic", Constants.MUSIC_STATUS);
            // Only the music option restarts or updates background sound after saving, so the new
            // isMusic value is used.
            StackManager.Instance.PlayBGSound();
            SetAllTextColor();
            OptionsPanel.FindChild("1/Text").GetComponent<Text>().color = Color.red;

        }
    }
    public void IsPhnAfterOnOff(bool isChecked)
    {
        if (!isFromStart)
        {
            StackManager.Instance.PlayAudio();
            if (Constants.PhnAfterTrace == 0)
            {
                Constants.PhnAfterTrace = 1;
            }
            else
            {
                Constants.PhnAfterTrace = 0;
            }

            // Saved under PhnAT as 0 or 1.
            PlayerPrefs.SetInt("PhnAT", Constants.PhnAfterTrace);
            SetAllTextColor();
            OptionsPanel.FindChild("3/Text").GetComponent<Text>().color = Color.red;
        }
    }
    public void IsSoundOnOff(bool isChecked)
    {
        if (!isFromStart)
        {
            StackManager.Instance.PlayAudio();
            if (Constants.SOUND_STATUS == 0)
            {
                Constants.SOUND_STATUS = 1;
            }
            else
            {
                Constants.SOUND_STATUS = 0;
            }

            // Saved under isSound as 0 or 1.
            PlayerPrefs.SetInt("isSound", Constants.SOUND_STATUS);
            SetAllTextColor();
            OptionsPanel.FindChild("2/Text").GetComponent<Text>().color = Color.red;
        }
    }
    public void IsPhnLetterOnOff(bool isChecked)
    {
        if (!isFromStart)
        {
            StackManager.Instance.PlayAudio();
            if (Constants.PhnLetterDisp == 0)
            {
                Constants.PhnLetterDisp = 1;
                // Both branches save the new value under PhnLetter.
                PlayerPrefs.SetInt("PhnLetter", Constants.PhnLetterDisp);
            }
            else
            {
                Constants.PhnLetterDisp = 0;
                PlayerPrefs.SetInt("PhnLetter", Constants.PhnLetterDisp);
            }
            SetAllTextColor();
            OptionsPanel.FindChild("4/Text").GetComponent<Text>().color = Color.red;
        }
    }

    public void IsGenerateReportOnOff(bool isChecked)
    {
        if (!isFromStart)
        {
            StackManager.Instance.PlayAudio();
            if (Constants.GenerateReport == 0)
            {
                Constants.GenerateReport = 1;
            }
            else
            {
                Constants.GenerateReport = 0;
            }

            // Saved under Report as 0 or 1.
            PlayerPrefs.SetInt("Report", Constants.GenerateReport);
            SetAllTextColor();
            OptionsPanel.FindChild("6/Text").GetComponent<Text>().color = Color.red;
        }
    }

    public void IsLetterVisibleOnOff(bool isChecked)
    {
        if (!isFromStart)
        {
            StackManager.Instance.PlayAudio();
            if (Constants.VisibleMode == 0)
            {
                Constants.VisibleMode = 1;
            }
            else
            {
                Constants.VisibleMode = 0;
            }

            // Saved under VisibleLetter as 0 or 1.
            PlayerPrefs.SetInt("VisibleLetter", Constants.VisibleMode);
            SetAllTextColor();
            OptionsPanel.FindChild("8/Text").GetComponent<Text>().color = Color.red;
        }
    }

     /// <summary>
     /// Flips the flag for option ForWhat, saves it and swaps that option's btn image between the
     /// on and off sprites from Resources. Here "2" flips PhnBeforeTrace, saved as PhnBT.
     /// </summary>
     void SetOnOff(string ForWhat)
    {
        // isOn describes the new state. For example, MUSIC_STATUS 0 becomes 1, so isOn is false
        // and the off sprite is shown.
        bool isOn = true;
        if (ForWhat == "1")
        {
            if (Constants.MUSIC_STATUS == 0)
            {
                isOn = false;
                Constants.MUSIC_STATUS = 1;
            }
            else
            {
                isOn = true;
                Constants.MUSIC_STATUS = 0;
            }

            PlayerPrefs.SetInt("isMusic", Constants.MUSIC_STATUS);
        }
        else if (ForWhat == "2")
        {
            if (Constants.PhnBeforeTrace == 0)
            {
                isOn = false;
                Constants.PhnBeforeTrace = 1;
            }
            else
            {
                isOn = true;
                Constants.PhnBeforeTrace = 0;
            }

            PlayerPrefs.SetInt("PhnBT", Constants.PhnBeforeTrace);
        }
        else if (ForWhat == "3")
        {
            if (Constants.PhnAfterTrace == 0)
            {
                isOn = false;
                Constants.PhnAfterTrace = 1;
            }
            else
            {
                isOn = true;
                Constants.PhnAfterTrace = 0;
            }

            PlayerPrefs.SetInt("PhnAT", Constants.PhnAfterTrace);
        }
        else if (ForWhat == "4")
        {
            if (Constants.PhnLetterDisp == 0)
            {
                isOn = false;
                Constants.PhnLetterDisp = 1;
            }
            else
            {
                isOn = true;
                Constants.PhnLetterDisp = 0;
            }

            PlayerPrefs.SetInt("PhnLetter", Constants.PhnLetterDisp);
        }
        else if (ForWhat == "6")
        {
            if (Constants.GenerateReport == 0)
            {
                isOn = false;
                Constants.GenerateReport = 1;
            }
            else
            {
                isOn = true;
                Constants.GenerateReport = 0;
            }

            PlayerPrefs.SetInt("Report", Constants.GenerateReport);
        }
        else if (ForWhat == "8")
        {
            if (Constants.VisibleMode == 0)
            {
                isOn = false;
                Constants.VisibleMode = 1;
            }
            else
            {
                isOn = true;
                Constants.VisibleMode = 0;
            }

            PlayerPrefs.SetInt("VisibleLetter", Constants.VisibleMode);
        }

        // An unmatched ForWhat changes no flag and, with isOn still true, shows the on sprite if a
        // matching btn child exists.
        Image img = OptionsPanel.FindChild(ForWhat + "/btn").GetComponent<Image>();
        if (img != null)
        {
            if (isOn)
            {
                img.sprite = Resources.Load<Sprite>("UIPrefeb/on-button");
            }
            else
            {
                img.sprite = Resources.Load<Sprite>("UIPrefeb/off-button");
            }
        }
    }
}
