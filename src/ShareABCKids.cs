/*
 * Shares a promotional text plus the store link through Android intents, optionally aimed at one
 * app. Each button handler plays the click sound, starts the ShareContent coroutine and locks
 * further presses through isTouchAvailable, which a delayed EnableTouch clears again. ShareContent
 * waits, checks reachability, then builds an ACTION_SEND plain-text intent. If the target package
 * has a launch intent, the app-specific text goes to that package; otherwise the general text is
 * sent with no package set. All Java calls go through Unity's AndroidJavaClass bridge.
 */
using UnityEngine;
using System.Collections;

public class ShareABCKids : MonoBehaviour
{
    #region Messages

    string FBShareText = "Fun phonics & alphabet tracing game for toddlers, preschool & kindergarten kids! Download now.\n";

    string WhatsappShareText = "ABC Kids is a free letter and phonics learning game for kids. Free from third party ads, and there are no in-app purchases.\n";

    string TwitterShareText = "ABC Kids is the best FREE phonics & alphabet tracing game for #toddlers! Download now.\n";

    string GmailSubject = "Free educational game for kids – thought you would like it!";

    string GmailShareText_1 = "ABC Kids is the best fun phonics & alphabet tracing game for toddlers, preschool & kindergarten kids!\n\n";

    string GmailShareText_2 = "Best of all, ABC Kids is full-featured and free from in-app purchases and third party advertisements. Toddlers and adults can enjoy learning together without interruption.\n\n";

    string GmailShareText_3 = "Download now and let the learning adventure begin ";

    string GeneralShareText = "ABC Kids is the best fun phonics & alphabet tracing game for toddlers, preschool & kindergarten kids! Download now ";


    public static string gameLink = "https://play.google.com/store/apps/details?id=com.lannolin.abc_kids_toddler_tracing_phonics&referrer=utm_source%3Dshare_ingame%26utm_campaign%3Dabc_kids_self";

    #endregion

    bool isTouchAvailable = true;

    #region UI_Callbacks

    /// <summary>
    /// Same pattern as the other handlers: taps are ignored while locked, and the lock is set right
    /// after the coroutine starts, so a second tap within 0.5 s starts no second share.
    /// </summary>
    public void OnFacebookShareButtonPressed()
    {
        if (!isTouchAvailable) return;
        StackManager.Instance.PlayAudio();
        StartCoroutine(ShareContent(FBShareText + gameLink, "com.facebook.katana"));
        DisableTouchForDelay();
    }

    public void OnWhatsAppShareButtonPressed()
    {
        if (!isTouchAvailable) return;
        StackManager.Instance.PlayAudio();
        StartCoroutine(ShareContent(WhatsappShareText + gameLink, "com.whatsapp"));
        DisableTouchForDelay();
    }

    public void OnTwitterShareButtonPressed()
    {
        if (!isTouchAvailable) return;
        StackManager.Instance.PlayAudio();
        StartCoroutine(ShareContent(TwitterShareText + gameLink, "com.twitter.android"));
        DisableTouchForDelay();
    }

    public void OnEmailButtonPressed()
    {
        if (!isTouchAvailable) return;
        StackManager.Instance.PlayAudio();
        // The email body joins three paragraphs before the link; ShareContent adds the subject
        // only when this package is installed.
        StartCoroutine(ShareContent(GmailShareText_1 + GmailShareText_2 + GmailShareText_3 + gameLink, "com.google.android.gm"));
        DisableTouchForDelay();
    }
    public void OnShareButtonPressed()
    {
        if (!isTouchAvailable) return;
        StackManager.Instance.PlayAudio();
        // An empty package name is not expected to yield a launch intent, so ShareContent takes
        // its fallback branch and sends the general text without a target package.
        StartCoroutine(ShareContent(GeneralShareText + gameLink, string.Empty));
        DisableTouchForDelay();
    }

    #endregion

    /// <summary>
    /// Treats a package as installed only if the package manager returns a launch intent for it;
    /// any exception from the Java call is swallowed and counts as not installed.
    /// </summary>
    bool isPackageInstalled(string packageName)
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
        // Checking if the given package is installed
        AndroidJavaObject launchIntent = null;
        try
        {
            launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", packageName);
        }
        catch (System.Exception)
        {
        }
        if (launchIntent == null)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    IEnumerator ShareContent(string shareText, string packageName)
    {
        // Half a second, the same as the default touch lock, passes before the intent is built.
        yield return new WaitForSeconds(0.5f);
        // With neither LAN nor mobile data reachability, the coroutine ends and nothing is shared,
        // with no message.
        if (isInternetAvailable())
        {
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
            intentObject.Call<AndroidJavaObject>("setType", "text/plain");

            if (isPackageInstalled(packageName))
            {
                intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareText);

                // Only the Gmail target gets a subject; other targets get just EXTRA_TEXT.
                if (packageName == "com.google.android.gm")
                {
                    intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), GmailSubject);
                }
                intentObject.Call<AndroidJavaObject>("setPackage", packageName);
            }
            else
            {
                // The fallback ignores shareText: the general text plus link is sent, whatever the
                // caller asked for.
                intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), GeneralShareText + gameLink);
            }

            // Set Activity
            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

            currentActivity.Call("startActivity", intentObject);
        }
    }

    /// <summary>
    /// Reads only the reported network type; returns true for LAN or carrier data and false when
    /// unreachable.
    /// </summary>
    bool isInternetAvailable()
    {
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork || Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    #region Disable and enable touch

    /// <summary>
    /// Cancelling first restarts the timer, so repeated calls keep touch locked until delay seconds
    /// after the last one.
    /// </summary>
    void DisableTouchForDelay(float delay = 0.5f)
    {
        isTouchAvailable = false;
        CancelInvoke("EnableTouch");
        Invoke("EnableTouch", delay);
    }

    void EnableTouch()
    {
        isTouchAvailable = true;
    }
    #endregion
    /// <summary>
    /// Clears the lock on disable so the buttons respond as soon as the component is enabled again.
    /// </summary>
    void OnDisable()
    {
        isTouchAvailable = true;
    }
}
