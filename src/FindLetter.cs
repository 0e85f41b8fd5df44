/*
 * Runs a letter-finding game one round at a time. Four balloons show four distinct random letters
 * and the title shows one of them. A tap on the matching balloon pops the others and fills a popup
 * with a word, a picture and a sound for that letter. Start and SetMatchLetter build the first
 * round, OnLetterButtonPressed judges taps, and a correct tap runs RemainBalloon,
 * OnAnimationComplete, OnFindLetter and startaudio in turn. OnNextButtonPressed hands the popup to
 * a new GamePlayBG, after which SetCollectPopup, afterNext, ManageLtr and OnBGAnimComplete rebuild
 * the next round. Taps count only while Constants.isTouchAvailable is true: Start and afterNext
 * clear it, and playTitle sets it at the end of its sound sequence.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using System.Xml.Linq;

public class FindLetter : MonoBehaviour {

	/// <summary>
	/// FoundLetterName is set only on a correct tap, so it then equals LetterToFind, and
	/// OnAnimationComplete looks up the letter's words by it. LetterToFind is the title letter,
	/// drawn each round from the four balloon letters.
	/// </summary>
	private string FoundLetterName,LetterToFind;
	// 0 sound
	public AudioClip clip_try, clip_match, clip_balloonair, clip_popup, clip_LetterPhonic, clip_TaskComplete, clip_Title;
	/// <summary>
	/// Loaded in OnAnimationComplete from LetterToFind and the chosen word index, and played by
	/// startaudio 2.3 s after the popup finishes turning.
	/// </summary>
	private AudioClip clip_Letter;
	/// <summary>
	/// isAnimStop is true while a wrong balloon wobbles, and stopAnimator clears it after 1.5 s, so
	/// repeated wrong taps don't stack wobbles. isFound blocks every tap once the right balloon is
	/// chosen, until afterNext resets it.
	/// </summary>
	private bool isAnimStop, isFound;
	public RuntimeAnimatorController lettercontroller,Popupcontroller;
	private LionAnimModel lionModel;
	private bool isTest = false;
	/// <summary>
	/// isCloseMatch lets onDrag start CloseScreen only once. isCloseStart is set while dragging and
	/// cleared on release or close.
	/// </summary>
	private bool isCloseMatch=false,isCloseStart=false;
	private GameObject closeBtn, Lion, balloon1, balloon2, balloon3, balloon4;
	/// <summary>
	/// Index, 0 or 1, of the word taken from the letter's comma-separated Objectives.
	/// OnAnimationComplete overwrites the random value set at start and builds the sound name from
	/// it.
	/// </summary>
	private int objIndex;
	private AudioSource thisSource;
	/// <summary>
	/// Static initializer, computed once when the class is first used. Ratios below 1.5, for
	/// example 4:3 = 1.33, select the narrower layout; 16:9 = 1.78 uses the wider one.
	/// </summary>
	public static float aspectRatio = (float)Screen.width / (float)Screen.height;
	/// <summary>
	/// Gates the lion's idle loop in startPointingAnim. The loop yields only inside the branch this
	/// flag guards, so the code clears it together with StopCoroutine and sets it true before each
	/// restart.
	/// </summary>
	private bool pointingTimer = true;
    /// <summary>
    /// Compared with "Main" to choose shorter start delays: the balloons bob at once and the title
    /// plays after 0.5 s, instead of after 2 s and 1.8 s.
    /// </summary>
    public string Location = string.Empty;
    /// <summary>
    /// Semi-transparent start colours (alpha 200) for the balloon burst particles, matched to
    /// balloon sprite names in RemainBalloon.
    /// </summary>
    private Color32 colorBlue = new Color32(28, 130, 255, 200), colorBrown = new Color32(101, 52, 0, 200), colorGreen = new Color32(0, 154, 46, 200),
    colorPink = new Color32(254, 55, 255, 200), colorRed = new Color32(254, 55, 55, 200);

    // Use this for initialization
    IEnumerator Start() {
        // Lays out the balloons for the screen's aspect ratio, creates a hidden lion and fills the
        // first round, then starts the idle and title animations. Touch stays off until playTitle
        // finishes, so early taps are ignored.
        balloon1 = transform.FindChild("balloon1").gameObject;
        balloon2 = transform.FindChild("balloon2").gameObject;
        balloon3 = transform.FindChild("balloon3").gameObject;
        balloon4 = transform.FindChild("balloon4").gameObject;
        thisSource = GetComponent<AudioSource>();
        Constants.isTouchAvailable = false;
        // The instantiated lion is renamed from its clone name to "Lion", so that
        // FindChild("Lion") here and in OnNextButtonPressed can find it.
        Lion = (GameObject)Instantiate(Resources.Load("Animation/newLion"));
        Lion.transform.name = "Lion";
        Lion.transform.SetParent(transform);
        Lion.transform.localScale = new Vector3(64, 64, 64);
        // On narrow screens the lion sits 22 units further right, at x -318 instead of -340.
        if (aspectRatio < 1.5f)
        {
            Lion.transform.localPosition = new Vector3(-318, -200, -240);
        }
        else
        {
            Lion.transform.localPosition = new Vector3(-340, -200, -240);
        }
        // Kept hidden until playTitle shows it.
        Lion.SetActive(false);
        lionModel = transform.FindChild("Lion").GetComponent<LionAnimModel>();

        // Uses the same layout values as afterNext. In the narrow case the title also moves to x
        // 14 with its y kept, and the left balloons move in from x -125 to -114.
        if (aspectRatio < 1.5f)
        {
            transform.FindChild("Title").GetComponent<RectTransform>().anchoredPosition = new Vector2(14, transform.FindChild("Title").GetComponent<RectTransform>().anchoredPosition.y);
            balloon1.GetComponent<RectTransform>().anchoredPosition = new Vector2(-114, 58);
            balloon2.GetComponent<RectTransform>().anchoredPosition = new Vector2(-114, -178);
            balloon3.GetComponent<RectTransform>().anchoredPosition = new Vector2(175, 75);
            balloon4.GetComponent<RectTransform>().anchoredPosition = new Vector2(175, -200);
        }
        else
        {
            balloon1.GetComponent<RectTransform>().anchoredPosition = new Vector2(-125, 58);
            balloon2.GetComponent<RectTransform>().anchoredPosition = new Vector2(-125, -178);
            balloon3.GetComponent<RectTransform>().anchoredPosition = new Vector2(175, 75);
            balloon4.GetComponent<RectTransform>().anchoredPosition = new Vector2(175, -200);
        }

        objIndex = UnityEngine.Random.Range(0, 2);

        // Registers this screen with StackManager before the round is built and the background is
        // shown.
        StackManager.Push(this.gameObject);
        SetMatchLetter();
        // Counts rounds played. afterNext adds one for each later round, and OnDisable resets the
        // count once it passes 3.
        Constants.StickerScreenLaunch++;
        StackManager.Instance.ShowGameBG(true);
        StartCoroutine("startPointingAnim");
        // Turns the SoundObj source down to 0.3 while this screen plays its own clips.
        GameObject.Find("SoundObj").GetComponent<AudioSource>().volume = 0.3f;
        StartCoroutine("letterAnim", transform.FindChild("Title/txt_letter").gameObject);
        // Coming from the main screen, the title starts after 0.5 s; from anywhere else it starts
        // after 1.8 s.
        if (Location == "Main") {
            yield return new WaitForSeconds(0.5f);
            StartCoroutine("playTitle");
        }
        else {
            yield return new WaitForSeconds(1.8f);
            StartCoroutine("playTitle");
        }
    }

    /// <summary>
    /// Plays the title clip, shows this screen's lion and hides the background's own lion, then
    /// spawns the close control. One second later it plays the letter's phonic clip, loaded as
    /// LetterSound/ plus the letter, for example LetterSound/M. After a further 0.3 s touch is
    /// enabled, so the first valid tap can come 1.3 s after this starts.
    /// </summary>
    IEnumerator playTitle() {
        // Sound plays only when Constants.SOUND_STATUS is 0; every audio call in this class checks
        // the same value.
        if (Constants.SOUND_STATUS == 0) {
            AudioPlayer.PlayOneShotAudio(thisSource, clip_Title);
        }
        Lion.SetActive(true);
        if (GameObject.Find("GamePlayBG")) {
            GameObject.Find("GamePlayBG/Lion").SetActive(false);
        }
        closeBtn = StackManager.SpawnObjectFromResource("UIPrefeb", "GameplayClose",true);
        // Marks the close control as belonging to this screen.
        closeBtn.GetComponent<CloseAnim>().Location = "Find";
        clip_LetterPhonic = Resources.Load<AudioClip>("LetterSound/" + LetterToFind);
        yield return new WaitForSeconds(1);
        if (Constants.SOUND_STATUS == 0) {
            GetComponent<AudioSource>().PlayOneShot(clip_LetterPhonic);
        }
        yield return new WaitForSeconds(0.3f);
        Constants.isTouchAvailable = true;
    }

    /// <summary>
    /// Resets StickerScreenLaunch to 0 once it exceeds 3, that is, when the screen closes after
    /// four or more counted rounds. It then hides the game background and lets Unity release
    /// sprites and clips that are no longer referenced.
    /// </summary>
    void OnDisable() {
        if (Constants.StickerScreenLaunch > 3)
        {
            Constants.StickerScreenLaunch = 0;
        }
        StackManager.Instance.ShowGameBG(false);
        Resources.UnloadUnusedAssets();
    }

    #region useless

    /// <summary>
    /// Returns the items of the input list in random order; the input list is emptied.
    /// </summary>
    public List<string> shuffle(List<string> input)
    {
        // Draws items at random from input into result until input is empty, then reverses result.
        // For input [A, B, C], a draw order of B, C, A becomes A, C, B, which is still random.
        List<string> result = new List<string>();

        System.Random rnd = new System.Random();
        while (input.Count > 0)
        {
            int index = rnd.Next(0, input.Count); // pick a random item from the master list
            result.Add(input[index]); // place it at the end of the randomized list
            input.RemoveAt(index);
        }
        input.Clear();
        // Assigning null changes only the parameter. The caller keeps its own list reference,
        // which is now empty.
        input = null;
        rnd = null;
        result.Reverse();
        return result;
    }

    #endregion

    #region Private functions
    /// <summary>
    /// Builds the first round: four distinct letters on the balloons, one of them as the target,
    /// and four distinct balloon sprites. ManageLtr repeats the same steps for later rounds.
    /// </summary>
    private void SetMatchLetter()
    {
        List<string> ltr = new List<string>();
        List<string> oLetterArray = new List<string> { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z" };

        int cnt1 = UnityEngine.Random.Range(0, oLetterArray.Count);
        int cnt2 = UnityEngine.Random.Range(0, oLetterArray.Count);
        // A collision takes the lowest free index instead of drawing again. With cnt1 = cnt2 = 4,
        // the loop stops at i = 0, so cnt2 = 0 and the two letters differ.
        if (cnt1 == cnt2)
        {
            for (int i = 0; i < oLetterArray.Count; i++)
            {
                if (i != cnt2)
                {
                    cnt2 = i;
                    break;
                }
            }
        }
        int cnt3 = UnityEngine.Random.Range(0, oLetterArray.Count);
        // cnt3 moves to the first index used by neither earlier pick, and cnt4 below skips all
        // three. With 26 letters there is always a free index.
        if (cnt1 == cnt3 || cnt2 == cnt3)
        {
            for (int i = 0; i < oLetterArray.Count; i++)
            {
                if (i != cnt1 && i != cnt2)
                {
                    cnt3 = i;
                    break;
                }
            }
        }
        int cnt4 = UnityEngine.Random.Range(0, oLetterArray.Count);
        if (cnt1 == cnt4 || cnt2 == cnt4 || cnt3 == cnt4)
        {
            for (int i = 0; i < oLetterArray.Count; i++)
            {
                if (i != cnt1 && i != cnt2 && i != cnt3)
                {
                    cnt4 = i;
                    break;
                }
            }
        }
        transform.FindChild("balloon1/Letter_1").GetComponent<Text>().text = oLetterArray[cnt1];
        transform.FindChild("balloon2/Letter_2").GetComponent<Text>().text = oLetterArray[cnt2];
        transform.FindChild("balloon3/Letter_3").GetComponent<Text>().text = oLetterArray[cnt3];
        transform.FindChild("balloon4/Letter_4").GetComponent<Text>().text = oLetterArray[cnt4];

        ltr.Add(oLetterArray[cnt1]);
        ltr.Add(oLetterArray[cnt2]);
        ltr.Add(oLetterArray[cnt3]);
        // isTest is false, so ltr holds all four letters and Range(0, 4) picks index 0 to 3.
        // Exactly one balloon therefore shows LetterToFind.
        if (!isTest)
        {
            ltr.Add(oLetterArray[cnt4]);
        }

        int index = UnityEngine.Random.Range(0, 4);
        LetterToFind = ltr[index];
        transform.FindChild("Title/txt_letter").GetComponent<Text>().text = LetterToFind;

        // Only "Q" moves the title letter; ManageLtr puts it back at (140, 0) for the others.
        if (LetterToFind == "Q")
        {
            transform.FindChild("Title/txt_letter").GetComponent<RectTransform>().anchoredPosition = new Vector2(140, 8);
        }

        // The balloon fields are refreshed here. ManageLtr does the same, because afterNext works
        // with locals of the same names.
        balloon1 = transform.FindChild("balloon1").gameObject;
        balloon2 = transform.FindChild("balloon2").gameObject;
        balloon3 = transform.FindChild("balloon3").gameObject;
        balloon4 = transform.FindChild("balloon4").gameObject;

        // Sprite numbers come from Range(1, 5), which gives 1 to 4, and are deduplicated the same
        // way, so each balloon loads a different sprite from Balloons/1 to Balloons/4.
        // RemainBalloon later reads the sprite name back to colour the burst.
        int balloonCnt1 = UnityEngine.Random.Range(1, 5);
        int balloonCnt2 = UnityEngine.Random.Range(1, 5);
        if (balloonCnt1 == balloonCnt2)
        {
            for (int i = 1; i < 5; i++)
            {
                if (i != balloonCnt2)
                {
                    balloonCnt2 = i;
                    break;
                }
            }
        }
        int balloonCnt3 = UnityEngine.Random.Range(1, 5);
        if (balloonCnt1 == balloonCnt3 || balloonCnt2 == balloonCnt3)
        {
            for (int i = 1; i < 5; i++)
            {
                if (i != balloonCnt1 && i != balloonCnt2)
                {
                    balloonCnt3 = i;
                    break;
                }
            }
        }
        int balloonCnt4 = UnityEngine.Random.Range(1, 5);
        if (balloonCnt1 == balloonCnt4 || balloonCnt2 == balloonCnt4 || balloonCnt3 == balloonCnt4)
        {
            for (int i = 1; i < 5; i++)
            {
                if (i != balloonCnt1 && i != balloonCnt2 && i != balloonCnt3)
                {
                    balloonCnt4 = i;
                    break;
                }
            }
        }

        if (balloonCnt1 >= 5)
        {
            balloonCnt1 = 1;
        }
        else if (balloonCnt2 >= 5)
        {
            balloonCnt2 = 2;
        }
        else if (balloonCnt3 >= 5)
        {
            balloonCnt3 = 1;
        }
        else if (balloonCnt4 >= 5)
        {
            balloonCnt4 = 3;
        }

        balloon1.GetComponent<Image>().sprite = Resources.Load<Sprite>("Balloons/" + balloonCnt1.ToString());
        balloon2.GetComponent<Image>().sprite = Resources.Load<Sprite>("Balloons/" + balloonCnt2.ToString());
        balloon3.GetComponent<Image>().sprite = Resources.Load<Sprite>("Balloons/" + balloonCnt3.ToString());
        balloon4.GetComponent<Image>().sprite = Resources.Load<Sprite>("Balloons/" + balloonCnt4.ToString());
        // Coming from the main screen, the balloons start bobbing now; otherwise Invoke calls
        // balloonAnim by name after 2 s.
        if (Location == "Main")
        {
            balloonAnim();
        }
        else
        {
            Invoke("balloonAnim", 2);
        }
    }

    /// <summary>
    /// Starts endless ping-pong bobbing, one second each way: balloons 1 and 4 move up 0.3 world
    /// units and back, balloons 2 and 3 move down. The loops run until iTween.Stop is called or the
    /// tween component is destroyed, as OnLetterButtonPressed and OnNextButtonPressed do.
    /// </summary>
    void balloonAnim()
    {
        iTween.MoveBy(balloon1, iTween.Hash("y", 0.3f, "time", 1.0f, "easeType", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong));
        iTween.MoveBy(balloon2, iTween.Hash("y", -0.3f, "time", 1.0f, "easeType", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong));
        iTween.MoveBy(balloon3, iTween.Hash("y", -0.3f, "time", 1.0f, "easeType", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong));
        iTween.MoveBy(balloon4, iTween.Hash("y", 0.3f, "time", 1.0f, "easeType", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong));
    }

	#region Button Actions

    /// <summary>
    /// Spawns the close overlay. When no leaf transition is running, it also plays the StackManager
    /// audio and resets the round counter.
    /// </summary>
    public void OnCloseButtonPressed()
    {
	    StackManager.SpawnObjectFromResource("UIPrefeb", "GameplayClose",true);
		if(!StackManager.IsLeafAnimation)
		{
			StackManager.Instance.PlayAudio();
			Constants.StickerScreenLaunch = 0;
		}
    }
	
	/// <summary>
	/// Drags the close control along x with the pointer while its y and z stay put. The pointer
	/// goes from screen to world, back to screen, then into Maincanvas local space and back to
	/// world, so the result matches the canvas camera. Once the control's local x drops below 0,
	/// CloseScreen starts and the overlay is destroyed; isCloseMatch stops this from firing twice.
	/// </summary>
	public void onDrag(GameObject close)
	 {
		if(!isCloseStart)
		{
			isCloseStart = true;
		}
	    Vector3 newPos = Camera.main.ScreenToWorldPoint( Input.mousePosition );
		newPos.z = 0;

		Canvas canvas = GameObject.Find("Maincanvas").GetComponent<Canvas> ();
		newPos = Camera.main.WorldToScreenPoint(newPos);
		newPos = new Vector3(newPos.x, newPos.y, 0);
		Vector2 pos;
		RectTransformUtility.ScreenPointToLocalPointInRectangle(GameObject.Find("Maincanvas").transform as RectTransform, newPos, canvas.worldCamera, out pos);
		Vector3 WorldPosition = GameObject.Find("Maincanvas").transform.TransformPoint(pos);
		close.transform.position = new Vector3(WorldPosition.x, close.transform.position.y, close.transform.position.z);
		if(close.transform.localPosition.x < 0 && !isCloseMatch)
		{
			isCloseMatch = true;
			StartCoroutine("CloseScreen");
			Destroy(GameObject.Find("GameplayClose"));
		}
	}
	/// <summary>
	/// Releasing the control ends the drag and removes the overlay if it still exists.
	/// </summary>
	public void OnCloseUp()
	{
		isCloseStart = false;
		if(GameObject.Find("GameplayClose"))
		Destroy(GameObject.Find("GameplayClose"));
	}    
	
	/// <summary>
	/// Removes the game background and spawns the Leaves transition in front at z -100. After 0.65
	/// s it closes this screen through StackManager, sets isBackToMain and opens MainScreen.
	/// </summary>
	IEnumerator CloseScreen()
	{
		
		if(GameObject.Find("GamePlayBG"))
		{
			Destroy(GameObject.Find("GamePlayBG"));
		}
		isCloseStart = false;
		StackManager.Instance.ShowGameBG(true);
	    GameObject SpawnObject; 
		SpawnObject = StackManager.SpawnUIObjectFromResource("UIPrefeb", "Leaves");
		SpawnObject.GetComponent<RectTransform>().localScale = new Vector3(64,64,64);
		SpawnObject.transform.localPosition = new Vector3(0f,0f,-100f);
		yield return new WaitForSeconds(0.65f);
		StackManager.close();
		Constants.isBackToMain = true;
	    	StackManager.SpawnObjectFromResource("UIPrefeb", "MainScreen",true);
	}
	
    /// <summary>
    /// Tears down the finished round and hands the popup to a new GamePlayBG. Balloons still under
    /// this screen are shown again with sortingOrder 1 and stopped, and any wobble Animator is
    /// removed with rotation zeroed. The found balloon sits under CollectorPopup and comes back in
    /// SetCollectPopup. The lion is destroyed because OnBGAnimComplete creates a new one.
    /// </summary>
    public void OnNextButtonPressed()
    {
        if (closeBtn != null)
        {
            Destroy(closeBtn);
        }
        // win(Clone) is the particle that StuckBalloon instantiated into the popup.
        Transform collector = transform.FindChild("CollectorPopup");
        if (collector.FindChild("win(Clone)"))
        {
            Destroy(collector.FindChild("win(Clone)").gameObject);
        }
        transform.FindChild("Title/txt_letter").GetComponent<Text>().text = string.Empty;
        transform.FindChild("CollectorPopup/LetterImage").GetComponent<Animator>().SetBool("startAnim", false);
        collector.FindChild("LetterImage").localScale = Vector3.one;
        foreach (Transform t in transform)
        {
            if (t.name.Contains("balloon"))
            {
                t.gameObject.SetActive(true);
                t.GetComponent<Canvas>().sortingOrder = 1;
                iTween.Stop(t.gameObject);
                if (t.GetComponent<Animator>())
                {
                    t.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 0);
                    Destroy(t.GetComponent<Animator>());
                }
            }
        }
        if (transform.FindChild("Lion"))
        {
            Destroy(transform.FindChild("Lion").gameObject);
        }
        StackManager.Instance.PlayAudio();
        // Ends the next-button pulse loop and any pending wobble reset; both were started by name.
        StopCoroutine("nextAnim");
        StopCoroutine("stopAnimator");
        if (GameObject.Find("GamePlayBG"))
        {
            Destroy(GameObject.Find("GamePlayBG"));
        }
        GameObject spawnObject = StackManager.SpawnUIObjectFromResource("UIPrefeb", "GamePlayBG");
        // The new background sits beside this screen, and the popup becomes its second child so it
        // moves with it.
        spawnObject.transform.parent = transform.parent;
        spawnObject.GetComponent<BGAnimation>().Location = 1;
        collector.parent = spawnObject.transform;
        collector.SetSiblingIndex(1);
        // When LionCnt is 2, the popup's 1.5 s slide to x -15 first waits 1.1 s.
        if (Constants.LionCnt == 2)
        {
            iTween.MoveTo(collector.gameObject, iTween.Hash("x", -15, "time", 1.5f, "delay", 1.1f, "easetype", iTween.EaseType.linear));
        }
        else
        {
            iTween.MoveTo(collector.gameObject, iTween.Hash("x", -15, "time", 1.5f, "easetype", iTween.EaseType.linear));
        }
    }

    /// <summary>
    /// Sets the collect popup.
    /// <remarks>Brings the collect popup from BG screen to animations screen </remarks>
    /// </summary>
    public void SetCollectPopup()
    {
        // Takes the popup back from the background and sets its x to 0. Balloons inside it, the
        // found balloon of the last round, return to this screen at scale 1, visible. The popup is
        // then turned 90 degrees on x, so that RemainBalloon's rotation to 0 swings it into view
        // next round. The old win particle and word texts are cleared before afterNext starts the
        // round.
        Transform collector = GameObject.Find("GamePlayBG").transform.FindChild("CollectorPopup");
        if (collector != null)
        {
            collector.parent = transform;
            Vector3 popupPos = collector.localPosition;
            collector.localPosition = new Vector3(0, popupPos.y, popupPos.z);
            foreach (Transform t in collector)
            {
                if (t.name.Contains("balloon"))
                {
                    t.parent = transform;
                    t.localScale = Vector3.one;
                    t.gameObject.SetActive(true);
                    t.GetComponent<Canvas>().sortingOrder = 1;
                }
            }
            collector.eulerAngles = new Vector3(90.0f, 0, 0);
            if (collector.FindChild("win(Clone)"))
            {
                Destroy(collector.FindChild("win(Clone)").gameObject);
            }

            collector.FindChild("LetterSelected/txtletter").GetComponent<Text>().text = String.Empty;
            collector.FindChild("LetterSelected/txtheader").GetComponent<Text>().text = String.Empty;
        }
        afterNext();
    }

    /// <summary>
    /// Resets per-round state and blocks touch until playTitle runs again. Parks panel_Next out of
    /// view at (-105, -100), restores the balloon layout and white letters, and draws new letters
    /// through ManageLtr. The counter, volume and title pulse repeat Start's steps.
    /// </summary>
    private void afterNext()
    {
        Constants.isTouchAvailable = false;
        transform.FindChild("panel_Next").GetComponent<RectTransform>().anchoredPosition = new Vector2(-105, -100);
        FoundLetterName = string.Empty;
        isAnimStop = false;
        isFound = false;
        pointingTimer = true;
        isCloseMatch = false;
        objIndex = 0;
        objIndex = UnityEngine.Random.Range(0, 2);
        // These locals hide the balloon fields of the same names; ManageLtr reassigns the fields
        // itself.
        Transform balloon1 = transform.FindChild("balloon1");
        Transform balloon2 = transform.FindChild("balloon2");
        Transform balloon3 = transform.FindChild("balloon3");
        Transform balloon4 = transform.FindChild("balloon4");
        if (aspectRatio < 1.5f)
        {
            transform.FindChild("Title").GetComponent<RectTransform>().anchoredPosition = new Vector2(14, transform.FindChild("Title").GetComponent<RectTransform>().anchoredPosition.y);
            balloon1.GetComponent<RectTransform>().anchoredPosition = new Vector2(-114, 58);
            balloon2.GetComponent<RectTransform>().anchoredPosition = new Vector2(-114, -178);
            balloon3.GetComponent<RectTransform>().anchoredPosition = new Vector2(175, 75);
            balloon4.GetComponent<RectTransform>().anchoredPosition = new Vector2(175, -200);
        }
        else
        {
            balloon1.GetComponent<RectTransform>().anchoredPosition = new Vector2(-125, 58);
            balloon2.GetComponent<RectTransform>().anchoredPosition = new Vector2(-125, -178);
            balloon3.GetComponent<RectTransform>().anchoredPosition = new Vector2(175, 75);
            balloon4.GetComponent<RectTransform>().anchoredPosition = new Vector2(175, -200);
        }
        balloon1.FindChild("Letter_1").GetComponent<Text>().color = Color.white;
        balloon2.FindChild("Letter_2").GetComponent<Text>().color = Color.white;
        balloon3.FindChild("Letter_3").GetComponent<Text>().color = Color.white;
        balloon4.FindChild("Letter_4").GetComponent<Text>().color = Color.white;
        ManageLtr();
        Constants.StickerScreenLaunch++;
        GameObject.Find("SoundObj").GetComponent<AudioSource>().volume = 0.3f;
        StartCoroutine("letterAnim", transform.FindChild("Title/txt_letter").gameObject);
    }

    /// <summary>
    /// Draws letters and sprites the same way as SetMatchLetter, with the same collision fixes and
    /// one target among four distinct letters. It also resets the title letter to (140, 0) unless
    /// the target is Q, and leaves the bobbing for OnBGAnimComplete to start.
    /// </summary>
    private void ManageLtr()
    {
        List<string> ltr = new List<string>();
        List<string> oLetterArray = new List<string> { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z" };

        int cnt1 = UnityEngine.Random.Range(0, oLetterArray.Count);
        int cnt2 = UnityEngine.Random.Range(0, oLetterArray.Count);
        if (cnt1 == cnt2)
        {
            for (int i = 0; i < oLetterArray.Count; i++)
            {
                if (i != cnt2)
                {
                    cnt2 = i;
                    break;
                }
            }
        }
        int cnt3 = UnityEngine.Random.Range(0, oLetterArray.Count);
        if (cnt1 == cnt3 || cnt2 == cnt3)
        {
            for (int i = 0; i < oLetterArray.Count; i++)
            {
                if (i != cnt1 && i != cnt2)
                {
                    cnt3 = i;
                    break;
                }
            }
        }
        int cnt4 = UnityEngine.Random.Range(0, oLetterArray.Count);
        if (cnt1 == cnt4 || cnt2 == cnt4 || cnt3 == cnt4)
        {
            for (int i = 0; i < oLetterArray.Count; i++)
            {
                if (i != cnt1 && i != cnt2 && i != cnt3)
                {
                    cnt4 = i;
                    break;
                }
            }
        }

        transform.FindChild("balloon1/Letter_1").GetComponent<Text>().text = oLetterArray[cnt1];
        transform.FindChild("balloon2/Letter_2").GetComponent<Text>().text = oLetterArray[cnt2];
        transform.FindChild("balloon3/Letter_3").GetComponent<Text>().text = oLetterArray[cnt3];
        transform.FindChild("balloon4/Letter_4").GetComponent<Text>().text = oLetterArray[cnt4];

        ltr.Add(oLetterArray[cnt1]);
        ltr.Add(oLetterArray[cnt2]);
        ltr.Add(oLetterArray[cnt3]);
        if (!isTest)
        {
            ltr.Add(oLetterArray[cnt4]);
        }

        int index = UnityEngine.Random.Range(0, 4);
        LetterToFind = ltr[index];
        transform.FindChild("Title/txt_letter").GetComponent<Text>().text = LetterToFind;

        if (LetterToFind == "Q")
        {
            transform.FindChild("Title/txt_letter").GetComponent<RectTransform>().anchoredPosition = new Vector2(140, 8);
        }
        else
        {
            transform.FindChild("Title/txt_letter").GetComponent<RectTransform>().anchoredPosition = new Vector2(140, 0);
        }

        balloon1 = transform.FindChild("balloon1").gameObject;
        balloon2 = transform.FindChild("balloon2").gameObject;
        balloon3 = transform.FindChild("balloon3").gameObject;
        balloon4 = transform.FindChild("balloon4").gameObject;

        int balloonCnt1 = UnityEngine.Random.Range(1, 5);
        int balloonCnt2 = UnityEngine.Random.Range(1, 5);
        if (balloonCnt1 == balloonCnt2)
        {
            for (int i = 1; i < 5; i++)
            {
                if (i != balloonCnt2)
                {
                    balloonCnt2 = i;
                    break;
                }
            }
        }
        int balloonCnt3 = UnityEngine.Random.Range(1, 5);
        if (balloonCnt1 == balloonCnt3 || balloonCnt2 == balloonCnt3)
        {
            for (int i = 1; i < 5; i++)
            {
                if (i != balloonCnt1 && i != balloonCnt2)
                {
                    balloonCnt3 = i;
                    break;
                }
            }
        }
        int balloonCnt4 = UnityEngine.Random.Range(1, 5);
        if (balloonCnt1 == balloonCnt4 || balloonCnt2 == balloonCnt4 || balloonCnt3 == balloonCnt4)
        {
            for (int i = 1; i < 5; i++)
            {
                if (i != balloonCnt1 && i != balloonCnt2 && i != balloonCnt3)
                {
                    balloonCnt4 = i;
                    break;
                }
            }
        }

        if (balloonCnt1 >= 5)
        {
            balloonCnt1 = 1;
        }
        else if (balloonCnt2 >= 5)
        {
            balloonCnt2 = 2;
        }
        else if (balloonCnt3 >= 5)
        {
            balloonCnt3 = 1;
        }
        else if (balloonCnt4 >= 5)
        {
            balloonCnt4 = 3;
        }

        balloon1.GetComponent<Image>().sprite = Resources.Load<Sprite>("Balloons/" + balloonCnt1.ToString());
        balloon2.GetComponent<Image>().sprite = Resources.Load<Sprite>("Balloons/" + balloonCnt2.ToString());
        balloon3.GetComponent<Image>().sprite = Resources.Load<Sprite>("Balloons/" + balloonCnt3.ToString());
        balloon4.GetComponent<Image>().sprite = Resources.Load<Sprite>("Balloons/" + balloonCnt4.ToString());

    }

    /// <summary>
    /// Completes the switch to a new round once the background animation is done. It keeps
    /// GamePlayBG at sibling index 1 and builds a new hidden lion, at y -192 on narrow screens here
    /// versus -200 in Start. It hides panel_Next and moves Title down 5, undoing the rise from a
    /// correct tap. Then it restarts the bobbing and the lion loop and plays the title after 1.2 s
    /// through startPlayTitle.
    /// </summary>
    public void OnBGAnimComplete()
    {
        GameObject.Find("GamePlayBG").GetComponent<RectTransform>().SetSiblingIndex(1);
        Lion = (GameObject)Instantiate(Resources.Load("Animation/newLion"));
        Lion.transform.name = "Lion";
        Lion.transform.parent = transform;
        Lion.transform.localScale = new Vector3(64, 64, 64);
        if (aspectRatio < 1.5)
        {
            Lion.transform.localPosition = new Vector3(-318, -192, -240);
        }
        else
        {
            Lion.transform.localPosition = new Vector3(-340, -200, -240);
        }
        Lion.SetActive(false);
        lionModel = transform.FindChild("Lion").GetComponent<LionAnimModel>();

        transform.FindChild("panel_Next").GetComponent<RectTransform>().anchoredPosition = new Vector2(-105, -100);
        iTween.MoveBy(transform.FindChild("Title").gameObject, iTween.Hash("y", -5f, "time", 0.5f));

        balloonAnim();
        StartCoroutine("startPointingAnim");
        StartCoroutine("startPlayTitle");
    }

    IEnumerator startPlayTitle() {
        yield return new WaitForSeconds(1.2f);
        StartCoroutine("playTitle");
    }

    /// <summary>
    /// Called by iTween when the popup finishes turning, with the kept balloon as its parameter.
    /// The balloon becomes a popup child with z 0, and the sound sequence begins.
    /// </summary>
    private void OnFindLetter(GameObject balloon)
    {
        balloon.transform.SetParent(transform.FindChild("CollectorPopup"));
        Vector3 balloonPos = balloon.transform.localPosition;
        balloon.transform.localPosition = new Vector3(balloonPos.x, balloonPos.y, 0);
        StartCoroutine("startaudio");
    }

    /// <summary>
    /// Places star particles 60 left of and 165 above the balloon, and the win burst at (0, 550,
    /// -8) in the popup. After 1 s the balloon drops to sortingOrder 0, behind items with a higher
    /// order.
    /// </summary>
    IEnumerator StuckBalloon(GameObject balloon)
    {
        
        GameObject particle = (GameObject)Instantiate(Resources.Load("Particles/prefab/stciker/stars"));
        particle.transform.SetParent(transform.FindChild("CollectorPopup"));
        particle.transform.localPosition = new Vector3(balloon.transform.localPosition.x - 60, balloon.transform.localPosition.y + 165, -1);
        GameObject star = (GameObject)Instantiate(Resources.Load("Particles/prefab/tracing/win"));
        star.transform.SetParent(transform.FindChild("CollectorPopup"));
        star.transform.localPosition = new Vector3(0, 550, -8);
        yield return new WaitForSeconds(1.0f);
        balloon.GetComponent<Canvas>().sortingOrder = 0;
    }

    /// <summary>
    /// Gentle ping-pong motion for the popup picture: a tilt to 2 degrees, a scale to 1.05 and a
    /// rise of 0.1, each taking 0.5 s per way.
    /// </summary>
    private void animateImage()
    {
        GameObject image = transform.FindChild("CollectorPopup/LetterImage").gameObject;
        iTween.RotateTo(image, iTween.Hash("z", 2f, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
        iTween.ScaleTo(image, iTween.Hash("x", 1.05f, "y", 1.05f, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
        iTween.MoveBy(image, iTween.Hash("y", 0.1f, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
    }

    /// <summary>
    /// Runs after the popup is in place. At 1 s the lion plays Flute, at 2.3 s the word clip set by
    /// OnAnimationComplete plays, and at 4.8 s the picture's Animator starts with the completion
    /// clip. Then the lion loop resumes and panel_Next slides from y -100 to world y -4.77 in 0.8
    /// s. 0.9 s later the next button starts pulsing.
    /// </summary>
    IEnumerator startaudio()
    {
        yield return new WaitForSeconds(1.0f);
        lionModel.StartCoroutine("Flute");
        yield return new WaitForSeconds(1.3f);
        if (Constants.SOUND_STATUS == 0)
        {
            AudioPlayer.PlayOneShotAudio(thisSource, clip_Letter);
        }
        yield return new WaitForSeconds(2.5f);
        transform.FindChild("CollectorPopup/LetterImage").GetComponent<Animator>().SetBool("startAnim", true);
        if (Constants.SOUND_STATUS == 0)
        {
            AudioPlayer.PlayOneShotAudio(thisSource, clip_TaskComplete);
        }
        pointingTimer = true;
        StartCoroutine("startPointingAnim");
        transform.FindChild("panel_Next").GetComponent<RectTransform>().anchoredPosition = new Vector2(-105, -100);
        iTween.MoveTo(transform.FindChild("panel_Next").gameObject, iTween.Hash("y", -4.77f, "time", 0.8f));
        yield return new WaitForSeconds(0.9f);
        GameObject nextBtn = transform.FindChild("panel_Next/btnFindNext").gameObject;
        StartCoroutine("nextAnim", nextBtn);
    }

    /// <summary>
    /// One pulse is four chained tweens to scales 1.25, 1, 1.15 and 1, at delays 0, 0.25, 0.5 and
    /// 0.85 s, ending at 1.15 s. The coroutine then waits 4 s and restarts itself by name, so the
    /// pulse repeats every 4 s until OnNextButtonPressed stops it.
    /// </summary>
    IEnumerator nextAnim(GameObject nxt)
    {
        iTween.ScaleTo(nxt, iTween.Hash("x", 1.25f, "y", 1.25f, "time", 0.25f, "easeType", iTween.EaseType.linear));
        iTween.ScaleTo(nxt, iTween.Hash("x", 1f, "y", 1f, "delay", 0.25f, "time", 0.25f, "easeType", iTween.EaseType.linear));
        iTween.ScaleTo(nxt, iTween.Hash("x", 1.15f, "y", 1.15f, "delay", 0.50f, "time", 0.35f, "easeType", iTween.EaseType.linear));
        iTween.ScaleTo(nxt, iTween.Hash("x", 1f, "y", 1f, "delay", 0.85f, "time", 0.30f, "easeType", iTween.EaseType.linear));
        yield return new WaitForSeconds(4.0f);
        StartCoroutine("nextAnim", nxt);
    }

    /// <summary>
    /// Handles a correct tap. The kept balloon goes to sibling index 3 and moves to x 0, y 3. Each
    /// other balloon plays the air sound, gets a burst particle at its position tinted by its
    /// sprite name, and is hidden 0.15 s later, with 0.05 s between balloons. The popup then swings
    /// to x 0, and on completion OnFindLetter is called with the kept balloon, which meanwhile
    /// shrinks to 0.55 and moves to (-2.7, 2.3). OnAnimationComplete fills the popup right away,
    /// during the 1 s swing, so clip_Letter is ready before startaudio plays it.
    /// </summary>
    IEnumerator RemainBalloon(string RightBalloon)
    {
        GameObject Right = transform.FindChild(RightBalloon).gameObject;
        Right.transform.SetSiblingIndex(3);
        iTween.MoveTo(Right, iTween.Hash("x", 0f, "y", 3f, "time", 0.8f));
        foreach (Transform t in transform)
        {
            if (t.name.Contains("balloon") && RightBalloon != t.name)
            {
                // 0 sound
                if (Constants.SOUND_STATUS == 0)
                {
                    AudioPlayer.PlayOneShotAudio(thisSource, clip_balloonair);
                }
                GameObject particle = (GameObject)Instantiate(Resources.Load("Particles/Blast_Balloon"));
                particle.transform.SetParent(transform);
                particle.transform.localPosition = t.localPosition;
                particle.transform.localScale = Vector3.one;
                // The sprite name is the number the balloon's sprite was loaded with from
                // Balloons/n; for example "2" gives a red burst.
                string balloonSprite = t.GetComponent<Image>().sprite.name;
                Transform target = particle.transform.FindChild("p-1");
                /*Blue-1
                Red-2
                Green-3
                Pink-4
                Brown-5*/

                if (balloonSprite == "1")
                {
                    target.GetComponent<ParticleSystem>().startColor = colorBlue;
                    // The child particle systems of p-1 get the same colour, so the whole burst
                    // matches.
                    foreach (Transform ptls in target)
                    {
                        ptls.GetComponent<ParticleSystem>().startColor = colorBlue;
                    }
                }
                else if (balloonSprite == "2")
                {
                    target.GetComponent<ParticleSystem>().startColor = colorRed;
                    foreach (Transform ptls in target)
                    {
                        ptls.GetComponent<ParticleSystem>().startColor = colorRed;
                    }
                }
                else if (balloonSprite == "3")
                {
                    target.GetComponent<ParticleSystem>().startColor = colorGreen;
                    foreach (Transform ptls in target)
                    {
                        ptls.GetComponent<ParticleSystem>().startColor = colorGreen;
                    }
                }
                else if (balloonSprite == "4")
                {
                    target.GetComponent<ParticleSystem>().startColor = colorPink;
                    foreach (Transform ptls in target)
                    {
                        ptls.GetComponent<ParticleSystem>().startColor = colorPink;
                    }
                }
                else if (balloonSprite == "5")
                {
                    target.GetComponent<ParticleSystem>().startColor = colorBrown;
                    foreach (Transform ptls in target)
                    {
                        ptls.GetComponent<ParticleSystem>().startColor = colorBrown;
                    }
                }

                yield return new WaitForSeconds(0.15f);
                t.gameObject.SetActive(false);
                yield return new WaitForSeconds(0.05f);
            }
        }

        yield return new WaitForSeconds(0.15f);
        // 0 sound
        if (Constants.SOUND_STATUS == 0)
        {
            AudioPlayer.PlayOneShotAudio(thisSource, clip_popup);
        }
        iTween.RotateTo(transform.FindChild("CollectorPopup").gameObject, iTween.Hash("x", 0f, "time", 1.0f, "oncomplete", "OnFindLetter", "oncompletetarget", gameObject, "oncompleteparams", Right, "easeType", iTween.EaseType.easeOutBack));

        iTween.ScaleTo(Right, iTween.Hash("x", 0.55f, "y", 0.55f, "time", 0.5f, "easeType", iTween.EaseType.linear));

        iTween.MoveTo(Right, iTween.Hash("x", -2.7f, "y", 2.3f, "time", 0.5f, "easeType", iTween.EaseType.linear));
        OnAnimationComplete();

        yield return new WaitForSeconds(0.3f);
        StartCoroutine("StuckBalloon", Right);
    }

    /// <summary>
    /// Removes a named popup child after 0.5 s. The child must exist under CollectorPopup, since
    /// the FindChild result is used directly.
    /// </summary>
    IEnumerator DestroyBalloon(string parentname)
    {
        yield return new WaitForSeconds(0.5f);
        Destroy(transform.FindChild("CollectorPopup/" + parentname).gameObject);
    }

    /// <summary>
    /// Fills the popup for the found letter. The first entry in XMLParser's letter list whose Name
    /// matches FoundLetterName supplies a comma-separated word list, and one of its first two words
    /// is picked. The word's index also names the sound, so B with index 1 loads LetterSound/B_1.
    /// The word supplies the header text from its second character on, the text position and the
    /// picture, loaded as ABC/ plus the word.
    /// </summary>
    private void OnAnimationComplete()
    {
        clsLetterInfo LetterInfo = XMLParser.XMLInst.lstLetterInfo.Where(t => t.Name == FoundLetterName).FirstOrDefault();
        String objectives = string.Empty;
        if (LetterInfo != null)
        {
            String[] objectiveList = LetterInfo.Objectives.Split(',');
            // Range with ints excludes the top value, so objectiveIndex is 0 or 1. Each Objectives
            // string needs at least two comma-separated words.
            int objectiveIndex = UnityEngine.Random.Range(0, 2);
            objectives = objectiveList[objectiveIndex];
            objIndex = objectiveIndex;

            clip_Letter = Resources.Load<AudioClip>("LetterSound/" + LetterToFind + "_" + objIndex); // override audio clip based on found letter
        }
        GameObject LetterSelected = transform.FindChild("CollectorPopup/LetterSelected").gameObject;
        LetterSelected.transform.FindChild("txtletter").GetComponent<Text>().text = FoundLetterName;
        LetterSelected.transform.FindChild("txtheader").GetComponent<Text>().text = objectives.Substring(1);

        // The text block shifts left with word length, 7 units per letter up to 7 letters and 11
        // per letter beyond that. So queen (5 letters) sits at x -35 and helicopter (10 letters)
        // at x -110.
        float xpos = objectives.Length * -7;
        if (objectives.Length > 7)
        {
            xpos = objectives.Length * -11;
        }
        LetterSelected.transform.localPosition = new Vector3(xpos, 455, -1);


        // The picture keeps its texture's pixel size through sizeDelta. The branches below then
        // place it by word, with (40, -175) as the final default.
        Sprite LetterSprite = Resources.Load<Sprite>("ABC/" + objectives);

        Vector2 spriteSize = new Vector2(LetterSprite.texture.width, LetterSprite.texture.height);
        transform.FindChild("CollectorPopup/LetterImage").GetComponent<RectTransform>().sizeDelta = spriteSize;
        transform.FindChild("CollectorPopup/LetterImage").GetComponent<Image>().sprite = LetterSprite;
        Vector3 imagePos = transform.FindChild("CollectorPopup/LetterImage").GetComponent<RectTransform>().anchoredPosition;
        // For unicorn, elephant, queen and zebra only x changes, and for pencil only y.
        // Helicopter, sun, rabbit and every other word set both.
        if (objectives == "unicorn")
        {
            transform.FindChild("CollectorPopup/LetterImage").GetComponent<RectTransform>().anchoredPosition = new Vector3(60, imagePos.y, imagePos.z);
        }
        else if (objectives == "elephant")
        {
            transform.FindChild("CollectorPopup/LetterImage").GetComponent<RectTransform>().anchoredPosition = new Vector3(55, imagePos.y, imagePos.z);
        }
        else if (objectives == "queen")
        {
            transform.FindChild("CollectorPopup/LetterImage").GetComponent<RectTransform>().anchoredPosition = new Vector3(40, imagePos.y, imagePos.z);
        }
        else if (objectives == "zebra")
        {
            transform.FindChild("CollectorPopup/LetterImage").GetComponent<RectTransform>().anchoredPosition = new Vector3(70, imagePos.y, imagePos.z);
        }
        else if (objectives == "pencil")
        {
            transform.FindChild("CollectorPopup/LetterImage").GetComponent<RectTransform>().anchoredPosition = new Vector3(imagePos.x, -130, imagePos.z);
        }
        else if (objectives == "helicopter")
        {
            transform.FindChild("CollectorPopup/LetterImage").GetComponent<RectTransform>().anchoredPosition = new Vector3(50, -100, imagePos.z);
        }
        else if (objectives == "sun")
        {
            transform.FindChild("CollectorPopup/LetterImage").GetComponent<RectTransform>().anchoredPosition = new Vector3(40, -175, imagePos.z);
        }
        else if (objectives == "rabbit")
        {
            transform.FindChild("CollectorPopup/LetterImage").GetComponent<RectTransform>().anchoredPosition = new Vector3(40, -175, imagePos.z);
        }
        else
        {
            transform.FindChild("CollectorPopup/LetterImage").GetComponent<RectTransform>().anchoredPosition = new Vector3(40, -175, imagePos.z);
        }
    }

    /// <summary>
    /// Lion idle loop. It waits 3 s, fires a random idle_tail or eye_blink trigger, then waits 4, 5
    /// or 6 s, because integer Range excludes 7. Finally it points, jumps or dances with equal
    /// chance, so each pass starts 7 to 9 s after the last.
    /// </summary>
    IEnumerator startPointingAnim()
    {
        Animator Lion_Anim = Lion.GetComponent<Animator>();
        while (true)
        {
            if (pointingTimer)
            {
                yield return new WaitForSeconds(3.0f);
                int idle_cnt = UnityEngine.Random.Range(0, 2);
                if (idle_cnt == 0)
                {
                    Lion_Anim.SetTrigger("idle_tail");
                }
                else if (idle_cnt == 1)
                {
                    Lion_Anim.SetTrigger("eye_blink");
                }
                yield return new WaitForSeconds(UnityEngine.Random.Range(4, 7));
                int lion_cnt = UnityEngine.Random.Range(0, 3);
                if (lion_cnt == 0)
                {
                    lionModel.Pointing();

                }
                else if (lion_cnt == 1)
                {
                    lionModel.Jump();
                }
                else
                {
                    lionModel.Dance();
                }
            }
        }
    }

    /// <summary>
    /// Pulses the title letter after 3 s through scales 1.25, 1, 1.15 and 1, each taking 0.25 s,
    /// over one second. It then restarts itself by name at once, so a new pulse begins every 3 s.
    /// </summary>
    IEnumerator letterAnim(GameObject titleLetter)
    {
        yield return new WaitForSeconds(3.0f);
        iTween.ScaleTo(titleLetter, iTween.Hash("x", 1.25f, "y", 1.25f, "time", 0.25f, "easeType", iTween.EaseType.linear));
        iTween.ScaleTo(titleLetter, iTween.Hash("x", 1f, "y", 1f, "delay", 0.25f, "time", 0.25f, "easeType", iTween.EaseType.linear));
        iTween.ScaleTo(titleLetter, iTween.Hash("x", 1.15f, "y", 1.15f, "delay", 0.5f, "time", 0.25f, "easeType", iTween.EaseType.linear));
        iTween.ScaleTo(titleLetter, iTween.Hash("x", 1f, "y", 1f, "delay", 0.75f, "time", 0.25f, "easeType", iTween.EaseType.linear));
        StartCoroutine("letterAnim", titleLetter);
    }

    /// <summary>
    /// Handles a balloon letter button. The argument is the letter object's name, such as Letter_3;
    /// its eighth character onward gives the balloon number, so the text is found at
    /// balloon3/Letter_3. Taps count only before a match and while touch is enabled. Every counted
    /// tap stops the lion loop, and only a wrong tap restarts it.
    /// </summary>
    public void OnLetterButtonPressed(string s_LetterName)
    {
        if((!isFound) && Constants.isTouchAvailable)
        {
            pointingTimer = false;
            StopCoroutine("startPointingAnim");
            string balloonNumber = s_LetterName.Substring(7);
            Text SelectedLetterText;
            GameObject SelectedLetterObject = transform.FindChild("balloon" + balloonNumber + "/" + s_LetterName).gameObject;
            SelectedLetterText = transform.FindChild("balloon" + balloonNumber + "/" + s_LetterName).GetComponent<Text>();
            // is found
            if (SelectedLetterText.text == LetterToFind)
            {
                SelectedLetterText.color = Color.yellow;
                FoundLetterName = SelectedLetterText.text;
                foreach (Transform t in transform)
                {
                    if (t.name != "CollectorPopup" && t.name != "btnFindClose" && t.name != "Title"
                        && t.name != SelectedLetterObject.name
                        && t.name != "btnFindNext" && t.name != "btnFindPrev"
                        && t.name.Contains("balloon"))
                    {
                        // The same seven-character cut on "balloon3" gives "3", so only the
                        // balloon holding the pressed letter matches balloonNumber; every other
                        // balloon takes the else branch.
                        if (t.name.Substring(7) == balloonNumber)
                        {
                            isFound = true;
                            // Removing the iTween component ends this balloon's bobbing before
                            // RemainBalloon moves it.
                            Destroy(t.GetComponent<iTween>());
                            StartCoroutine("RemainBalloon", t.name);
                            iTween.MoveBy(transform.FindChild("Title").gameObject, iTween.Hash("y", 5f, "time", 1f));
                        }
                        else
                        {
                            StopCoroutine("stopAnimator");
                        }
                    }
                }
                // 0 sound
                if (Constants.SOUND_STATUS == 0)
                {
                    AudioPlayer.PlayOneShotAudio(thisSource, clip_match);
                }
                // A screenshot is saved under Learning with the letter's name when GenerateReport
                // is 0.
                if (Constants.GenerateReport == 0)
                {
                    CaptureScreenshots.SaveScreenShot("Learning", SelectedLetterText.text);
                }
            }
            else // wrong balloon find
            {
                // Only one wrong balloon wobbles at a time. While isAnimStop is set, further wrong
                // taps only restart the lion loop.
                if (!isAnimStop)
                {
                    isAnimStop = true;
                    iTween.Stop(SelectedLetterObject.transform.parent.gameObject);
                    StartCoroutine("stopAnimator", SelectedLetterObject.transform.parent.gameObject);
                    // 0 sound
                    if (Constants.SOUND_STATUS == 0)
                    {
                        AudioPlayer.PlayOneShotAudio(thisSource, clip_try);
                    }
                    SelectedLetterText.color = Color.yellow;
                    lionModel.Telling_NO();
                }
                pointingTimer = true;
                StartCoroutine("startPointingAnim");
            }
        }
    }

    /// <summary>
    /// Wrong-tap wobble: adds an Animator running lettercontroller to the balloon, then after 1.5 s
    /// removes it, zeroes the rotation, turns the letter white again and clears isAnimStop. The
    /// letter Text must be the balloon's first child. Even-numbered balloons (2 and 4) return to
    /// local y -182 and bob toward world y -2.7. Odd ones return to y 63 and bob toward 0.8, each
    /// ping-pong taking 2 s per way. The balloon number comes from the balloon name's eighth
    /// character onward, as in OnLetterButtonPressed.
    /// </summary>
    IEnumerator stopAnimator(GameObject LetterParent)
    {
        string balloonNumber = LetterParent.transform.name.Substring(7);
        LetterParent.AddComponent<Animator>().runtimeAnimatorController = lettercontroller;
        yield return new WaitForSeconds(1.5f);
        Vector3 pos = LetterParent.transform.localPosition;
        LetterParent.transform.eulerAngles = new Vector3(0, 0, 0);
        Destroy(LetterParent.GetComponent<Animator>());
        isAnimStop = false;
        LetterParent.transform.GetChild(0).GetComponent<Text>().color = Color.white;
        if (int.Parse(balloonNumber) % 2 == 0)
        {
            LetterParent.transform.localPosition = new Vector3(pos.x, -182f, 0);
            iTween.MoveTo(LetterParent, iTween.Hash("y", -2.7f, "time", 2.0f, "easeType", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong));
        }
        else
        {
            LetterParent.transform.localPosition = new Vector3(pos.x, 63, 0);
            iTween.MoveTo(LetterParent, iTween.Hash("y", 0.8f, "time", 2.0f, "easeType", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong));
        }
    }

    #endregion

    #endregion
}
