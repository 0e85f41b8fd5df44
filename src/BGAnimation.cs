/*
 * Runs the short transition scene between screens. The lion plays one of three animations, chosen
 * in turn by a shared counter, with timed sound cues, while the background layers slide left. The
 * next screen is then slid in from the right: gameplay, find-letter, match-letter, or a sticker
 * screen whenever the launch count is a positive multiple of 3. Start hides the target screen and
 * then starts startAllRoutines before NextScreen. That order matters because startAllRoutines sets
 * TrigName, and NextScreen reads it to pick its delay. iTween completion callbacks come back to
 * this object's OnMatchLetter, OnFindLetter and OnFindLetterSticker, which forward to the revealed
 * screen.
 */
using UnityEngine;
using System.Collections;

public class BGAnimation : MonoBehaviour {
    public GameObject MainGamePlay;
    public GameObject MainGamePlayUI;
    public GameObject MatchLtrObj;
    /// <summary>
    /// Any value other than 0 or 2 takes the find-letter path in Start, but NextScreen reveals
    /// nothing for values outside 0 to 2.
    /// </summary>
    public int Location;    //0-GamePlay Screen, 1-Find The Letter Screen, 2-Match The Letter Screen
	public AudioClip clip_Rotate1;
	public AudioClip clip_Rotate2;
	public AudioClip clip_Rotate3;
	public AudioClip clip_Skate;
	public AudioClip clip_Spring1;
	public AudioClip clip_Spring2;
	public AudioClip clip_Spring3;
	private AudioSource thisSource;
	
    /// <summary>
    /// Set by startAllRoutines to the trigger it fired; NextScreen reads it to choose its wait, and
    /// startAnim reads it to reset that trigger.
    /// </summary>
    private string TrigName = string.Empty;
    /// <summary>
    /// Static, so it is computed once from the screen size when the class is first used and is not
    /// refreshed if the screen size later changes.
    /// </summary>
    public static float aspectRatio = ((float)(Screen.width) / (float)Screen.height);
	/// <summary>
	/// When true, Start leaves the target screens untouched and stopAllRoutines does not schedule
	/// startAnim.
	/// </summary>
	private bool isTest = false;

    private GameObject Grass1, Grass2, Grass3, Grass4, Land, Trees;

    void Awake()
    {
        GameObject lionIns = transform.FindChild("Lion").gameObject;
        // For example, 1024x768 gives 1.333 and the lion is moved to a fixed local position; a
        // 16:9 screen gives 1.78 and keeps the scene's placement.
        if (BGAnimation.aspectRatio < 1.5f)
        {
            lionIns.transform.localPosition = new Vector3(-318f, 178f, -340f);
        }
    }
    // Use this for initialization
    void Start () {

		// The AudioSource must be on this same object; every audio coroutine below plays through
		// it.
		thisSource = GetComponent<AudioSource> ();	
        Constants.isTouchAvailable = false;

        Grass1 = transform.FindChild("BG1/Grass1").gameObject;
        Grass2 = transform.FindChild("BG1/Grass2").gameObject;
        Grass3 = transform.FindChild("BG1/Grass3").gameObject;
        Grass4 = transform.FindChild("BG1/Grass4").gameObject;
        Land = transform.FindChild("BG1/Land").gameObject;
        Trees = transform.FindChild("BG1/Trees").gameObject;

        if (isTest == false)
        {           
            if (Location == 0)  //GamePlayScene
            {
                // GameObject.Find only returns active objects, so both references are fetched
                // before being deactivated and then kept for NextScreen and OnDisable.
                MainGamePlay = GameObject.Find("GamePlay");
                MainGamePlayUI = GameObject.Find("GamePlayUI");
                MainGamePlayUI.SetActive(false);
                MainGamePlay.SetActive(false);

                StackManager.Instance.HideAllBG(false);
            }
            else if (Location == 2)     // MatchTheLetter Scene
            {
                // Transform.FindChild also finds inactive children, so the screen under the canvas
                // is located by path even if it is already hidden.
                MatchLtrObj = GameObject.Find("Maincanvas").transform.FindChild("MatchLetter").gameObject;
                MatchLtrObj.SetActive(false);                

                StackManager.Instance.HideAllBG(false);
            }
            else        //FindLetter Scene
            {
                MatchLtrObj = GameObject.Find("Maincanvas").transform.FindChild("FindLetter").gameObject;
                MatchLtrObj.SetActive(false);
                
                StackManager.Instance.HideAllBG(false);
            }
        }        
        
        // startAllRoutines runs synchronously up to its first yield and sets TrigName first, so
        // TrigName is already set when NextScreen branches on it.
        StartCoroutine(startAllRoutines());
        StartCoroutine(NextScreen());
	}

