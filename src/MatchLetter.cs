/*
 * Runs one letter-matching round: three top balloons show letters from XMLParser's list and three
 * bottom balloons show the same letters lower-cased in shuffled order, and the player drags a line
 * from a balloon to its partner. Start, and afterNext for later rounds, build a round through
 * setBalloons and SetMatchLetter; playTitle later turns on touch, the lion and the close button.
 * The letter callbacks share drag state (finger_ID, draggedLetter, LetterName, LastEnteredLetter,
 * EndPoint). A press opens a drag, each drag frame redraws the line through DrawALine, pointer
 * entry records the target, and LetterMatchDone either pairs the balloons or snaps the dragged one
 * back. Each match raises matchCount; playFlute gives the three matches three different lion
 * reactions and then loops a win animation until OnNextButtonPressed starts the next round.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MatchLetter : MonoBehaviour
{

    /// <summary>
    /// LetterName holds the balloon where the current or latest drag started. LastEnteredLetter
    /// holds the balloon the pointer last entered while dragging; it is emptied on pointer exit and
    /// after every decided drop, so an empty value means the release landed on no target.
    /// </summary>
    private string LetterName = string.Empty, LastEnteredLetter = string.Empty;
    /// <summary>
    /// isBalloonBlow lets the grow-and-star effect in DrawALine fire once per drag, and
    /// LetterMatchDone clears it. letterMatched is raised by PutStarParticleOnAnother when a drag
    /// reaches a partner, which stops OnLetterDragged from moving the line and makes OnLetterUped
    /// skip its own check; the next ended touch lowers it again.
    /// </summary>
    private bool isBalloonBlow = false, letterMatched = false;
    /// <summary>
    /// Names of balloons matched this round; each match adds both names of the pair. Presses on a
    /// listed name are ignored, and LetterMatchDone neither pairs nor snaps back a listed balloon.
    /// </summary>
    private List<string> MatchedLetters;

    /// <summary>
    /// pointingTimer is true while no drag is in progress: OnLetterButtonPressed clears it and
    /// stops the idle loop, and LetterMatchDone sets it back before restarting startPointingAnim.
    /// </summary>
    private bool lineRenderUsed = true, pointingTimer = true;


	/// <summary>
	/// Any value other than "Main" switches Start to the other timing (balloons after 0.1 s, title
	/// after 2.5 s). OnDisable puts it back to "Main", so each activation starts from the Main
	/// timing unless it is set again.
	/// </summary>
	public string Location = "Main";

    public AudioClip clip_BalloonBlow, clip_BalloonRelease, clip_BalloonPop, clip_Letter, clip_TaskComplete, clip_Title;

    /// <summary>
    /// Tints for the pop burst in LetterMatchDone, chosen by the balloon sprite's name: "1" blue,
    /// "2" red, "3" green, "4" pink, "5" brown. An alpha of 200 out of 255 leaves the burst
    /// slightly see-through.
    /// </summary>
    Color32 colorBlue = new Color32(28, 130, 255, 200);
    Color32 colorRed = new Color32(254, 55, 55, 200);
    Color32 colorGreen = new Color32(0, 154, 46, 200);
    Color32 colorPink = new Color32(254, 55, 255, 200);
    Color32 colorBrown = new Color32(101, 52, 0, 200);

    /// <summary>
    /// Put on a finished line's renderer material once its pair is matched, in place of the
    /// animated SpriteSheet look the line has while dragging.
    /// </summary>
    public Texture2D changeTexture;

    /// <summary>
    /// draggedLetter and finger_ID together own the active drag: empty and -1 mean no drag, and
    /// OnLetterButtonPressed only opens a new drag in that state. matchCount counts completed pairs
    /// in this round, 0 to 3, and drives playFlute.
    /// </summary>
    string draggedLetter = string.Empty;
    int finger_ID = -1;
    int matchCount = 0;

	/// <summary>
	/// A static initializer, so the ratio is read once, before the class is first used, and not
	/// again. Below 1.5 (for example a 4:3 screen at 1.33) the lion takes the first of its two
	/// positions; a 16:9 screen at 1.78 takes the second.
	/// </summary>
	public static float aspectRatio = (float)Screen.width / (float)Screen.height;

    public Sprite RightLetter;

    /// <summary>
    /// Drives the lion's reactions (Pointing, Jump, Dance, Clap, Telling_NO) on the instance
    /// created in Start or afterNext.
    /// </summary>
    LionAnimModel lionModel;
    /// <summary>
    /// HelpLine is the one-time hint line from SetHint, and HelpLowerLetter names the bottom
    /// balloon it points to; LetterMatchDone destroys the line once the hinted pair is matched.
    /// </summary>
    GameObject closeBtn, HelpLine;
    string HelpLowerLetter;

    /// <summary>
    /// Reaction indices (0 clap, 1 jump, 2 flute) used for the first and second match, so playFlute
    /// can give the third match the one still unused.
    /// </summary>
    int firstReaction, secondReaction;

    /// <summary>
    /// Cached balloon objects; afterNext looks them up again by name before a new round uses them.
    /// </summary>
    GameObject upper1, upper2, upper3, lower1, lower2, lower3;
    GameObject lion;
    AudioSource thisSource;

    /// <summary>
    /// EndPoint is the latest drag position in world space, read by DrawALine for the line's end
    /// and by LetterMatchDone for its y thresholds.
    /// </summary>
    Vector3 StartPoint, EndPoint;
    /// <summary>
    /// True from a press until LetterMatchDone; OnLetterDragged and OnLetterPointerEntered act only
    /// while it is set.
    /// </summary>
    bool isMousepressed;
    /// <summary>
    /// lastDistance and dragFrame track the pointer's distance from the start balloon's slot across
    /// drag frames; DrawALine uses them to tell moving away from moving back.
    /// </summary>
    float lastDistance;
    int dragFrame;


    void Start()
    {
        thisSource = GetComponent<AudioSource>();
        // Touch stays off until playTitle runs, so no drag can start while the balloons are hidden
        // or the title is playing.
        Constants.isTouchAvailable = false;
        upper1 = transform.FindChild("LetterU_1").gameObject;
        upper2 = transform.FindChild("LetterU_2").gameObject;
        upper3 = transform.FindChild("LetterU_3").gameObject;
        lower1 = transform.FindChild("LetterL_1").gameObject;
        lower2 = transform.FindChild("LetterL_2").gameObject;
        lower3 = transform.FindChild("LetterL_3").gameObject;
        StackManager.Push(gameObject);

        MatchedLetters = new List<string>();

        // Sprites and letters are assigned first; the loop below then hides every balloon until
        // EnableBalloon shows them.
        setBalloons();
        SetMatchLetter();
        // Counts rounds; OnDisable wraps it back to 0 once it passes 3, and OnCloseButtonPressed
        // sets it to 0 at once.
        Constants.StickerScreenLaunch++;

        StackManager.Instance.ShowGameBG(true);
        // Each child whose name contains "Letter" is a balloon slot; its Canvas and object are
        // turned off here and back on by EnableBalloon.
        foreach (Transform letters in transform)
        {
            if (letters.name.Contains("Letter"))
            {
                letters.GetComponent<Canvas>().enabled = false;
				letters.gameObject.SetActive(false);
            }
        }
        // Main: balloons appear after 0.6 s and the title after 0.3 s. Otherwise balloons appear
        // after 0.1 s and the title after 2.5 s. The subtractions evaluate to those delays.
        if (Location == "Main")
        {
            Invoke("EnableBalloon", 1.3f - 0.7f);
            Invoke("playTitle", 0.3f);
        }
        else
        {
            Invoke("EnableBalloon", 1.1f - 1f);
            Invoke("playTitle", 2.5f);
        }
        // The lion starts inactive and only playTitle shows it; the name "LionModel" is how
        // OnNextButtonPressed finds and destroys it.
        lion = (GameObject)Instantiate(Resources.Load("Animation/newLion"));
        lion.transform.name = "LionModel";
        lion.transform.SetParent(transform);
        lion.transform.localScale = new Vector3(64, 64, 64);
		if (aspectRatio < 1.5f) {
			lion.transform.localPosition = new Vector3 (-318, -200, -240);
		} else {
			lion.transform.localPosition = new Vector3 (-340, -200, -36);
		}

        lion.SetActive(false);

        lionModel = lion.GetComponent<LionAnimModel>();
        // Started by name so that StopCoroutine("startPointingAnim") in OnLetterButtonPressed can
        // stop it.
        StartCoroutine("startPointingAnim");
		GameObject.Find ("SoundObj").GetComponent<AudioSource> ().volume = 0.3f;
    }
    /// <summary>
    /// Gives each slot a balloon sprite named "1" to "5". Only draws not seen before are kept,
    /// filling LetterU_1..3 and then LetterL_1..2 with five different sprites. A sixth new value
    /// can never come up, so once five are placed the method picks LetterL_3's sprite separately,
    /// unlike LetterL_2's, and leaves through the break.
    /// </summary>
    private void setBalloons()
    {
        List<int> countList = new List<int>();
        int slotNumber = 0;
        string transformName = "LetterU_";
        while (countList.Count < 6)
        {
            // Range on ints excludes the upper bound, so the values are 1 to 5.
            int balloonCount = UnityEngine.Random.Range(1, 6);
            if (!countList.Contains(balloonCount))
            {
                countList.Add(balloonCount);
                slotNumber++;
                transform.FindChild(transformName + slotNumber).GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Balloons/" + balloonCount.ToString());
                // After the third distinct value the slot counter restarts and the names switch to
                // the bottom row.
                if (countList.Count % 3 == 0)
                {
                    slotNumber = 0;
                    transformName = "LetterL_";
                }
            }
            // Checked on every pass. The count reaches 5 only on the pass that places the fifth
            // sprite in LetterL_2, so balloonCount here is LetterL_2's value.
            if (countList.Count == 5)
            {
                int balloon = UnityEngine.Random.Range(1, 6);
                // A fresh draw is used if it differs from LetterL_2's value; otherwise it is
                // shifted (1 becomes 2, and 4 becomes 3, for example), so the sixth balloon never
                // repeats its neighbour.
                if (balloon != balloonCount)
                {
                    balloonCount = balloon;
                }
                else
                {
                    if (balloon == 1)
                    {
                        balloonCount = 2;
                    }
                    else
                    {
                        balloonCount--;
                    }
                }
                transform.FindChild(transformName + 3).GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Balloons/" + balloonCount.ToString());
                break;
            }
        }

    }
    /// <summary>
    /// Runs after the delay set in Start or OnBGAnimComplete. It shows the lion, turns on touch,
    /// hides the background's own lion so only one appears, and spawns the close button tagged with
    /// Location "Match".
    /// </summary>
    void playTitle()
    {
        // Clips play only when SOUND_STATUS is 0, the same gate used for the other clips here.
        if (Constants.SOUND_STATUS == 0)
        {
            AudioPlayer.PlayOneShotAudio(thisSource,  clip_Title);
        }
        lion.SetActive(true);
        Constants.isTouchAvailable = true;
        if (GameObject.Find("GamePlayBG"))
        {
            GameObject.Find("GamePlayBG/Lion").SetActive(false);
        }
        closeBtn = StackManager.SpawnObjectFromResource("UIPrefeb", "GameplayClose", true);
        closeBtn.GetComponent<CloseAnim>().Location = "Match";
    }
    /// <summary>
    /// Undoes the hiding done in Start and OnCloseButtonPressed by turning each balloon slot's
    /// Canvas and object back on.
    /// </summary>
    void EnableBalloon()
    {
        foreach (Transform letters in transform)
        {
            if (letters.name.Contains("Letter"))
            {
                letters.GetComponent<Canvas>().enabled = true;
				letters.gameObject.SetActive(true);  
            }
        }
    }

    /// <summary>
    /// Clears the letter recorded on StackManager as held, resets Location to "Main" and wraps the
    /// round counter to 0 once it passes 3, for example after a fourth round. Unused assets are
    /// then released, since each round loads sprites, clips and prefabs from Resources.
    /// </summary>
    void OnDisable()
    {
        StackManager.Instance.match_Letter = string.Empty;
        Location = "Main";
        if (Constants.StickerScreenLaunch > 3)
        {
            Constants.StickerScreenLaunch = 0;
        }
        StackManager.Instance.ShowGameBG(false);
        Resources.UnloadUnusedAssets();
    }


    /// <summary>
    /// Builds the result by taking a random remaining element out of input, one at a time, so each
    /// element appears exactly once. The caller's list ends up empty; SetMatchLetter uses only the
    /// returned list. Example: [a, b, c] drawn in the order b, a, c returns [c, a, b] after the
    /// reverse.
    /// </summary>
    public List<string> shuffle(List<string> input)
    {
        List<string> shuffled = new List<string>();
        System.Random rng = new System.Random();

        while (input.Count > 0)
        {
            int num = rng.Next(0, input.Count);
            shuffled.Add(input[num]);
            input.RemoveAt(num);
        }

        input.Clear();
        input = null;
        rng = null;
        shuffled.Reverse();
        return shuffled;
    }
    /// <summary>
    /// Picks three different indices into the letter list. The letters go to the top balloons as
    /// stored and, lower-cased and shuffled, to the bottom balloons, so each top balloon has its
    /// partner at a random place below. It then starts the endless bobbing and, on the first play
    /// ever, the hint.
    /// </summary>
    void SetMatchLetter()
    {
        List<string> list = new List<string>();
        int letterU1 = UnityEngine.Random.Range(0, XMLParser.XMLInst.LetterList.Count);
        int letterU2 = UnityEngine.Random.Range(0, XMLParser.XMLInst.LetterList.Count);
        // On a collision the second index becomes the first index not equal to it. With both at 0
        // it becomes 1, and with both at 4 it becomes 0. The list needs at least two entries.
        if (letterU1 == letterU2)
        {
            for (int i = 0; i < XMLParser.XMLInst.LetterList.Count; i++)
            {
                if (i != letterU2)
                {
                    letterU2 = i;
                    break;
                }
            }
        }
        // The third index gets the same treatment: if it collides, it becomes the first index
        // equal to neither earlier one, so with 0 and 1 taken it becomes 2. Three distinct letters
        // need at least three entries.
        int letterU3 = UnityEngine.Random.Range(0, XMLParser.XMLInst.LetterList.Count);
        if (letterU1 == letterU3 || letterU2 == letterU3)
        {
            for (int i = 0; i < XMLParser.XMLInst.LetterList.Count; i++)
            {
                if (i != letterU1 && i != letterU2)
                {
                    letterU3 = i;
                    break;
                }
            }
        }
        upper1.transform.FindChild("Letter").GetComponent<Text>().text = XMLParser.XMLInst.LetterList[letterU1];
        upper2.transform.FindChild("Letter").GetComponent<Text>().text = XMLParser.XMLInst.LetterList[letterU2];
        upper3.transform.FindChild("Letter").GetComponent<Text>().text = XMLParser.XMLInst.LetterList[letterU3];
        // The bottom row gets lower-cased copies; matching later compares the shown texts through
        // ToUpper and ToLower.
        list.Add(XMLParser.XMLInst.LetterList[letterU1].ToLower());
        list.Add(XMLParser.XMLInst.LetterList[letterU2].ToLower());
        list.Add(XMLParser.XMLInst.LetterList[letterU3].ToLower());
        // shuffle returns a new list and empties the old one, so list must take the returned
        // value.
        list = shuffle(list);
        lower1.transform.FindChild("Letter").GetComponent<Text>().text = list[0];
        lower2.transform.FindChild("Letter").GetComponent<Text>().text = list[1];
        lower3.transform.FindChild("Letter").GetComponent<Text>().text = list[2];
        // Top balloons bob upward by 0.4 to 0.55 units and back and bottom balloons bob downward
        // by 0.45 to 0.55, each at its own random speed. BalloonItween restarts the same motion
        // after a failed drop.
        iTween.MoveBy(upper1, iTween.Hash("y", UnityEngine.Random.Range(0.4f, 0.55f), "time", UnityEngine.Random.Range(1.5f, 2f), "easeType", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong));
        iTween.MoveBy(upper2, iTween.Hash("y", UnityEngine.Random.Range(0.4f, 0.55f), "time", UnityEngine.Random.Range(1.5f, 2f), "easeType", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong));
        iTween.MoveBy(upper3, iTween.Hash("y", UnityEngine.Random.Range(0.4f, 0.55f), "time", UnityEngine.Random.Range(1.5f, 2f), "easeType", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong));
        iTween.MoveBy(lower1, iTween.Hash("y", UnityEngine.Random.Range(-0.45f, -0.55f), "time", UnityEngine.Random.Range(1.5f, 2f), "easeType", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong));
        iTween.MoveBy(lower2, iTween.Hash("y", UnityEngine.Random.Range(-0.45f, -0.55f), "time", UnityEngine.Random.Range(1.5f, 2f), "easeType", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong));
        iTween.MoveBy(lower3, iTween.Hash("y", UnityEngine.Random.Range(-0.45f, -0.55f), "time", UnityEngine.Random.Range(1.5f, 2f), "easeType", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong));


        // The hint appears only the first time on a device: the PlayerPrefs flag is set before
        // drawing and nothing here clears it.
        if (PlayerPrefs.GetInt("MatchHintShowed", 0) == 0)
        {
            PlayerPrefs.SetInt("MatchHintShowed", 1);
            SetHint();
        }
    }

    /// <summary>
    /// Finds the bottom balloon whose upper-cased text equals LetterU_1's text and draws the hint
    /// line to it. If none of the three compares equal, no hint is drawn.
    /// </summary>
    void SetHint()
    {
        Vector3 StartPos, EndPos;
        if (upper1.transform.FindChild("Letter").GetComponent<Text>().text == lower1.transform.FindChild("Letter").GetComponent<Text>().text.ToUpper())
        {
            StartPos = upper1.transform.position;
            EndPos = lower1.transform.position;
            DrawStaticLine(StartPos, EndPos, lower1.name);
        }
        else if (upper1.transform.FindChild("Letter").GetComponent<Text>().text == lower2.transform.FindChild("Letter").GetComponent<Text>().text.ToUpper())
        {
            StartPos = upper1.transform.position;
            EndPos = lower2.transform.position;
            DrawStaticLine(StartPos, EndPos, lower2.name);
        }
        else if (upper1.transform.FindChild("Letter").GetComponent<Text>().text == lower3.transform.FindChild("Letter").GetComponent<Text>().text.ToUpper())
        {
            StartPos = upper1.transform.position;
            EndPos = lower3.transform.position;
            DrawStaticLine(StartPos, EndPos, lower3.name);
        }
    }
    /// <summary>
    /// Creates the hint line under LetterU_1, anchored to its top centre, and sets the renderer's
    /// two points from the given positions at z = -3, the depth the drag lines also use.
    /// HelpLowerLetter is kept so LetterMatchDone knows which release can remove the hint.
    /// </summary>
    void DrawStaticLine(Vector3 StartPos, Vector3 EndPos, string lowerMatch)
    {
        HelpLowerLetter = lowerMatch;
        Vector3 middlePos = (EndPos - StartPos) * .5f + StartPos;
        // Spawned at the midpoint; setting anchoredPosition to zero then moves it onto the
        // parent's anchor.
        HelpLine = (GameObject)Instantiate(Resources.Load("UIPrefeb/LineNew"), middlePos, Quaternion.identity);
        HelpLine.transform.SetParent(upper1.transform);
        HelpLine.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        Vector2 anchorMin = new Vector2(.5f, 1);
        Vector2 anchorMax = new Vector2(.5f, 1);
        Vector2 pivot = new Vector2(.5f, 1);
        HelpLine.GetComponent<RectTransform>().anchorMin = anchorMin;
        HelpLine.GetComponent<RectTransform>().anchorMax = anchorMax;
        HelpLine.GetComponent<RectTransform>().pivot = pivot;
        LineRenderer lnRndr;
        lnRndr = HelpLine.GetComponent<LineRenderer>();
        lnRndr.SetVertexCount(2);
        lnRndr.SetPosition(0, new Vector3(StartPos.x, StartPos.y, -3));
        lnRndr.SetPosition(1, new Vector3(EndPos.x, EndPos.y, -3));

    }
    /// <summary>
    /// Idle loop: 3 s after starting, or after the last reaction, the lion flicks its tail or
    /// blinks; 4 to 6 s later it points, jumps or dances. It is stopped by name when a drag starts
    /// and restarted from the beginning when a drop is decided or a new round's background
    /// finishes.
    /// </summary>
    IEnumerator startPointingAnim()
    {
        Animator Lion_Anim = lion.GetComponent<Animator>();
        while (true)
        {
            if (pointingTimer)
            {
                yield return new WaitForSeconds(3f);
                // Range(0, 2) gives 0 or 1, so one of the two triggers fires each time.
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
                // 0 points, 1 jumps, any other value dances.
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
    /// With false, every iTween on the balloon stops, so it holds still while dragged or paired.
    /// With true, the balloon is snapped back to its row height (147 top, -158 bottom) at scale 1
    /// before the bob restarts, so a balloon released mid-swing does not drift further from its
    /// slot each time.
    /// </summary>
    void BalloonItween(bool isStart, string LetterToItween)
    {
        if (!isStart)
        {
            iTween.Stop(transform.FindChild(LetterToItween).gameObject);
        }
        else
        {
            GameObject balloon = transform.FindChild(LetterToItween).gameObject;

            Vector3 localPos = balloon.transform.localPosition;
            if (LetterToItween.Contains("LetterU"))
            {
                balloon.transform.localPosition = new Vector3(localPos.x, 147, localPos.z);
                balloon.transform.localScale = Vector3.one;
                iTween.MoveBy(balloon, iTween.Hash("y", UnityEngine.Random.Range(0.4f, 0.55f), "time", UnityEngine.Random.Range(1f, 2f), "easeType", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong));
            }
            else if (LetterToItween.Contains("LetterL"))
            {
                balloon.transform.localPosition = new Vector3(localPos.x, -158f, localPos.z);
                balloon.transform.localScale = Vector3.one;
                iTween.MoveBy(balloon, iTween.Hash("y", UnityEngine.Random.Range(-0.4f, -0.55f), "time", UnityEngine.Random.Range(1f, 2f), "easeType", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong));
            }
        }
    }
    /// <summary>
    /// Ignored while StackManager reports a leaf animation, so presses during that transition do
    /// nothing. The balloons are hidden first so they stay off screen while CloseScreen plays the
    /// leaves.
    /// </summary>
    public void OnCloseButtonPressed()
    {
        if (!StackManager.IsLeafAnimation)
        {
            StackManager.Instance.PlayAudio();
            Constants.StickerScreenLaunch = 0;
            foreach (Transform letters in transform)
            {
                if (letters.name.Contains("Letter"))
                {
                    letters.GetComponent<Canvas>().enabled = false;
					letters.gameObject.SetActive(false);
                }
            }
            StartCoroutine("CloseScreen");
        }
    }
    /// <summary>
    /// Removes the game background, covers the screen with the leaves overlay, and after 0.65 s
    /// closes this screen and spawns the main screen with isBackToMain set.
    /// </summary>
    IEnumerator CloseScreen()
    {
        if (GameObject.Find("GamePlayBG"))
            Destroy(GameObject.Find("GamePlayBG"));
        StackManager.Instance.ShowGameBG(true);
        GameObject SpawnObject = StackManager.SpawnUIObjectFromResource("UIPrefeb", "Leaves");
        SpawnObject.GetComponent<RectTransform>().localScale = new Vector3(64, 64, 64);
        SpawnObject.transform.localPosition = new Vector3(0, 0, -100f);
        yield return new WaitForSeconds(0.65f);
        StackManager.close();
        Constants.isBackToMain = true;
        StackManager.SpawnObjectFromResource("UIPrefeb", "MainScreen", true);
    }
    /// <summary>
    /// Tears down the finished round and builds the next one. The celebration coroutines were
    /// started by name, so stopping them by name here ends the pulsing Next button and the looping
    /// win wave.
    /// </summary>
    public void OnNextButtonPressed()
    {
        StopCoroutine("nextAnim");
        StopCoroutine("taskCompleted");
        StopCoroutine("restartTaskCompleted");
        // The round's hint line, close button, win particle and lion are destroyed; afterNext
        // creates a new lion, and playTitle a new close button.
        if (HelpLine != null)
        {
            Destroy(HelpLine);
        }
        if (closeBtn != null)
        {
            Destroy(closeBtn);
        }
        if (transform.FindChild("win(Clone)"))
        {
            Destroy(transform.FindChild("win(Clone)").gameObject);
        }
        if (transform.FindChild("LionModel"))
        {
            Destroy(transform.FindChild("LionModel").gameObject);
        }
        StackManager.Instance.PlayAudio();
        // Each slot gets back scale 1, white text and a visible balloon image (child 0, shrunk to
        // zero at match time). Its DoneImg goes to zero width so OnFirstLetter can grow it again,
        // and its finished line is removed.
        foreach (Transform letters in transform)
        {
            if (letters.name.Contains("Letter"))
            {
                letters.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                letters.FindChild("Letter").GetComponent<Text>().color = Color.white;
                letters.GetChild(0).localScale = Vector3.one;
                letters.FindChild("DoneImg").localScale = new Vector3(0, 0, 1);

                if (letters.FindChild("Line(Clone)"))
                {
                    Destroy(letters.FindChild("Line(Clone)").gameObject);
                }
            }
        }
        // afterNext leaves touch off. The new background below is tagged Location 2, and
        // OnBGAnimComplete is what then restarts the title, touch and idle loop.
        afterNext();
        if (GameObject.Find("GamePlayBG"))
            Destroy(GameObject.Find("GamePlayBG"));
        GameObject background = StackManager.SpawnUIObjectFromResource("UIPrefeb", "GamePlayBG");
        background.transform.SetParent(transform.parent);
        background.GetComponent<BGAnimation>().Location = 2;
    }

    /// <summary>
    /// Resets the round state and repeats Start's setup, but neither hides the balloons nor
    /// schedules the title. Touch stays off until playTitle. Positions go back to the layout
    /// coordinates because bobbing and the win wave move the balloons.
    /// </summary>
    void afterNext()
    {
        Constants.isTouchAvailable = false;
        // Parks the Next panel in its resting place; playFlute slides it in after a completed
        // round.
        transform.FindChild("panel_Next").GetComponent<RectTransform>().anchoredPosition = new Vector2(-105f, -100f);
        LetterName = LastEnteredLetter = string.Empty;
        lineRenderUsed = true;
        isBalloonBlow = false;
        pointingTimer = true;
        matchCount = 0;
        upper1 = transform.FindChild("LetterU_1").gameObject;
        upper2 = transform.FindChild("LetterU_2").gameObject;
        upper3 = transform.FindChild("LetterU_3").gameObject;
        lower1 = transform.FindChild("LetterL_1").gameObject;
        lower2 = transform.FindChild("LetterL_2").gameObject;
        lower3 = transform.FindChild("LetterL_3").gameObject;
        upper1.GetComponent<RectTransform>().anchoredPosition = new Vector2(-139f, 147f);
        upper2.GetComponent<RectTransform>().anchoredPosition = new Vector2(73f, 147f);
        upper3.GetComponent<RectTransform>().anchoredPosition = new Vector2(290f, 147f);
        lower1.GetComponent<RectTransform>().anchoredPosition = new Vector2(-139f, -157f);
        lower2.GetComponent<RectTransform>().anchoredPosition = new Vector2(73f, -157f);
        lower3.GetComponent<RectTransform>().anchoredPosition = new Vector2(290f, -157f);

        // A fresh list, so no balloon from the previous round counts as matched.
        if (MatchedLetters != null)
        {
            MatchedLetters.Clear();
            MatchedLetters = null;
        }
        MatchedLetters = new List<string>();
        setBalloons();
        SetMatchLetter();
        Constants.StickerScreenLaunch++;
        // A new lion, inactive until playTitle; OnNextButtonPressed destroyed the previous one.
        lion = (GameObject)Instantiate(Resources.Load("Animation/newLion"));
        lion.transform.name = "LionModel";
        lion.transform.SetParent(transform);
        lion.transform.localScale = new Vector3(64, 64, 64);
		if (aspectRatio < 1.5f) {
			lion.transform.localPosition = new Vector3 (-318, -200, -240);
		} else {
			lion.transform.localPosition = new Vector3 (-340, -200, -36);
		}
        lion.SetActive(false);

        lionModel = lion.GetComponent<LionAnimModel>();
        GameObject.Find("SoundObj").GetComponent<AudioSource>().volume = 0.3f;
    }

    /// <summary>
    /// Second half of the next-round setup: playTitle runs 1.2 s later, the background is moved to
    /// sibling index 2, the idle loop restarts, and all six balloons return to scale 1 in case a
    /// tween left them enlarged.
    /// </summary>
    public void OnBGAnimComplete()
    {
        Invoke("playTitle", 2.5f - 1.3f);
        transform.FindChild("panel_Next").GetComponent<RectTransform>().anchoredPosition = new Vector2(-105f, -100f);
        GameObject.Find("GamePlayBG").GetComponent<RectTransform>().SetSiblingIndex(2);
        StartCoroutine("startPointingAnim");
        upper1.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        upper2.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        upper3.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        lower1.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        lower2.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        lower3.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
    }

    void DrawALine(Vector3 lineStart, Vector3 lineEnd, string Parentname)
    {
        if (!lineRenderUsed)
        {
            Vector3 middle = (lineEnd - lineStart) * .5f + lineStart;
            float length = (lineEnd - lineStart).magnitude;
            float sine = (lineEnd.x - lineStart.x) / length;
            float angle = Mathf.Asin(Mathf.Abs(sine)) * Mathf.Rad2Deg;

            if (lineEnd.x < lineStart.x)
            {
                if (lineEnd.y > lineStart.y)
                    angle = 180f + angle;
                else
                    angle = -angle;
            }
            else
            {
                if (lineEnd.y > lineStart.y)
                    angle = 180f - angle;
            }
            if (transform.FindChild(Parentname + "/LineCube(Clone)") == null)
            {
                GameObject point = (GameObject)Instantiate(Resources.Load("UIPrefeb/LineCube"), middle, Quaternion.identity);
                point.transform.SetParent(transform.FindChild(Parentname));
                point.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

                Vector2 anchorMin = new Vector2(.5f, 1);
                Vector2 anchorMax = new Vector2(.5f, 1);
                Vector2 pivot = new Vector2(.5f, 1);
                point.GetComponent<RectTransform>().anchorMin = anchorMin;
                point.GetComponent<RectTransform>().anchorMax = anchorMax;
                point.GetComponent<RectTransform>().pivot = pivot;
                point.transform.localScale = new Vector3(.05f, length, .05f);
                point.transform.localPosition = new Vector3(0, 10, 0);
            }
            else
            {
                GameObject point = transform.FindChild(Parentname + "/LineCube(Clone)").gameObject;
                point.transform.localScale = new Vector3(.05f, length - 1f, .05f);
                point.transform.rotation = Quaternion.Euler(0, 0, angle);

            }
        }
        else
        {
            // Maps the balloon name to fixed coordinates for the line's start: the row part sets y
            // (LetterU 2.45, LetterL -2.45) and the index sets x (1 gives -2.15, 2 gives 1.2, 3
            // gives 4.5). For example "LetterL_2" starts at (1.2, -2.45). The name must have the
            // form row_index.
            string[] nameParts = Parentname.Split('_');
            float slotX = 0f, slotY = 0f;
            if (nameParts[0] == "LetterU")
            {
                slotY = 2.45f;
            }
            else if (nameParts[0] == "LetterL")
            {
                slotY = -2.45f;
            }

            if (nameParts[1] == "1")
            {
                slotX = -2.15f;
            }
            else if (nameParts[1] == "2")
            {
                slotX = 1.2f;
            }
            else if (nameParts[1] == "3")
            {
                slotX = 4.5f;
            }

            // The first call, made at press time, only creates the line under the balloon and
            // stops the balloon's bob; later calls from OnLetterDragged set the points.
            if (transform.FindChild(Parentname + "/Line(Clone)") == null)
            {
                BalloonItween(false, Parentname);
                Vector3 middle = (lineEnd - lineStart) * .5f + lineStart;
                GameObject point = (GameObject)Instantiate(Resources.Load("UIPrefeb/Line"), middle, Quaternion.identity);
                point.transform.SetParent(transform.FindChild(Parentname));
                point.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

                Vector2 anchorMin = new Vector2(.5f, 1);
                Vector2 anchorMax = new Vector2(.5f, 1);
                Vector2 pivot = new Vector2(.5f, 1);
                point.GetComponent<RectTransform>().anchorMin = anchorMin;
                point.GetComponent<RectTransform>().anchorMax = anchorMax;
                point.GetComponent<RectTransform>().pivot = pivot;
            }
            else
            {
                GameObject point = transform.FindChild(Parentname + "/Line(Clone)").gameObject;
                LineRenderer lnRndr;
                lnRndr = point.GetComponent<LineRenderer>();
                lnRndr.SetVertexCount(2);
                lnRndr.SetPosition(0, new Vector3(slotX, slotY, -3));
                // The end follows the EndPoint field rather than the lineEnd parameter, so it
                // tracks the last position stored by OnLetterDragged.
                lnRndr.SetPosition(1, new Vector3(EndPoint.x, EndPoint.y, -3));

            }

            // dragFrame skips the first drag frame, then on the second frame it records a baseline
            // distance. After that, lastDistance always holds the previous frame's distance, so
            // newLength >= lastDistance means the pointer moved away from the start balloon or held
            // still. dragFrame and lastDistance are never reset here, so later drags compare
            // against the last stored distance.
            if (dragFrame == 0)
            {
                dragFrame = 1;
            }
            else if (dragFrame == 1)
            {
                dragFrame = 2;
                lastDistance = (new Vector3(EndPoint.x, EndPoint.y, -3) - new Vector3(slotX, slotY, -3)).magnitude;
            }
            float newLength = (new Vector3(EndPoint.x, EndPoint.y, -3) - new Vector3(slotX, slotY, -3)).magnitude;
            // Moving away, or holding still, starts the blow once per drag: the balloon grows to
            // 1.2 over 1 s and PutStarParticle adds a star named after it at the root.
            if (newLength >= lastDistance)
            {
                if (!isBalloonBlow)
                {
                    isBalloonBlow = true;
                    if (Constants.SOUND_STATUS == 0)
						AudioPlayer.PlayOneShotAudio(thisSource, clip_BalloonBlow);
                    {
                        iTween.ScaleTo(transform.FindChild(Parentname).gameObject, iTween.Hash("x", 1.2f, "y", 1.2f, "time", 1f));

                        StartCoroutine("PutStarParticle", transform.FindChild(Parentname).gameObject);
                    }
                }
            }
            else
            {
                // Moving back to within 4.2 units of the start slot removes the star on the last
                // entered target. For a drag from LetterL_2, that is any point within 4.2 of (1.2,
                // -2.45).
                if (newLength <= 4.2f)
                {
                    string id = LastEnteredLetter + "/" + LastEnteredLetter + "_star";
                    if (transform.FindChild(id))
                    {
                        Destroy(transform.FindChild(id).gameObject);
                    }
                }
            }

            // Stored on every call, so the next frame compares against this one.
            lastDistance = newLength;
        }
    }
    /// <summary>
    /// Star for the dragged balloon, parented to this screen rather than the balloon, so it is
    /// found at the root as "&lt;name&gt;_star", the path LetterMatchDone destroys. It stays hidden
    /// over one yield and is then placed on the balloon's current position and shown, unless it was
    /// destroyed meanwhile; Unity's null test on star is false for a destroyed object.
    /// </summary>
    IEnumerator PutStarParticle(GameObject parentOf)
    {
        GameObject star = (GameObject)Instantiate(Resources.Load("Particles/prefab/match/Selection"));
        star.transform.name = parentOf.name + "_star";
        star.transform.SetParent(transform);

        star.transform.localPosition = parentOf.transform.localPosition;
        star.transform.localScale = Vector3.one;
        star.SetActive(false);
        yield return new WaitForSeconds(0f);
        if (star)
        {
            iTween.ScaleTo(star,iTween.Hash("x", 1.25f, "y", 1.25f, "time", 0.5f));
            star.transform.localPosition = parentOf.transform.localPosition;
            star.SetActive(true);
        }
    }
    /// <summary>
    /// Marks the target balloon and ends the drag at once, without waiting for release. The star is
    /// a child of the target, found as "&lt;name&gt;/&lt;name&gt;_star". letterMatched is set
    /// before the yield so OnLetterDragged stops moving the line. OnLetterPointerEntered sets
    /// LastEnteredLetter right after starting this coroutine, and the yield lets that happen before
    /// LetterMatchDone reads it.
    /// </summary>
    IEnumerator PutStarParticleOnAnother(GameObject parentOf)
    {
        letterMatched = true;
        GameObject star = (GameObject)Instantiate(Resources.Load("Particles/prefab/match/Selection"));
        star.transform.name = parentOf.name + "_star";
        star.transform.SetParent(parentOf.transform);

        star.transform.localPosition = Vector3.zero;
        star.SetActive(false);
        yield return new WaitForSeconds(0f);
        if (star)
        {

            star.transform.localScale = new Vector3(1.1f, 1.1f, 1);
            star.transform.localPosition = Vector3.zero;
            star.SetActive(true);
        }
        // draggedLetter still names the balloon the drag started on, because LetterMatchDone is
        // what clears it.
        LetterMatchDone(draggedLetter);
    }


    /// <summary>
    /// Starts a drag only on a new touch, on an unmatched balloon, while touch is enabled and no
    /// other finger owns a drag. finger_ID and draggedLetter tie later drag and release events to
    /// this finger and this balloon.
    /// </summary>
    public void OnLetterButtonPressed(string s_LetterName)
    {
        if (Input.touchCount > 0)
        {
            foreach (Touch touch in Input.touches)
            {
                if (touch.phase == TouchPhase.Began && !MatchedLetters.Contains(s_LetterName) && draggedLetter == string.Empty && Constants.isTouchAvailable && finger_ID == -1)
                {
                    draggedLetter = s_LetterName;
                    finger_ID = touch.fingerId;
                    pointingTimer = false;
                    StopCoroutine("startPointingAnim");
                    // Recorded on StackManager until LetterMatchDone or OnDisable clears it.
                    StackManager.Instance.match_Letter = s_LetterName;
                    // LetterName still holds the start balloon of an earlier drag this round. Both
                    // paths play the pressed letter's sound, point LetterName at the new balloon
                    // and create its line.
                    if (LetterName != string.Empty && LetterName != null)
                    {
                        if (!MatchedLetters.Contains(s_LetterName))
                        {
                            string letter_text = transform.FindChild(s_LetterName).FindChild("Letter").GetComponent<Text>().text.ToUpper();
                            // clip_Letter is replaced with the pressed balloon's clip, loaded from
                            // LetterSound/ plus the upper-cased text; OnLetterPointerEntered
                            // replays it when the partner is reached.
                            clip_Letter = Resources.Load<AudioClip>("LetterSound/" + letter_text);
                            if (Constants.SOUND_STATUS == 0)
                            {
                                GetComponent<AudioSource>().PlayOneShot(clip_Letter);
                            }
                            Text txt1 = transform.FindChild(LetterName).FindChild("Letter").GetComponent<Text>();
                            Text txt2 = transform.FindChild(s_LetterName).FindChild("Letter").GetComponent<Text>();
                            if (txt1.text != txt2.text.ToUpper() || txt1.text != txt2.text.ToLower())
                            {
                                LetterName = s_LetterName;
                                isMousepressed = true;
                                Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                                mousePos.z = 0;
                                StartPoint = mousePos;
                                DrawALine(StartPoint, mousePos, s_LetterName);
                            }
                            else if (txt1.text == txt2.text)
                            {
                                if (transform.FindChild(s_LetterName + "/LineCube(Clone)") != null)
                                {
                                    Destroy(transform.FindChild(s_LetterName + "/LineCube(Clone)").gameObject);
                                }
                                LetterName = s_LetterName;
                                isMousepressed = true;
                                Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                                mousePos.z = 0;
                                StartPoint = mousePos;
                                DrawALine(StartPoint, mousePos, s_LetterName);
                            }
                        }
                    }
                    else
                    {
                        // First drag of the round: load and play the pressed letter's sound, the
                        // same way as above.
                        string letter_text = transform.FindChild(s_LetterName).FindChild("Letter").GetComponent<Text>().text.ToUpper();
                        clip_Letter = Resources.Load<AudioClip>("LetterSound/" + letter_text);
                        if (Constants.SOUND_STATUS == 0)
                        {
                            GetComponent<AudioSource>().PlayOneShot(clip_Letter);
                        }
                        // LetterName records the start balloon; OnLetterPointerEntered compares
                        // each entered balloon against it.
                        LetterName = s_LetterName;
                        isMousepressed = true;
                        Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                        mousePos.z = 0;
                        StartPoint = mousePos;
                        // This first DrawALine call only creates the line object; drag frames fill
                        // in its points.
                        DrawALine(StartPoint, mousePos, s_LetterName);

                    }
                }
            }
        }
    }

    /// <summary>
    /// Moves the line end for the finger that owns the drag, and only on its own balloon. Began and
    /// Ended touches are skipped because the press and release callbacks handle them, and nothing
    /// moves once a reached partner has set letterMatched.
    /// </summary>
    public void OnLetterDragged(string s_LetterName)
    {
        if (Input.touchCount > 0 && !letterMatched)
        {

            foreach (Touch touch in Input.touches)
            {
                if (touch.phase == TouchPhase.Began)
                {
                    continue;
                }

                if (touch.phase == TouchPhase.Ended)
                {
                    continue;
                }

                if (finger_ID == touch.fingerId && draggedLetter == s_LetterName && isMousepressed && Constants.isTouchAvailable)
                {
                    // Marks that a real drag happened. Without it, LetterMatchDone treats the
                    // release as a plain tap.
                    dragFlag = true;
                    // The touch position is turned into world space and z is dropped, so EndPoint
                    // can be compared with the slot coordinates and with LetterMatchDone's y
                    // thresholds.
                    Vector2 mousePos = Camera.main.ScreenToWorldPoint(touch.position);
                    EndPoint = new Vector3(mousePos.x, mousePos.y, 0);
                    DrawALine(StartPoint, EndPoint, s_LetterName);
                }
            }
        }
    }

    /// <summary>
    /// iTween oncomplete callback after a matched balloon's scale tween: grows its DoneImg from the
    /// zero width OnNextButtonPressed gave it to full size over 1 s.
    /// </summary>
    void OnFirstLetter(GameObject Letter)
    {
        GameObject SmileFace = Letter.transform.FindChild("DoneImg").gameObject;
        iTween.ScaleTo(SmileFace, iTween.Hash("x", 1f, "y", 1f, "time", 1f));
    }

    /// <summary>
    /// Same as OnFirstLetter for the second balloon of the pair; each match tween passes its own
    /// oncomplete name to iTween.
    /// </summary>
    void OnSecondLetter(GameObject Letter)
    {
        GameObject SmileFace = Letter.transform.FindChild("DoneImg").gameObject;
        iTween.ScaleTo(SmileFace, iTween.Hash("x", 1f, "y", 1f, "time", 1f));
    }

    /// <summary>
    /// A release by the owning finger on the balloon it started from runs the drop check. Any other
    /// ended touch only lowers letterMatched. That includes the owner's release after
    /// PutStarParticleOnAnother has already finished the match and emptied draggedLetter, and it
    /// lets the next drag move its line again.
    /// </summary>
    public void OnLetterUped(string s_LetterName)
    {
        if (Input.touchCount > 0)
        {
            foreach (Touch touch in Input.touches)
            {
                if (touch.phase == TouchPhase.Ended)
                {
                    if (draggedLetter == s_LetterName && finger_ID == touch.fingerId && !letterMatched)
                    {
                        LetterMatchDone(s_LetterName);
                    }
                    else
                    {
                        letterMatched = false;
                    }
                }
            }
        }
    }

	/// <summary>
	/// Set by each drag frame and cleared at the end of LetterMatchDone; a press released without
	/// movement leaves it false.
	/// </summary>
	bool dragFlag = false;

    /// <summary>
    /// Decides a drop. While touch is enabled, the drag is released first (finger, letter, pressed
    /// flag) so a new press is accepted whatever the checks below decide. A match needs drag
    /// movement, a target, an unmatched start balloon, texts equal by case conversion and EndPoint
    /// past a y threshold toward the target's row; otherwise the balloon snaps back. Either way the
    /// idle loop restarts and the per-drag flags clear.
    /// </summary>
    void LetterMatchDone(string s_LetterName)
    {

        if (Constants.isTouchAvailable)
        {
            finger_ID = -1;
            draggedLetter = string.Empty;
            StackManager.Instance.match_Letter = string.Empty;
            isMousepressed = false;
            // A plain tap, a release over no balloon or an already matched start balloon goes to
            // the final else below.
            if (LastEnteredLetter != null && LastEnteredLetter != string.Empty && !MatchedLetters.Contains(s_LetterName) && dragFlag)
            {
                LetterName = s_LetterName;
                Text txt1 = transform.FindChild(LetterName).FindChild("Letter").GetComponent<Text>();
                Text txt2 = transform.FindChild(LastEnteredLetter).FindChild("Letter").GetComponent<Text>();
                if (txt1 != null && txt2 != null)
                {
                    // Top-to-bottom match: the dragged text equals the target's text upper-cased,
                    // for example "B" dropped on "b", and the release point is below y = -1.2,
                    // toward the bottom row.
                    if ((txt1.text == txt2.text.ToUpper() && EndPoint.y < -1.2f))
                    {
                        // matchFlag stays false only when both names are already recorded, so one
                        // pair cannot be counted twice.
                        bool matchFlag = false;
                        if (!MatchedLetters.Contains(LetterName))
                        {
                            MatchedLetters.Add(LetterName);
                            matchFlag = true;
                        }
                        if (!MatchedLetters.Contains(LastEnteredLetter))
                        {
                            MatchedLetters.Add(LastEnteredLetter);
                            matchFlag = true;
                        }
                        if (matchFlag)
                        {
                            matchCount++;
                            if (Constants.SOUND_STATUS == 0)
                                AudioPlayer.PlayOneShotAudio(thisSource, clip_BalloonPop);
                            // The target balloon's slot coordinates, with the same mapping
                            // DrawALine uses, so the finished line ends on the partner's anchor.
                            string[] nameParts = LastEnteredLetter.Split('_');
                            float slotX = 0f, slotY = 0f;
                            if (nameParts[0] == "LetterU")
                            {
                                slotY = 2.45f;
                            }
                            else if (nameParts[0] == "LetterL")
                            {
                                slotY = -2.45f;
                            }
                            if (nameParts[1] == "1")
                            {
                                slotX = -2.15f;
                            }
                            else if (nameParts[1] == "2")
                            {
                                slotX = 1.2f;
                            }
                            else if (nameParts[1] == "3")
                            {
                                slotX = 4.5f;
                            }

                            GameObject point = transform.FindChild(LetterName + "/Line(Clone)").gameObject;
                            point.GetComponent<LineRenderer>().SetPosition(1, new Vector3(slotX, slotY, -3));

                            // The finished line gets a static texture and a width of 0.2, and
                            // stays hidden until SetDoneLine shows it 0.5 s later.
                            point.GetComponent<SpriteSheet>().GetComponent<Renderer>().material.mainTexture = changeTexture;
                            point.GetComponent<SpriteSheet>().enabled = false;
                            point.GetComponent<LineRenderer>().SetWidth(.2f, .2f);
                            point.SetActive(false);
                            StartCoroutine(SetDoneLine(LetterName, LastEnteredLetter,point));

                            // Both letters turn brown to mark the pair as done;
                            // OnNextButtonPressed turns them white again.
                            txt1.color = new Color32(95, 50, 0, 255);
                            txt2.color = new Color32(95, 50, 0, 255);
                            // A burst on each balloon, tinted by that balloon's sprite name; child
                            // p-1 and each of its children get the same start colour. A sprite
                            // name outside "1" to "5" keeps the prefab's colours.
                            GameObject matchAnim = (GameObject)Instantiate(Resources.Load("Particles/Blast_Balloon"));
                            matchAnim.transform.SetParent(transform.FindChild(LetterName));
                            matchAnim.transform.localPosition = new Vector3(0, 0, 0);
                            matchAnim.transform.localScale = Vector3.one;
                            string spritename = transform.FindChild(LetterName).GetChild(0).GetComponent<Image>().sprite.name;
                            Transform child = matchAnim.transform.FindChild("p-1");
                            if (spritename == "1")
                            {
                                child.GetComponent<ParticleSystem>().startColor = colorBlue;
                                foreach (Transform child1 in child)
                                {
                                    child1.GetComponent<ParticleSystem>().startColor = colorBlue;
                                }
                            }

                            else if (spritename == "2")
                            {
                                child.GetComponent<ParticleSystem>().startColor = colorRed;
                                foreach (Transform child1 in child)
                                {
                                    child1.GetComponent<ParticleSystem>().startColor = colorRed;
                                }
                            }
                            else if (spritename == "3")
                            {
                                child.GetComponent<ParticleSystem>().startColor = colorGreen;
                                foreach (Transform child1 in child)
                                {
                                    child1.GetComponent<ParticleSystem>().startColor = colorGreen;
                                }
                            }
                            else if (spritename == "4")
                            {
                                child.GetComponent<ParticleSystem>().startColor = colorPink;
                                foreach (Transform child1 in child)
                                {
                                    child1.GetComponent<ParticleSystem>().startColor = colorPink;
                                }
                            }
                            else if (spritename == "5")
                            {
                                child.GetComponent<ParticleSystem>().startColor = colorBrown;
                                foreach (Transform child1 in child)
                                {
                                    child1.GetComponent<ParticleSystem>().startColor = colorBrown;
                                }
                            }

                            matchAnim = (GameObject)Instantiate(Resources.Load("Particles/Blast_Balloon"));
                            matchAnim.transform.SetParent(transform.FindChild(LastEnteredLetter));
                            matchAnim.transform.localPosition = new Vector3(0, 0, 0);
                            matchAnim.transform.localScale = Vector3.one;
                            spritename = transform.FindChild(LastEnteredLetter).GetChild(0).GetComponent<Image>().sprite.name;
                            child = matchAnim.transform.FindChild("p-1");
                            if (spritename == "1")
                            {
                                child.GetComponent<ParticleSystem>().startColor = colorBlue;
                                foreach (Transform child1 in child)
                                {
                                    child1.GetComponent<ParticleSystem>().startColor = colorBlue;
                                }
                            }

                            else if (spritename == "2")
                            {
                                child.GetComponent<ParticleSystem>().startColor = colorRed;
                                foreach (Transform child1 in child)
                                {
                                    child1.GetComponent<ParticleSystem>().startColor = colorRed;
                                }
                            }
                            else if (spritename == "3")
                            {
                                child.GetComponent<ParticleSystem>().startColor = colorGreen;
                                foreach (Transform child1 in child)
                                {
                                    child1.GetComponent<ParticleSystem>().startColor = colorGreen;
                                }
                            }
                            else if (spritename == "4")
                            {
                                child.GetComponent<ParticleSystem>().startColor = colorPink;
                                foreach (Transform child1 in child)
                                {
                                    child1.GetComponent<ParticleSystem>().startColor = colorPink;
                                }
                            }
                            else if (spritename == "5")
                            {
                                child.GetComponent<ParticleSystem>().startColor = colorBrown;
                                foreach (Transform child1 in child)
                                {
                                    child1.GetComponent<ParticleSystem>().startColor = colorBrown;
                                }
                            }

                            // The target stops bobbing; the dragged balloon already stopped when
                            // its line was created. Child 0 (the balloon image) is shrunk to zero,
                            // and each balloon is tweened to scale 1, which then calls
                            // OnFirstLetter or OnSecondLetter to grow its DoneImg.
                            BalloonItween(false, LastEnteredLetter);
                            GameObject Letter1 = transform.FindChild(LetterName).gameObject;
                            GameObject Letter2 = transform.FindChild(LastEnteredLetter).gameObject;
                            Letter1.transform.localScale = Vector3.one;
                            Letter2.transform.localScale = Vector3.one;
                            Letter1.transform.GetChild(0).localScale = Vector3.zero;
                            Letter2.transform.GetChild(0).localScale = Vector3.zero;

                            iTween.ScaleTo(Letter1, iTween.Hash("x", 1f, "y", 1f, "time", 0.5f, "oncomplete", "OnFirstLetter", "oncompletetarget", gameObject, "oncompleteparams", transform.FindChild(LetterName).gameObject));
                            iTween.ScaleTo(Letter2, iTween.Hash("x", 1f, "y", 1f, "time", 0.5f, "oncomplete", "OnSecondLetter", "oncompletetarget", gameObject, "oncompleteparams", transform.FindChild(LastEnteredLetter).gameObject));
                            // Both balloons snap to their row heights: the dragged top balloon to
                            // 147 and the bottom target to -158.
                            Vector3 Letter1Local = transform.FindChild(LetterName).localPosition;
                            transform.FindChild(LetterName).localPosition = new Vector3(Letter1Local.x, 147f, Letter1Local.z);
                            Letter1Local = transform.FindChild(LastEnteredLetter).localPosition;
                            transform.FindChild(LastEnteredLetter).localPosition = new Vector3(Letter1Local.x, -158, Letter1Local.z);


                            // Both stars go: the blow star at the root and the star on the target.
                            if (transform.FindChild(LetterName + "_star"))
                            {
                                Destroy(transform.FindChild(LetterName + "_star").gameObject);
                            }
                            string id = LastEnteredLetter + "/" + LastEnteredLetter + "_star";
                            if (transform.FindChild(id))
                            {
                                Destroy(transform.FindChild(id).gameObject);
                            }
                            // Started by name; playFlute reads the matchCount just raised above.
                            StartCoroutine("playFlute");
                        }
                    }
                    else if ((txt1.text == txt2.text.ToLower() && EndPoint.y > 1f))
                    {
                        {
                            // Bottom-to-top match: the dragged text equals the target's text
                            // lower-cased, for example "b" dropped on "B", released above y = 1.
                            // The steps are those of the branch above with the rows swapped, a
                            // shorter 0.2 s scale, the dragged balloon snapped to -158 and the
                            // target to 147.
                            bool matchFlag = false;
                            if (!MatchedLetters.Contains(LetterName))
                            {
                                MatchedLetters.Add(LetterName);
                                matchFlag = true;
                            }
                            if (!MatchedLetters.Contains(LastEnteredLetter))
                            {
                                MatchedLetters.Add(LastEnteredLetter);
                                matchFlag = true;
                            }
                            if (matchFlag)
                            {
                                matchCount++;
                                if (Constants.SOUND_STATUS == 0)
									AudioPlayer.PlayOneShotAudio(thisSource, clip_BalloonPop);
                                string[] nameParts = LastEnteredLetter.Split('_');
                                float slotX = 0f, slotY = 0f;
                                if (nameParts[0] == "LetterU")
                                {
                                    slotY = 2.45f;
                                }
                                else if (nameParts[0] == "LetterL")
                                {
                                    slotY = -2.45f;
                                }
                                if (nameParts[1] == "1")
                                {
                                    slotX = -2.15f;
                                }
                                else if (nameParts[1] == "2")
                                {
                                    slotX = 1.2f;
                                }
                                else if (nameParts[1] == "3")
                                {
                                    slotX = 4.5f;
                                }

                                GameObject point = transform.FindChild(LetterName + "/Line(Clone)").gameObject;
                                point.GetComponent<LineRenderer>().SetPosition(1, new Vector3(slotX, slotY, -3));

                                point.GetComponent<SpriteSheet>().GetComponent<Renderer>().material.mainTexture = changeTexture;
                                point.GetComponent<SpriteSheet>().enabled = false;
                                point.GetComponent<LineRenderer>().SetWidth(.2f, .2f);
                                point.SetActive(false);
                                StartCoroutine(SetDoneLine(LetterName, LastEnteredLetter, point));

                                txt1.color = new Color32(95, 50, 0, 255);
                                txt2.color = new Color32(95, 50, 0, 255);
                                 GameObject matchAnim = (GameObject)Instantiate(Resources.Load("Particles/Blast_Balloon"));
                                matchAnim.transform.SetParent(transform.FindChild(LetterName));
                                matchAnim.transform.localPosition = new Vector3(0, 0, 0);
                                matchAnim.transform.localScale = Vector3.one;
                                string spritename = transform.FindChild(LetterName).GetChild(0).GetComponent<Image>().sprite.name;
                                Transform child = matchAnim.transform.FindChild("p-1");
                                if (spritename == "1")
                                {
                                    child.GetComponent<ParticleSystem>().startColor = colorBlue;
                                    foreach (Transform child1 in child)
                                    {
                                        child1.GetComponent<ParticleSystem>().startColor = colorBlue;
                                    }
                                }

                                else if (spritename == "2")
                                {
                                    child.GetComponent<ParticleSystem>().startColor = colorRed;
                                    foreach (Transform child1 in child)
                                    {
                                        child1.GetComponent<ParticleSystem>().startColor = colorRed;
                                    }
                                }
                                else if (spritename == "3")
                                {
                                    child.GetComponent<ParticleSystem>().startColor = colorGreen;
                                    foreach (Transform child1 in child)
                                    {
                                        child1.GetComponent<ParticleSystem>().startColor = colorGreen;
                                    }
                                }
                                else if (spritename == "4")
                                {
                                    child.GetComponent<ParticleSystem>().startColor = colorPink;
                                    foreach (Transform child1 in child)
                                    {
                                        child1.GetComponent<ParticleSystem>().startColor = colorPink;
                                    }
                                }
                                else if (spritename == "5")
                                {
                                    child.GetComponent<ParticleSystem>().startColor = colorBrown;
                                    foreach (Transform child1 in child)
                                    {
                                        child1.GetComponent<ParticleSystem>().startColor = colorBrown;
                                    }
                                }

                                matchAnim = (GameObject)Instantiate(Resources.Load("Particles/Blast_Balloon"));
                                matchAnim.transform.SetParent(transform.FindChild(LastEnteredLetter));
                                matchAnim.transform.localPosition = new Vector3(0, 0, 0);
                                matchAnim.transform.localScale = Vector3.one;
                                spritename = transform.FindChild(LastEnteredLetter).GetChild(0).GetComponent<Image>().sprite.name;
                                child = matchAnim.transform.FindChild("p-1");
                                if (spritename == "1")
                                {
                                    child.GetComponent<ParticleSystem>().startColor = colorBlue;
                                    foreach (Transform child1 in child)
                                    {
                                        child1.GetComponent<ParticleSystem>().startColor = colorBlue;
                                    }
                                }

                                else if (spritename == "2")
                                {
                                    child.GetComponent<ParticleSystem>().startColor = colorRed;
                                    foreach (Transform child1 in child)
                                    {
                                        child1.GetComponent<ParticleSystem>().startColor = colorRed;
                                    }
                                }
                                else if (spritename == "3")
                                {
                                    child.GetComponent<ParticleSystem>().startColor = colorGreen;
                                    foreach (Transform child1 in child)
                                    {
                                        child1.GetComponent<ParticleSystem>().startColor = colorGreen;
                                    }
                                }
                                else if (spritename == "4")
                                {
                                    child.GetComponent<ParticleSystem>().startColor = colorPink;
                                    foreach (Transform child1 in child)
                                    {
                                        child1.GetComponent<ParticleSystem>().startColor = colorPink;
                                    }
                                }
                                else if (spritename == "5")
                                {
                                    child.GetComponent<ParticleSystem>().startColor = colorBrown;
                                    foreach (Transform child1 in child)
                                    {
                                        child1.GetComponent<ParticleSystem>().startColor = colorBrown;
                                    }
                                }

                                BalloonItween(false, LastEnteredLetter);
                                GameObject Letter1 = transform.FindChild(LetterName).gameObject;
                                GameObject Letter2 = transform.FindChild(LastEnteredLetter).gameObject;
                                Letter1.transform.localScale = Vector3.one;
                                Letter2.transform.localScale = Vector3.one;
                                Letter1.transform.GetChild(0).localScale = Vector3.zero;
                                Letter2.transform.GetChild(0).localScale = Vector3.zero;

                                iTween.ScaleTo(Letter1, iTween.Hash("x", 1f, "y", 1f, "time", 0.2f, "oncomplete", "OnFirstLetter", "oncompletetarget", gameObject, "oncompleteparams", transform.FindChild(LetterName).gameObject));
                                iTween.ScaleTo(Letter2, iTween.Hash("x", 1f, "y", 1f, "time", 0.2f, "oncomplete", "OnSecondLetter", "oncompletetarget", gameObject, "oncompleteparams", transform.FindChild(LastEnteredLetter).gameObject));
                                Vector3 Letter1Local = transform.FindChild(LetterName).localPosition;
                                transform.FindChild(LetterName).localPosition = new Vector3(Letter1Local.x, -158, Letter1Local.z);
                                Letter1Local = transform.FindChild(LastEnteredLetter).localPosition;
                                transform.FindChild(LastEnteredLetter).localPosition = new Vector3(Letter1Local.x, 147f, Letter1Local.z);



                                if (transform.FindChild(LetterName + "_star"))
                                {
                                    Destroy(transform.FindChild(LetterName + "_star").gameObject);
                                }
                                string id = LastEnteredLetter + "/" + LastEnteredLetter + "_star";
                                if (transform.FindChild(id))
                                {
                                    Destroy(transform.FindChild(id).gameObject);
                                }

                                StartCoroutine("playFlute");
                            }
                        }
                    }
                    else
                    {
                        // Wrong partner, or released short of the threshold: an elastic effect
                        // plays at the start balloon, which scales back to 1, bobs again and loses
                        // its line and stars. No release sound plays on this path, unlike the two
                        // below.
                        if (!MatchedLetters.Contains(s_LetterName))
                        {
                            if (transform.FindChild(LetterName + "_star"))
                            {
                                Destroy(transform.FindChild(LetterName + "_star").gameObject);
                            }
                            string id = LastEnteredLetter + "/" + LastEnteredLetter + "_star";
                            if (transform.FindChild(id))
                            {
                                Destroy(transform.FindChild(id).gameObject);
                            }
                            GameObject Elastic = (GameObject)Instantiate(Resources.Load("Particles/prefab/match/Elastic"));
                            Elastic.transform.SetParent(transform);
                            Elastic.transform.localPosition = transform.FindChild(LetterName).localPosition;
                            Elastic.transform.localScale = Vector3.one;
                            iTween.ScaleTo(transform.FindChild(LetterName).gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 1.5f, "EaseType", iTween.EaseType.easeOutElastic));
                            BalloonItween(true, LetterName);
                            isMousepressed = false;
                            isBalloonBlow = false;
                            if (transform.FindChild(LetterName + "/Line(Clone)") != null)
                            {
                                Destroy(transform.FindChild(LetterName + "/Line(Clone)").gameObject);
                            }
                            // The lion shakes its head only when the dragged text differs from the
                            // target's text upper-cased. Dropping "B" on "b" short of y = -1.2
                            // gets no head shake, but "b" on "B" short of y = 1 does.
                            if (txt1.text != txt2.text.ToUpper())
                            {
                                lionModel.Telling_NO();
                            }
                        }
                    }
                }
                else
                {
                    // One of the two Text components is missing: the start balloon goes back as
                    // after a failed drop, with the release sound.
                    if (!MatchedLetters.Contains(s_LetterName))
                    {
                        if (transform.FindChild(LetterName + "_star"))
                        {
                            Destroy(transform.FindChild(LetterName + "_star").gameObject);
                        }
                        string id = LastEnteredLetter + "/" + LastEnteredLetter + "_star";
                        if (transform.FindChild(id))
                        {
                            Destroy(transform.FindChild(id).gameObject);
                        }
                        GameObject Elastic = (GameObject)Instantiate(Resources.Load("Particles/prefab/match/Elastic"));
                        Elastic.transform.SetParent(transform);
                        Elastic.transform.localPosition = transform.FindChild(LetterName).localPosition;
                        Elastic.transform.localScale = Vector3.one;
                        iTween.ScaleTo(transform.FindChild(LetterName).gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 1.5f, "EaseType", iTween.EaseType.easeOutElastic));
                        BalloonItween(true, LetterName);
                        if (Constants.SOUND_STATUS == 0)
							AudioPlayer.PlayOneShotAudio(thisSource, clip_BalloonRelease);
                        isMousepressed = false;
                        isBalloonBlow = false;
                        if (transform.FindChild(LetterName + "/Line(Clone)") != null)
                        {
                            Destroy(transform.FindChild(LetterName + "/Line(Clone)").gameObject);
                        }
                        
                    }
                }
            }
            else
            {
                // No drag movement, no target under the pointer, or an already matched start
                // balloon. An unmatched balloon goes back with the elastic effect and the release
                // sound; a plain tap ends here.
                if (!MatchedLetters.Contains(s_LetterName))
                {
                    if (transform.FindChild(LetterName + "_star"))
                    {
                        Destroy(transform.FindChild(LetterName + "_star").gameObject);
                    }
                    string id = LastEnteredLetter + "/" + LastEnteredLetter + "_star";
                    if (transform.FindChild(id))
                    {
                        Destroy(transform.FindChild(id).gameObject);
                    }
                    GameObject Elastic = (GameObject)Instantiate(Resources.Load("Particles/prefab/match/Elastic"));
                    Elastic.transform.SetParent(transform);
                    Elastic.transform.localPosition = transform.FindChild(LetterName).localPosition;
                    Elastic.transform.localScale = Vector3.one;
                    iTween.ScaleTo(transform.FindChild(LetterName).gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 1.5f, "EaseType", iTween.EaseType.easeOutElastic));
                    BalloonItween(true, LetterName);
                    if (Constants.SOUND_STATUS == 0)
						AudioPlayer.PlayOneShotAudio(thisSource,clip_BalloonRelease);
                    isMousepressed = false;
                    isBalloonBlow = false;
                    if (transform.FindChild(LetterName + "/Line(Clone)") != null)
                    {
                        Destroy(transform.FindChild(LetterName + "/Line(Clone)").gameObject);
                    }
                    
                }
            }

            // The hint line goes once LetterU_1 is matched and the drop involved LetterU_1 or the
            // hinted bottom balloon.
            if (s_LetterName == "LetterU_1" || s_LetterName == HelpLowerLetter)
            {
                if (MatchedLetters.Contains(upper1.name) && HelpLine != null)
                {
                    Destroy(HelpLine);
                }
            }
            // Per-drag state resets after every drop decided while touch is enabled, matched or
            // not.
            pointingTimer = true;
            StartCoroutine("startPointingAnim");
            isBalloonBlow = false;
            dragFlag=false;
            LastEnteredLetter = string.Empty;
        }
    }
    /// <summary>
    /// Picks the lion's reaction for each match so that a round's three matches use clap, jump and
    /// flute once each. After the third match it also starts the win sequence.
    /// </summary>
    public IEnumerator playFlute()
    {
        if (matchCount == 1)
        {
            // Index 0 is Clap, 1 is Jump and 2 is Flute. The first match picks any of the three
            // and remembers it in firstReaction.
            firstReaction = UnityEngine.Random.Range(0, 3);
            if (firstReaction == 0)
            {
                lionModel.Clap();
            }
            else if (firstReaction == 1)
            {
                lionModel.Jump();
            }
            else if (firstReaction == 2)
            {
                lionModel.StartCoroutine("Flute");
            }
        }
        else if (matchCount == 2)
        {
            // Range(0, 2) gives 0 or 1, and a repeat of firstReaction becomes 2. With
            // firstReaction = 1, a draw of 1 turns into the flute; with firstReaction = 2, either
            // draw already differs.
            int lion_cnt = UnityEngine.Random.Range(0, 2);
            if (lion_cnt == firstReaction)
            {
                lion_cnt = 2;
            }
            if (lion_cnt == 0)
            {
                lionModel.Clap();
            }
            else if (lion_cnt == 1)
            {
                lionModel.Jump();
            }
            else if (lion_cnt == 2)
            {
                lionModel.StartCoroutine("Flute");
            }
            secondReaction = lion_cnt;
        }
        else if (matchCount == 3)
        {
            // The third reaction is the index the first two left out; first 0 and second 2 leave
            // 1, the jump. The first two always differ, so one of the three pairs applies.
            int lion_cnt = 0;
            if (firstReaction == 0 && secondReaction == 1 || firstReaction == 1 && secondReaction == 0)
            {
                lion_cnt = 2;
            }
            else if (firstReaction == 0 && secondReaction == 2 || firstReaction == 2 && secondReaction == 0)
            {
                lion_cnt = 1;
            }
            else if (firstReaction == 1 && secondReaction == 2 || firstReaction == 2 && secondReaction == 1)
            {
                lion_cnt = 0;
            }
            if (lion_cnt == 0)
            {
                lionModel.Clap();
            }
            else if (lion_cnt == 1)
            {
                lionModel.Jump();
            }
            else if (lion_cnt == 2)
            {
                lionModel.StartCoroutine("Flute");
            }

            // After 1.5 s the win particle appears, the wave loop starts at count 0 with the
            // completion sound, and the Next panel slides to y -4.77 over 0.8 s; 0.9 s later its
            // button starts pulsing.
            yield return new WaitForSeconds(1.5f);
            GameObject star = (GameObject)Instantiate(Resources.Load("Particles/prefab/tracing/win"));
            star.transform.SetParent(transform);

            star.transform.localPosition = new Vector3(75, 550, -9f);
            StartCoroutine("taskCompleted", 0);
            if (Constants.SOUND_STATUS == 0)
				AudioPlayer.PlayOneShotAudio(thisSource,clip_TaskComplete);
			GameObject nextBtn = transform.FindChild ("panel_Next").gameObject;
			iTween.MoveTo (nextBtn, iTween.Hash ("y", -4.77f, "time", 0.8f));
			yield return new WaitForSeconds (0.9f);
			GameObject btn = nextBtn.transform.FindChild ("btnFindNext").gameObject;
			StartCoroutine("nextAnim", btn);
        }
    }

	/// <summary>
	/// Pulses the Next button from 1 to 1.25, back to 1, to 1.15 and back to 1, chained by delays
	/// over 1.15 s. It restarts itself by name every 4 s until OnNextButtonPressed stops
	/// "nextAnim".
	/// </summary>
	IEnumerator nextAnim(GameObject nxt){
		iTween.ScaleTo (nxt, iTween.Hash ("x", 1.25f, "y", 1.25f, "time", 0.25f, "easeType", iTween.EaseType.linear));
		iTween.ScaleTo (nxt, iTween.Hash ("x", 1f, "y", 1f, "delay", 0.25f, "time", 0.25f, "easeType", iTween.EaseType.linear));
		iTween.ScaleTo (nxt, iTween.Hash ("x", 1.15f, "y", 1.15f, "delay", 0.5f, "time", 0.35f, "easeType", iTween.EaseType.linear));
		iTween.ScaleTo (nxt, iTween.Hash ("x", 1f, "y", 1f, "delay", 0.85f, "time", 0.3f, "easeType", iTween.EaseType.linear));
		yield return new WaitForSeconds (4f);
		StartCoroutine("nextAnim",nxt);
	}
    /// <summary>
    /// Returns all six balloons to scale 1 and to the layout coordinates afterNext also uses,
    /// undoing the drift from taskCompleted's moves before the wave plays again.
    /// </summary>
    void resetPositions()
    {
        upper1.transform.localScale = Vector3.one;
        upper2.transform.localScale = Vector3.one;
        upper3.transform.localScale = Vector3.one;
        lower1.transform.localScale = Vector3.one;
        lower2.transform.localScale = Vector3.one;
        lower3.transform.localScale = Vector3.one;

        upper1.GetComponent<RectTransform>().anchoredPosition = new Vector2(-139f, 147f);
        upper2.GetComponent<RectTransform>().anchoredPosition = new Vector2(73f, 147f);
        upper3.GetComponent<RectTransform>().anchoredPosition = new Vector2(290f, 147f);
        lower1.GetComponent<RectTransform>().anchoredPosition = new Vector2(-139f, -157f);
        lower2.GetComponent<RectTransform>().anchoredPosition = new Vector2(73f, -157f);
        lower3.GetComponent<RectTransform>().anchoredPosition = new Vector2(290f, -157f);

    }
    /// <summary>
    /// One wave across the columns, right to left. Column 3 rises 0.5 and grows to 1.2, then
    /// columns 2 and 1 follow, starting 0.35 s apart; each column returns 0.5 s after it started.
    /// The last tween ends at 1.7 s, the length of the wait. cnt counts waves: from 0 it replays at
    /// 1, 2 and 3, and at 4 hands over to restartTaskCompleted.
    /// </summary>
    public IEnumerator taskCompleted(int cnt)
    {
        cnt++;
        iTween.ScaleTo(upper3, iTween.Hash("time", .5f, "x", 1.2f, "y", 1.2f, "easeType", iTween.EaseType.linear));
        iTween.ScaleTo(lower3, iTween.Hash("time", .5f, "x", 1.2f, "y", 1.2f, "easeType", iTween.EaseType.linear));
        iTween.MoveBy(upper3, iTween.Hash("time", .5f, "y", .5f, "easeType", iTween.EaseType.easeOutSine));
        iTween.MoveBy(lower3, iTween.Hash("time", .5f, "y", .5f, "easeType", iTween.EaseType.easeOutSine));

        iTween.ScaleTo(upper2, iTween.Hash("time", .5f, "delay", .35f, "x", 1.2f, "y", 1.2f, "easeType", iTween.EaseType.linear));
        iTween.ScaleTo(lower2, iTween.Hash("time", .5f, "delay", .35f, "x", 1.2f, "y", 1.2f, "easeType", iTween.EaseType.linear));
        iTween.ScaleTo(upper3, iTween.Hash("time", .5f, "delay", .5f, "x", 1f, "y", 1f, "easeType", iTween.EaseType.linear));
        iTween.ScaleTo(lower3, iTween.Hash("time", .5f, "delay", .5f, "x", 1f, "y", 1f, "easeType", iTween.EaseType.linear));
        iTween.MoveBy(upper2, iTween.Hash("time", .5f, "delay", .35f, "y", .5f, "easeType", iTween.EaseType.easeOutSine));
        iTween.MoveBy(lower2, iTween.Hash("time", .5f, "delay", .35f, "y", .5f, "easeType", iTween.EaseType.easeOutSine));
        iTween.MoveBy(upper3, iTween.Hash("time", .5f, "delay", .5f, "y", -.5f, "easeType", iTween.EaseType.easeOutSine));
        iTween.MoveBy(lower3, iTween.Hash("time", .5f, "delay", .5f, "y", -.5f, "easeType", iTween.EaseType.easeOutSine));

        iTween.ScaleTo(upper1, iTween.Hash("time", .5f, "delay", .7f, "x", 1.2f, "y", 1.2f, "easeType", iTween.EaseType.linear));
        iTween.ScaleTo(lower1, iTween.Hash("time", .5f, "delay", .7f, "x", 1.2f, "y", 1.2f, "easeType", iTween.EaseType.linear));
        iTween.ScaleTo(upper2, iTween.Hash("time", .5f, "delay", .85f, "x", 1f, "y", 1f, "easeType", iTween.EaseType.linear));
        iTween.ScaleTo(lower2, iTween.Hash("time", .5f, "delay", .85f, "x", 1f, "y", 1f, "easeType", iTween.EaseType.linear));
        iTween.MoveBy(upper1, iTween.Hash("time", .5f, "delay", .7f, "y", .5f, "easeType", iTween.EaseType.easeOutSine));
        iTween.MoveBy(lower1, iTween.Hash("time", .5f, "delay", .7f, "y", .5f, "easeType", iTween.EaseType.easeOutSine));
        iTween.MoveBy(upper2, iTween.Hash("time", .5f, "delay", .85f, "y", -.5f, "easeType", iTween.EaseType.easeOutSine));
        iTween.MoveBy(lower2, iTween.Hash("time", .5f, "delay", .85f, "y", -.5f, "easeType", iTween.EaseType.easeOutSine));

        iTween.ScaleTo(upper1, iTween.Hash("time", .5f, "delay", 1.2f, "x", 1f, "y", 1f, "easeType", iTween.EaseType.linear));
        iTween.ScaleTo(lower1, iTween.Hash("time", .5f, "delay", 1.2f, "x", 1f, "y", 1f, "easeType", iTween.EaseType.linear));
        iTween.MoveBy(upper1, iTween.Hash("time", .5f, "delay", 1.2f, "y", -.5f, "easeType", iTween.EaseType.easeOutSine));
        iTween.MoveBy(lower1, iTween.Hash("time", .5f, "delay", 1.2f, "y", -.5f, "easeType", iTween.EaseType.easeOutSine));
        yield return new WaitForSeconds(1.7f);
        if (cnt < 4)
        {
            StartCoroutine("taskCompleted", cnt);
        }

        else if (cnt == 4)
        {
            StopCoroutine("taskCompleted");
            StartCoroutine("restartTaskCompleted");
        }

    }

    /// <summary>
    /// Pause between sets of waves: reset the balloons after 1 s, wait 4 s, then start four more
    /// waves with the completion sound. With taskCompleted this repeats until OnNextButtonPressed
    /// stops both by name.
    /// </summary>
    IEnumerator restartTaskCompleted()
    {

        yield return new WaitForSeconds(1f);
        resetPositions();
        yield return new WaitForSeconds(4f);
        StartCoroutine("taskCompleted", 0);
        if (Constants.SOUND_STATUS == 0)
			AudioPlayer.PlayOneShotAudio(thisSource,clip_TaskComplete);
    }
    /// <summary>
    /// Shows the finished line after 0.5 s, the length of the balloon scale in the top-to-bottom
    /// match, and grows it from zero scale over 0.5 s.
    /// </summary>
    IEnumerator SetDoneLine(string letter1,string letter2,GameObject line)
    {
		yield return new WaitForSeconds(0.5f);
        line.SetActive(true);
        iTween.ScaleFrom(line, iTween.Hash("x", 0, "y", 0, "time", .5f,"easeType", iTween.EaseType.linear));
	}

	/// <summary>
	/// Leaving a balloon removes the child stars on the last entered target and on the balloon just
	/// left, and forgets the target, so a release outside every balloon is treated as a drop with
	/// no target. The dragged balloon's blow star sits at the root and is left alone here.
	/// </summary>
	public void OnLetterPointerExited(string s_LetterName)
    {
        string id = LastEnteredLetter + "/" + LastEnteredLetter + "_star";
        if (transform.FindChild(id))
        {
            Destroy(transform.FindChild(id).gameObject);
        }
        id = s_LetterName + "/" + s_LetterName + "_star";
        if (transform.FindChild(id))
        {
            Destroy(transform.FindChild(id).gameObject);
        }
        LastEnteredLetter = string.Empty;
    }
    /// <summary>
    /// While dragging, entering another balloon makes it the target. A partner, whose text is the
    /// held text's case conversion in either direction, gets a star and the held letter's sound,
    /// and PutStarParticleOnAnother then ends the drag. The star check stops a second entry from
    /// starting that again. Any other balloon still becomes the target, after the previous target's
    /// star is removed, so a release over it counts as a wrong drop.
    /// </summary>
    public void OnLetterPointerEntered(string s_LetterName)
    {
        if (isMousepressed && LetterName != s_LetterName)
        {
            string txt1 = transform.FindChild(LetterName).FindChild("Letter").GetComponent<Text>().text;
            string txt2 = transform.FindChild(s_LetterName).FindChild("Letter").GetComponent<Text>().text;


            if (txt1 == txt2.ToUpper())
            {
                if (transform.FindChild(s_LetterName + "/" + s_LetterName + "_star") == null)
                {
                    StartCoroutine("PutStarParticleOnAnother", transform.FindChild(s_LetterName).gameObject);
                    if (Constants.SOUND_STATUS == 0)
                    {
						AudioPlayer.PlayOneShotAudio(thisSource,clip_Letter);
                    }
                }
                LastEnteredLetter = s_LetterName;

            }
            else if (txt1 == txt2.ToLower())
            {
                if (transform.FindChild(s_LetterName + "/" + s_LetterName + "_star") == null)
                {

                    StartCoroutine("PutStarParticleOnAnother", transform.FindChild(s_LetterName).gameObject);
                    if (Constants.SOUND_STATUS == 0)
                    {
						AudioPlayer.PlayOneShotAudio(thisSource,clip_Letter);
                    }
                }
                LastEnteredLetter = s_LetterName;
            }
            else
            {
                string id = LastEnteredLetter + "/" + LastEnteredLetter + "_star";
                if (transform.FindChild(id))
                {
                    Destroy(transform.FindChild(id).gameObject);
                }
                LastEnteredLetter = s_LetterName;
            }
        }
    }
}
