using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the stack of open screens (each screen pushes itself in Start), spawns prefabs from
/// Resources, answers the device back key, and holds the shared sound, background and store
/// helpers.
/// </summary>
public class StackManager : Singleton<StackManager>
{
	/// <summary>
	/// The open screens, the top one last.
	/// </summary>
	static List<GameObject> screens = new List<GameObject>();

	static bool isLeafAnimation = false;

	/// <summary>
	/// The sticker screen turns the back key off during its intro.
	/// </summary>
	public static bool isbackButtonAvailable = true;

	/// <summary>
	/// The UI click, played on this object's AudioSource.
	/// </summary>
	public AudioClip clip;
	public GameObject MainBackground;
	public GameObject GameplayBackground;
	/// <summary>
	/// The balloon being dragged on the match screen.
	/// </summary>
	public string match_Letter = string.Empty;


	/// <summary>
	/// The leaf-transition lock: set while the leaves run, so screens ignore taps and the back key.
	/// </summary>
	public static bool IsLeafAnimation
	{
		get { return isLeafAnimation; }
		set { isLeafAnimation = value; }
	}

	#region Screen stack

	public static void Push(GameObject screen)
	{
		screens.Add(screen);
	}

	/// <summary>
	/// Closes the top screen only. Entries already destroyed are dropped first; an empty stack is
	/// left as it is. The screen goes away at the end of the frame, as Destroy does.
	/// </summary>
	public static void close()
	{
		GameObject top = TopScreen();
		if (top != null)
		{
			screens.RemoveAt(screens.Count - 1);
			Destroy(top);
		}
	}

	static GameObject TopScreen()
	{
		while (screens.Count > 0 && screens[screens.Count - 1] == null)
		{
			screens.RemoveAt(screens.Count - 1);
		}
		if (screens.Count == 0)
		{
			return null;
		}
		return screens[screens.Count - 1];
	}

	/// <summary>
	/// Instantiates Resources/folder/name and names it exactly name. With underCanvas true it is put under
	/// "Maincanvas", keeping its local position, rotation and scale.
	/// </summary>
	public static GameObject SpawnObjectFromResource(string folder, string name, bool underCanvas = false)
	{
		GameObject spawned = (GameObject)Instantiate(Resources.Load(folder + "/" + name));
		spawned.name = name;
		if (underCanvas)
		{
			GameObject canvas = GameObject.Find("Maincanvas");
			if (canvas != null)
			{
				spawned.transform.SetParent(canvas.transform, false);
			}
		}
		return spawned;
	}

	public static GameObject SpawnUIObjectFromResource(string folder, string name)
	{
		return SpawnObjectFromResource(folder, name, true);
	}

	#endregion

