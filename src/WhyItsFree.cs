/*
 * Pushes its object onto StackManager at start; the close button plays audio and calls close, and
 * disabling clears SettingScreen.isOpenScreen.
 */
using UnityEngine;

public class WhyItsFree : MonoBehaviour
{
    void Start()
    {
        StackManager.Push(this.gameObject);
    }

    #region UICallbacks

    public void OnCloseButtonPressed()
    {
        StackManager.Instance.PlayAudio();
        StackManager.close();
    }


    #endregion

    void OnDisable()
    {
        SettingScreen.isOpenScreen = false;
    }
}