    IEnumerator NextScreen()
    {
        GameObject ObjInst;

        if (Location == 1)   //  FindTheLetter Scene
        {
            bool isForSticker = false;
            // True for launch counts of 3, 6 or 9; a count of 0 passes the modulo test but fails
            // the first check.
            if (Constants.StickerScreenLaunch > 0 && (Constants.StickerScreenLaunch % 3) == 0)
            {
                isForSticker = true;
                // The spawned sticker screen has its Background child hidden and is itself
                // deactivated, so it stays invisible until the wait below ends.
                ObjInst = StackManager.SpawnObjectFromResource("UIPrefeb", "StickerScreen", true);

                ObjInst.transform.FindChild("Background").gameObject.SetActive(false);
                ObjInst.SetActive(false);
                ObjInst.GetComponent<StickerCollection>().Location = "Find";

            }
            else
            {
                ObjInst = MatchLtrObj;
                ObjInst.GetComponent<FindLetter>().Location = "BGAnim";
            }

            // The lion_fly branch of startAllRoutines starts the layer tweens 1.33s later than the
            // other triggers do, and this screen waits 2.9s instead of 1.6s.
            if (TrigName == "lion_fly")
            {
                yield return new WaitForSeconds(2.9f);
            }
            else
            {
                yield return new WaitForSeconds(1.6f);
            }

            ObjInst.SetActive(true);
            if (isForSticker)
            {
                // MoveFrom jumps the object to x = 12 and tweens it back to its current position
                // over 1.5s, then calls the named method on this object.
                iTween.MoveFrom(ObjInst, iTween.Hash("x", 12, "time", 1.5f, "easetype", iTween.EaseType.linear, "oncomplete", "OnFindLetterSticker", "oncompletetarget", this.gameObject));
            }else
            {
                iTween.MoveFrom(ObjInst, iTween.Hash("x", 12, "time", 1.5f, "easetype", iTween.EaseType.linear, "oncomplete", "OnFindLetter", "oncompletetarget", this.gameObject));
                // In this path the collect popup is set right away; in the sticker path,
                // OnFindLetterSticker sets it only after the slide ends.
                MatchLtrObj.GetComponent<FindLetter>().SetCollectPopup();
            }
           
		}
		else if(Location == 2)	//MatchTheLetter
		{
            bool isForSticker = false;
            if (Constants.StickerScreenLaunch > 0 && (Constants.StickerScreenLaunch % 3) == 0)
            {
                isForSticker = true;

                ObjInst = StackManager.SpawnObjectFromResource("UIPrefeb", "StickerScreen", true);

                ObjInst.transform.FindChild("Background").gameObject.SetActive(false);
                ObjInst.SetActive(false);
                ObjInst.GetComponent<StickerCollection>().Location = "Match";

            }
            else
            {
                ObjInst = MatchLtrObj;
                ObjInst.GetComponent<MatchLetter>().Location = "BGAnim";
            }

            if (TrigName == "lion_fly")
            {
                yield return new WaitForSeconds(2.9f);
            }
            else
            {
                yield return new WaitForSeconds(1.6f);
            }

            ObjInst.SetActive(true);
            if (isForSticker)
            {
                // In the match path the sticker screen gets no completion callback.
                iTween.MoveFrom(ObjInst, iTween.Hash("x", 12, "time", 1.5f, "easetype", iTween.EaseType.linear));
                
            }
            else
            {
                iTween.MoveFrom(ObjInst, iTween.Hash("x", 12, "time", 1.5f, "easetype", iTween.EaseType.linear, "oncomplete", "OnMatchLetter", "oncompletetarget", this.gameObject));
                // Stopping by name only affects a coroutine the MatchLetter component started with
                // the string overload.
                ObjInst.GetComponent<MatchLetter>().StopCoroutine("taskCompleted");

                // Half a second into the 1.5s slide, all six letter objects are returned to unit
                // scale.
                yield return new WaitForSeconds(0.5f);
                ObjInst.transform.FindChild("LetterU_1").GetComponent<RectTransform>().localScale = Vector3.one;
                ObjInst.transform.FindChild("LetterU_2").GetComponent<RectTransform>().localScale = Vector3.one;
                ObjInst.transform.FindChild("LetterU_3").GetComponent<RectTransform>().localScale = Vector3.one;

                ObjInst.transform.FindChild("LetterL_1").GetComponent<RectTransform>().localScale = Vector3.one;
                ObjInst.transform.FindChild("LetterL_2").GetComponent<RectTransform>().localScale = Vector3.one;
                ObjInst.transform.FindChild("LetterL_3").GetComponent<RectTransform>().localScale = Vector3.one;
                
            }
            
		}
		else if(Location == 0)	//GameStartScene
		{
            // In the sticker path MainGamePlay and MainGamePlayUI stay inactive; OnDisable is what
            // turns them back on.
            if (Constants.StickerScreenLaunch > 0 && (Constants.StickerScreenLaunch % 3) == 0)
            {                
                GameObject stickerScreen = StackManager.SpawnObjectFromResource("UIPrefeb", "StickerScreen", true);                
                stickerScreen.transform.FindChild("Background").gameObject.SetActive(false);
                stickerScreen.SetActive(false);
                stickerScreen.GetComponent<StickerCollection>().Location = "Gameplay";

                // With lion_fly, the screen waits 2.9s and slides for 1.5s, ending at 4.4s;
                // otherwise it waits 2.1s and slides for 1s, ending at 3.1s.
                if (TrigName == "lion_fly")
                {
                    yield return new WaitForSeconds(2.9f);
                    iTween.MoveFrom(stickerScreen, iTween.Hash("x", 12, "time", 1.5f, "easetype", iTween.EaseType.linear));
                }
                else
                {
                    yield return new WaitForSeconds(2.1f);
                    iTween.MoveFrom(stickerScreen, iTween.Hash("x", 12, "time", 1f, "easetype", iTween.EaseType.linear));
                }
                
                stickerScreen.SetActive(true);
                
            }
            else
            {
                if (TrigName == "lion_fly")
                {
                    yield return new WaitForSeconds(2.9f);
                }
                else
                {
                    yield return new WaitForSeconds(1.6f);
                }

                // Both objects are activated before EnableOnNext runs and before their children
                // are looked up and hidden.
                MainGamePlay.SetActive(true);
                MainGamePlayUI.SetActive(true);
                MainGamePlay.GetComponent<DrawLineTest1>().EnableOnNext();
                MainGamePlay.transform.FindChild("Lion").gameObject.SetActive(false);
                MainGamePlay.transform.FindChild("Hand").gameObject.SetActive(false);
                // Moves this object to position 1 among its siblings, which changes where it sits
                // in the parent's draw order relative to the gameplay objects.
                this.transform.SetSiblingIndex(1);
                iTween.MoveFrom(MainGamePlay, iTween.Hash("x", 12, "time", 1.5f, "easetype", iTween.EaseType.linear));
            }
		}

    }

