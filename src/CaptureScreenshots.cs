/*
 * Builds a screenshot file name from a letter, a game mode and the current time, then records
 * those values as one entry through XMLParser.XMLInst.CreateNode. clsShotsInfo holds the same four
 * values as properties.
 */
using UnityEngine;
using System;

public class CaptureScreenshots : MonoBehaviour
{
   

    public static string ScreenShotName(string Gamemode , string LetterChar)
    {
        return string.Format("Letter_{0}_{1}_{2}.png", LetterChar, Gamemode, DateTime.Now.ToString("dd MMMM yyyy HH:mm:ss"));
    }
    
    public static void SaveScreenShot(string gameMode , string LetterChar )
    {
        string filename = ScreenShotName(gameMode , LetterChar);

      
        // The time is read again here in 12-hour form with AM/PM, so it can differ from the
        // 24-hour stamp inside filename.
        XMLParser.XMLInst.CreateNode(LetterChar, DateTime.Now.ToString("dd MMMM yyyy hh:mm:ss tt"), gameMode, filename);

    }

}

public class clsShotsInfo : IABCScreenshot
{
    public clsShotsInfo()
    {

    }
    public string LetterName
    {
        get;
        set;
    }
    public string TimeOfDo
    {
        get;
        set;
    }

    public string GameMode
    {
        get;
        set;
    }

    public string ImageName
    {
        get;
        set;
    }
}