	#region Back key and pause

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && isbackButtonAvailable && !IsLeafAnimation)
		{
			OnBackKey();
		}
	}

	/// <summary>
	/// Does what the top screen's own close or back button does; on the main menu it quits.
	/// </summary>
	void OnBackKey()
	{
		GameObject top = TopScreen();
		if (top == null)
		{
			return;
		}

		if (top.GetComponent<Mainscreen>() != null)
		{
			Application.Quit();
		}
		else if (top.GetComponent<GrownUpScreen>() != null)
		{
			top.GetComponent<GrownUpScreen>().OnCloseButtonPressed();
		}
		else if (top.GetComponent<SettingScreen>() != null)
		{
			top.GetComponent<SettingScreen>().OnCloseButtonPressed();
		}
		else if (top.GetComponent<RateUsScreen>() != null)
		{
			top.GetComponent<RateUsScreen>().OnNoButtonPressed();
		}
		else if (top.GetComponent<DownloadSpellKids>() != null)
		{
			top.GetComponent<DownloadSpellKids>().OnCloseButtonPressed();
		}
		else if (top.GetComponent<WhyItsFree>() != null)
		{
			top.GetComponent<WhyItsFree>().OnCloseButtonPressed();
		}
		else if (top.GetComponent<PlayerSetting>() != null)
		{
			top.GetComponent<PlayerSetting>().OnCloseButtonPressed();
		}
		else if (top.GetComponent<HideSetting>() != null)
		{
			top.GetComponent<HideSetting>().OnCloseButtonPressed();
		}
		else if (top.GetComponent<ReportCard>() != null)
		{
			top.GetComponent<ReportCard>().CloseButton();
		}
		else if (top.GetComponent<TeachModeLetters>() != null)
		{
			top.GetComponent<TeachModeLetters>().OnCloseButtonPressed();
		}
		else if (top.GetComponent<Showcase>() != null)
		{
			top.GetComponent<Showcase>().OnCloseButtonPressed();
		}
		else if (top.GetComponent<StickerCollection>() != null)
		{
			top.GetComponent<StickerCollection>().OnCloseButtonPressed();
		}
		else if (top.GetComponent<LetterSelect>() != null)
		{
			top.GetComponent<LetterSelect>().OnCloseButtonPressed();
		}
		else if (top.GetComponent<MatchLetter>() != null)
		{
			top.GetComponent<MatchLetter>().OnCloseButtonPressed();
		}
		else if (GameObject.Find("GameplayClose") != null)
		{
			// The find and trace games close through the swipe control "GameplayClose"; the key
			// works only while that control is shown, and closes as a finished swipe does.
			if (top.GetComponent<FindLetter>() != null)
			{
				Constants.StickerScreenLaunch = 0;
				top.GetComponent<FindLetter>().StartCoroutine("CloseScreen");
				Destroy(GameObject.Find("GameplayClose"));
			}
			else if (top.GetComponent<DrawLineTest1>() != null)
			{
				Constants.StickerScreenLaunch = 0;
				top.GetComponent<DrawLineTest1>().OnBtnClose();
			}
		}
	}

	/// <summary>
	/// On coming back, the open screens (and the swipe control) reset any touch or drag the pause
	/// cut short. Going away, the game's data is written, so the stickers placed on the board
	/// (lstStckrs) are kept.
	/// </summary>
	void OnApplicationPause(bool isPaused)
	{
		if (isPaused)
		{
			XMLParser.XMLInst.SaveData();
			return;
		}
		for (int i = 0; i < screens.Count; i++)
		{
			if (screens[i] != null && screens[i].activeInHierarchy)
			{
				screens[i].SendMessage("FromPause", SendMessageOptions.DontRequireReceiver);
			}
		}
		GameObject closeControl = GameObject.Find("GameplayClose");
		if (closeControl != null)
		{
			closeControl.SendMessage("FromPause", SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnApplicationQuit()
	{
		XMLParser.XMLInst.SaveData();
	}

	#endregion

	#region Sound

	/// <summary>
	/// The UI click, only while sound is on.
	/// </summary>
	public void PlayAudio()
	{
		if (Constants.SOUND_STATUS == 0)
		{
			AudioSource source = GetComponent<AudioSource>();
			if (source != null)
			{
				source.PlayOneShot(clip);
			}
		}
	}

	/// <summary>
	/// The music on "SoundObj" plays while music is on and stops otherwise.
	/// </summary>
	public void PlayBGSound()
	{
		GameObject soundObj = GameObject.Find("SoundObj");
		if (soundObj == null)
		{
			return;
		}
		if (Constants.MUSIC_STATUS == 0)
		{
			soundObj.GetComponent<AudioSource>().Play();
		}
		else
		{
			soundObj.GetComponent<AudioSource>().Stop();
		}
	}

	#endregion

	#region Backgrounds

	/// <summary>
	/// true shows the game background and hides the menu one; false the reverse.
	/// </summary>
	public void ShowGameBG(bool isGame)
	{
		if (GameplayBackground != null)
		{
			GameplayBackground.SetActive(isGame);
		}
		if (MainBackground != null)
		{
			MainBackground.SetActive(!isGame);
		}
	}

	/// <summary>
	/// Shows (true) or hides (false) both backgrounds.
	/// </summary>
	public void HideAllBG(bool isShow)
	{
		if (GameplayBackground != null)
		{
			GameplayBackground.SetActive(isShow);
		}
		if (MainBackground != null)
		{
			MainBackground.SetActive(isShow);
		}
	}

	#endregion

	#region Store

	/// <summary>
	/// Only the connection type is checked, as in ShareABCKids.
	/// </summary>
	public bool isInternetAvailable()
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

	/// <summary>
	/// The package id of this game, read from the link that ShareABCKids shares.
	/// </summary>
	static string GamePackage
	{
		get
		{
			string id = ShareABCKids.gameLink.Substring(ShareABCKids.gameLink.IndexOf("id=") + 3);
			return id.Substring(0, id.IndexOf('&'));
		}
	}

	/// <summary>
	/// This game's page in the store.
	/// </summary>
	public void OpenRateUS()
	{
		if (Constants.MarketPlace == "amazon")
		{
			Application.OpenURL("amzn://apps/android?p=" + GamePackage);
		}
		else
		{
			Application.OpenURL("market://details?id=" + GamePackage);
		}
	}

	/// <summary>
	/// The other apps of this game's publisher: Amazon lists them from the package; Google Play
	/// searches by the package's prefix.
	/// </summary>
	public void OpenMoreApp()
	{
		if (Constants.MarketPlace == "amazon")
		{
			Application.OpenURL("amzn://apps/android?p=" + GamePackage + "&showAll=1");
		}
		else
		{
			Application.OpenURL("market://search?q=" + GamePackage.Substring(0, GamePackage.LastIndexOf('.')));
		}
	}

	/// <summary>
	/// The code holds no package id for the other app, so the publisher's page, which lists it,
	/// is opened.
	/// </summary>
	public void OpenSpellKidsAppURL()
	{
		OpenMoreApp();
	}

	#endregion
}