    /// <summary>
    /// Called by iTween by name through oncompletetarget; MatchLtrObj must hold the screen found in
    /// Start.
    /// </summary>
    void OnMatchLetter()
    {
        MatchLtrObj.GetComponent<MatchLetter>().OnBGAnimComplete();
    }

    void OnFindLetter()
    {
        MatchLtrObj.GetComponent<FindLetter>().OnBGAnimComplete();
    }

    void OnFindLetterSticker()
    {
        MatchLtrObj.GetComponent<FindLetter>().SetCollectPopup();
    }
    /// <summary>
    /// With sound status 0, Rotate1 plays at 0.3s, Rotate3 and Rotate2 together at 1.3s, and
    /// Rotate1 again at 4.3s. Each step re-checks the status, and if the status is not 0 the first
    /// 0.3s wait is skipped too.
    /// </summary>
    IEnumerator RoundJumpAudio()
    {
		
		 if(Constants.SOUND_STATUS == 0)
			{   
				yield return new WaitForSeconds (0.3f);
				AudioPlayer.PlayOneShotAudio(thisSource, this.clip_Rotate1);
			}
		yield return new WaitForSeconds (1);
		 if(Constants.SOUND_STATUS == 0)
				{
					AudioPlayer.PlayOneShotAudio(thisSource, this.clip_Rotate3);
					AudioPlayer.PlayOneShotAudio(thisSource, this.clip_Rotate2);
				}

		yield return new WaitForSeconds (3);
		if(Constants.SOUND_STATUS == 0)
			{
				AudioPlayer.PlayOneShotAudio(thisSource, this.clip_Rotate1);	
			}

		
    }
	/// <summary>
	/// Spring clips play at 0.5s, 1.0s and 1.8s; the tail reset at 2.5s happens whether or not
	/// sound is on.
	/// </summary>
	IEnumerator SpringJumpAudio()
    {
        yield return new WaitForSeconds(0.5f);
		if(Constants.SOUND_STATUS == 0)
				{
					AudioPlayer.PlayOneShotAudio(thisSource,this.clip_Spring1);
				}

		
        yield return new WaitForSeconds(0.5f);
		if(Constants.SOUND_STATUS == 0)
				{
					AudioPlayer.PlayOneShotAudio(thisSource,this.clip_Spring2);
				}

		
        yield return new WaitForSeconds(0.8f);
		if(Constants.SOUND_STATUS == 0)
				{
					AudioPlayer.PlayOneShotAudio(thisSource,this.clip_Spring3);
				}

		
        yield return new WaitForSeconds(0.7f);
        // Resets the lion's tail joint scale after the run animation, regardless of what the
        // animation left it at.
        transform.FindChild("Lion/pelvis/tail  joint").localScale = Vector3.one;
    
	}
    public IEnumerator startAllRoutines()
    {
		// LionCnt selects the animation: 0 is the skate trigger, 1 is happy_run, and any other
		// value is lion_fly.
		if (Constants.LionCnt == 0)
		{
			transform.FindChild("Lion").GetComponent<Animator>().SetTrigger("sket");
            StartCoroutine("SketAudio");
			TrigName="sket";
			// A zero-second wait still yields, so in this branch the layer coroutines start on a
			// later frame.
			yield return new WaitForSeconds (0f);
		}
		else if (Constants.LionCnt == 1)
		{
			transform.FindChild("Lion").GetComponent<Animator>().SetTrigger ("happy_run");
            StartCoroutine("SpringJumpAudio");
			TrigName="happy_run";
		}
		else
		{
			transform.FindChild("Lion").GetComponent<Animator>().SetTrigger("lion_fly");
            StartCoroutine("RoundJumpAudio");
			TrigName="lion_fly";	
			yield return new WaitForSeconds (1.33f);
		}
		

        // Started by string name so that stopAllRoutines can stop them by the same names.
        StartCoroutine("Grass1Anim");
        StartCoroutine("Grass2Anim");
        StartCoroutine("Grass3Anim");
        StartCoroutine("Grass4Anim");
        StartCoroutine("LandAnim");
        StartCoroutine("TreesAnim");

		// Advances the shared counter through 0, 1, 2 and back to 0, so each visit to this scene
		// plays the next animation.
		if(Constants.LionCnt<2){
			Constants.LionCnt++;
		}
		else
		{
			Constants.LionCnt =0;
		}
    }

