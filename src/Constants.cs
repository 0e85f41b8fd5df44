using UnityEngine;

/// <summary>
/// Shared settings and session flags. The saved settings are read back from PlayerPrefs when the
/// class is first used, in the forms the screens write them: ints where 0 means on, and bools as
/// the strings "True" or "False".
/// </summary>
public class Constants
{
	#region Saved settings (0 = on)
	public static int SOUND_STATUS;
	public static int MUSIC_STATUS;
	public static int PhnAfterTrace;
	public static int PhnBeforeTrace;
	public static int PhnLetterDisp;
	public static int GenerateReport;
	public static int VisibleMode;
	#endregion

	#region Saved settings ("True"/"False")
	public static bool IsShowModel;
	public static bool IsAllowStopBtwn;
	/// <summary>
	/// Despite the names, true shows the train car of that mode.
	/// </summary>
	public static bool IsHideABC;
	public static bool IsHideabc;
	public static bool IsHideLearn;
	public static bool IsHideMatch;
	/// <summary>
	/// Teach mode of the upper-case letters; isTeachOnabc is the lower-case one.
	/// </summary>
	public static bool isTeachOnABC;
	public static bool isTeachOnabc;
	#endregion

	#region Session flags
	public static int StickerScreenLaunch;
	public static bool isTouchAvailable;
	public static bool isBackToMain;
	public static bool isMovieRunning;
	public static bool isAppLaunchFirst;
	public static int LionCnt;
	public static int SettingsOpenCnt;
	public static bool IsStickerReloaded;
	public static bool IsBackFromStickerScreen;
	#endregion

	#region Fixed values
	/// <summary>
	/// 1 offers every letter; 2 offers only the ticked letters while teach mode is on.
	/// </summary>
	public static int GameMode;
	/// <summary>
	/// The report card shows at most this many of the latest entries.
	/// </summary>
	public static int ReportCount;
	/// <summary>
	/// The showcase lays out at most this many tiles.
	/// </summary>
	public static int StickersCount;
	/// <summary>
	/// "google" or "amazon": picks the store addresses and the review text.
	/// </summary>
	public static string MarketPlace;
	#endregion

	/// <summary>
	/// A fresh start: the saved settings read back, the session flags at their starting values.
	/// </summary>
	static Constants()
	{
		SOUND_STATUS = PlayerPrefs.GetInt("isSound", 0);
		MUSIC_STATUS = PlayerPrefs.GetInt("isMusic", 0);
		PhnAfterTrace = PlayerPrefs.GetInt("PhnAT", 0);
		PhnBeforeTrace = PlayerPrefs.GetInt("PhnBT", 0);
		PhnLetterDisp = PlayerPrefs.GetInt("PhnLetter", 0);
		GenerateReport = PlayerPrefs.GetInt("Report", 0);
		VisibleMode = PlayerPrefs.GetInt("VisibleLetter", 0);

		IsShowModel = GetBool("IsShowModel", true);
		IsAllowStopBtwn = GetBool("IsAllowStopBtwn", false);
		IsHideABC = GetBool("IsHideABC", true);
		IsHideabc = GetBool("IsHideabc", true);
		IsHideLearn = GetBool("IsHideLearn", true);
		IsHideMatch = GetBool("IsHideMatch", true);
		isTeachOnABC = GetBool("isTeachOnABC", false);
		isTeachOnabc = GetBool("isTeachOnabc", false);

		StickerScreenLaunch = 0;
		isTouchAvailable = true;
		isBackToMain = false;
		isMovieRunning = false;
		isAppLaunchFirst = true;
		LionCnt = 0;
		SettingsOpenCnt = 0;
		IsStickerReloaded = false;
		IsBackFromStickerScreen = false;

		GameMode = 2;
		ReportCount = 20;
		StickersCount = 50;
		MarketPlace = "google";
	}

	/// <summary>
	/// Reads a bool saved as "True" or "False"; a missing or unreadable value gives the default.
	/// </summary>
	static bool GetBool(string key, bool defaultValue)
	{
		bool value;
		if (bool.TryParse(PlayerPrefs.GetString(key, defaultValue.ToString()), out value))
		{
			return value;
		}
		return defaultValue;
	}
}