	 IEnumerator SketAudio()
            {
                // PlayOneShotAudio also checks AudioPlayer.canPlaySound, so both flags must allow
                // sound.
                if(Constants.SOUND_STATUS == 0)
                {
                    AudioPlayer.PlayOneShotAudio(thisSource,this.clip_Skate);
                    yield return new WaitForSeconds(3f);
                }

            }

    /// <summary>
    /// Waits three seconds and then clears the current lion trigger through startAnim.
    /// </summary>
    IEnumerator ChangeScreen()
    {
        yield return new WaitForSeconds(3);
        startAnim();
    }

    void stopAllRoutines()
    {
        if (isTest == false)
        {
            // Clears the lion trigger 1.1s later through Invoke, separately from the coroutines
            // stopped below.
            Invoke("startAnim", 1.1f);
        }

        StopCoroutine("Grass1Anim");
        StopCoroutine("Grass2Anim");
        StopCoroutine("Grass3Anim");
        StopCoroutine("Grass4Anim");
        StopCoroutine("LandAnim");
        StopCoroutine("TreesAnim");
    }

    IEnumerator Grass1Anim()
    {
        yield return new WaitForSeconds(0f);
        
        // MoveBy shifts the object in world units relative to where it starts, unlike the UI
        // layers below, which tween their anchored x.
        iTween.MoveBy(Grass1, iTween.Hash("x", -14.6875f, "time", 2.85f, "easeType", iTween.EaseType.linear));
    }

    IEnumerator LandAnim()
    {
        yield return new WaitForSeconds(0f);
        
        Vector2 pos = Land.GetComponent<RectTransform>().anchoredPosition;
        // Tweens a float from the current anchored x to 1024 less over 2.8s, which is about 366
        // units per second. With ignoretimescale it keeps moving even when Time.timeScale is 0.
        iTween.ValueTo(Land, iTween.Hash("from", pos.x, "to", pos.x - (1024f * 1), "time", 2.8f, "easetype", "linear", "onupdate", "OnLandMove", "onupdatetarget", this.gameObject, "ignoretimescale", true));
    }

    private void OnLandMove(float pos)
    {
        // Only x is replaced; y is re-read so any vertical placement is kept.
        Land.GetComponent<RectTransform>().anchoredPosition = new Vector2(pos, Land.GetComponent<RectTransform>().anchoredPosition.y);
    }

    IEnumerator Grass2Anim()
    {
        yield return new WaitForSeconds(0f);
        
        iTween.MoveBy(Grass2, iTween.Hash("x", -15.625f, "time", 3.05f, "easeType", iTween.EaseType.linear));
    }

    IEnumerator Grass3Anim()
    {
        yield return new WaitForSeconds(0f);
        
        Vector2 pos = Grass3.GetComponent<RectTransform>().anchoredPosition;
        // Covers the same 1024 as Land, but over 3.1s, so this layer moves about 330 units per
        // second against Land's 366.
        iTween.ValueTo(Grass3, iTween.Hash("from", pos.x, "to", pos.x - (1024 * 1), "time", 3.1f, "easetype", "linear", "onupdate", "OnGrass3Move", "onupdatetarget", this.gameObject, "ignoretimescale", true));
    }

    private void OnGrass3Move(float pos)
    {
        Grass3.GetComponent<RectTransform>().anchoredPosition = new Vector2(pos, Grass3.GetComponent<RectTransform>().anchoredPosition.y);
    }

    IEnumerator Grass4Anim()
    {
        yield return new WaitForSeconds(0f);
        
        Vector2 pos = Grass4.GetComponent<RectTransform>().anchoredPosition;
        // 3.2s for 1024 units gives 320 units per second, the slowest of the anchored layers.
        iTween.ValueTo(Grass4, iTween.Hash("from", pos.x, "to", pos.x - (1024f * 1), "time", 3.2f, "easetype", "linear", "onupdate", "OnGrass4Move", "onupdatetarget", this.gameObject, "ignoretimescale", true));
    }

    private void OnGrass4Move(float pos)
    {
        Grass4.GetComponent<RectTransform>().anchoredPosition = new Vector2(pos, Grass4.GetComponent<RectTransform>().anchoredPosition.y);
    }
    IEnumerator TreesAnim()
    {
        yield return new WaitForSeconds(0f);
        
        // The trees move their own distance over 3s, so they do not keep pace with any grass
        // layer.
        iTween.MoveBy(Trees, iTween.Hash("x", -17.03125f, "time", 3f, "easeType", iTween.EaseType.linear));
    }
    void startAnim()
    {
        // Clears the trigger if the Animator has not consumed it yet, so it cannot fire on a later
        // transition.
        transform.FindChild("Lion").GetComponent<Animator>().ResetTrigger(TrigName);

    }

    /// <summary>
    /// Reactivates the gameplay objects, which only the gameplay transition (Location 0) hid.
    /// </summary>
    void OnDisable()
    {
        // The gameplay references are only assigned in Start for Location 0, so returning early
        // keeps other locations from touching unassigned fields.
        if (Location != 0) return;
        MainGamePlayUI.SetActive(true);
        MainGamePlay.SetActive(true);
    }
}
