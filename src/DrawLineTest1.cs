/*
 * Runs one letter-tracing screen. It loads the current letter's stroke paths, turns them into
 * dense hit points, and lays out guide dots, end arrows and mask shapes; touches then count as
 * progress along each stroke in order. Start, or the OnNext coroutine, builds the letter through
 * OnBaseOffBeizer and DrawPath. Update sends the tracked finger to drawLine or DrawLineContinue,
 * depending on Constants.IsAllowStopBtwn; those reveal shapes through createLine, and
 * chkDotExistNew clears the dots the finger has passed. A release either moves on to the next
 * stroke through TraceArrow and SetEndTarget or sends an unfinished stroke back through traceLine
 * and BackToHome, and after the final stroke the celebration, screenshot and TracingComplete
 * animations run. Shared fields such as currentLine, pointsList, lineC, canvasIndex and
 * traceState, together with child names LineP_n, l_stroke_index and SWD_stroke_n, tie these steps
 * together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Expects, looked up by name at run time: child objects LetterPanel (holding MainBG and
/// test_Traing), LetterParent (holding W and letter-shadow), Done and leaves; an AudioSource on the
/// same object; and scene objects Maincanvas, GamePlayUI and SoundObj.
/// </summary>
public class DrawLineTest1 : MonoBehaviour
{
    /// <summary>
    /// Line renderer most recently created by RenderBezier. The drawing methods make their own
    /// local renderers and keep them in lineDraw instead.
    /// </summary>
    private LineRenderer line;
    /// <summary>
    /// True from a touch that begins near the expected point until the stroke completes, the finger
    /// lifts or a skipped point is found. drawLine and DrawLineContinue only accept points while it
    /// is set.
    /// </summary>
    private bool isMousePressed;
    /// <summary>
    /// Points of the current stroke accepted so far, taken from lineC in tracing order. A Contains
    /// check keeps a point from being added twice, and a detected jump clears the list. A new list
    /// is made when the next stroke's renderer is created.
    /// </summary>
    private List<Vector3> pointsList = new List<Vector3>();
    /// <summary>
    /// Last touch position in world space with z forced to 0. It also places Mvobj and is passed on
    /// to createLine.
    /// </summary>
    private Vector3 mousePos;
    /// <summary>
    /// Parent for the stroke LineRenderer objects. OnNext destroys it together with its renderers'
    /// materials and makes a new one.
    /// </summary>
    private GameObject mainObj;
    private struct myLine
    {
        public Vector3 StartPoint;
        public Vector3 EndPoint;
    }

    /// <summary>
    /// Set when the tracked finger lifts or a jump cancels the stroke. The drawing methods clear it
    /// in their not-pressed branch, and BackToHome sets it when called with false.
    /// </summary>
    private bool isMouseRelease;
    /// <summary>
    /// Index in lineC of the last accepted point, compared with the next hit to detect skipped
    /// points. A release resets it to 0 when Constants.IsAllowStopBtwn is false, so each retry in
    /// that mode starts again from the first point.
    /// </summary>
    private int lastPointIndex;

    /// <summary>
    /// Position in the trace1 to trace10 rotation used by PlayTracingAudio. It runs from 0 to 9 and
    /// then wraps.
    /// </summary>
    private int TraceAudioCnt;

    /// <summary>
    /// Mvobj is the follower that sits under the finger while tracing and that traceLine walks back
    /// along the stroke. HandObj is the looping hint hand moved by TraceArrow and HandFromBtwn.
    /// </summary>
    public GameObject Mvobj, HandObj;

    /// <summary>
    /// LineCompleted is set when a stroke finishes and cleared by TraceArrow when the next stroke's
    /// hint starts, so the release handler runs its next-stroke setup once. isLineDestroy marks a
    /// stroke cancelled by a jump and sends traceLine into its reset branch. isSmallLetter is set
    /// by OnEnable for lower case.
    /// </summary>
    private bool LineCompleted, isLineDestroy, isSmallLetter;

    /// <summary>
    /// Letter name used in resource paths and case tests. The tests mostly compare upper case names
    /// and use isSmallLetter for the case. CaptureScreen lowercases this field for small letters
    /// when a letter is finished, so several later checks also accept "a", "m" and "w".
    /// </summary>
    public string LetterChar;

    /// <summary>
    /// nextChar is the position of LetterChar in LetterListGame and drives Next, Prev and OnNext.
    /// SWD_count numbers the mask objects placed for the current stroke and is part of their SWD_
    /// names.
    /// </summary>
    private int nextChar, SWD_count;

    /// <summary>
    /// Set by OnBtnNext and OnBtnPrev and cleared by PutLetterSound. While it is set, Update reads
    /// no touches.
    /// </summary>
    bool isNextPressed;

    [SerializeField]
    public Letter letter;
    /// <summary>
    /// Checked only when a stroke renderer is created: any value other than Bezier colours the line
    /// blue.
    /// </summary>
    public BasedOn basedOn;

    public enum Letter
    {
        A, B, C, D, W
    }

    public enum BasedOn
    {
        iTween,
        Bezier
    }

    /// <summary>
    /// clip_fant and clip_completeStar play at letter completion, and clip_rotate plays with the
    /// end-of-letter dance. clip_Letter and clip_Letter1 are reloaded from LetterSound for each
    /// letter.
    /// </summary>
    public AudioClip clip_try, clip_fant, clip_jump, clip_rotate, clip_Letter, clip_Letter1,
        clip_correctCheer, clip_completeStar;
    /// <summary>
    /// When a stroke other than the last finishes, HC0 or HC1 is picked at random; when the last
    /// one finishes, FC0 or FC1 is.
    /// </summary>
    public AudioClip HC0, HC1, FC0, FC1;
    /// <summary>
    /// Played in turn by PlayTracingAudio as shapes are revealed. traceLast is added once few
    /// points of the stroke remain.
    /// </summary>
    public AudioClip trace1, trace2, trace3, trace4, trace5, trace6, trace7, trace8, trace9, trace10, traceLast;

    /// <summary>
    /// When true, accepted points are written into the stroke's LineRenderer as vertices. When
    /// false, progress is shown by revealing the l_ shapes through createLine.
    /// </summary>
    private bool isSingleLinerender;

    /// <summary>
    /// isBackHome blocks drawing while a stroke is being reset, and SetBackHome clears it 0.2
    /// seconds after the reset. isTracingComplete is set when the last stroke finishes and cleared
    /// near the end of TracingComplete; OnBtnNext and OnBtnPrev do nothing while it is set.
    /// </summary>
    private bool isBackHome, isTracingComplete;

    /// <summary>
    /// EndLetterController and EndLetterController1 drive the end-of-letter dance added in
    /// TracingComplete. The 1 variant is used for M, W and small A, M or W when the aspect ratio is
    /// below 1.5.
    /// </summary>
    public RuntimeAnimatorController LetterController, LetterPannelController, EndLetterController, EndLetterController1;

    /// <summary>
    /// Raw path points of each stroke in stroke order, one array per stroke, as read in
    /// RenderiTweenPath. SetDots places dots from them and TraceArrow moves the hand over them.
    /// </summary>
    private List<Vector3[]> vctrItwnList;
    /// <summary>
    /// Cleared by Start, EnableOnNext, OnBtnNext and OnBtnPrev, and set by DrawPath, traceLine and
    /// BackToHome. createShapeLetter applies its 0.83 position shrink only while it is set.
    /// </summary>
    public bool firstTimeGreen;
    /// <summary>
    /// Hand path for the current stroke, with x and y scaled by 0.87 for wide letters. TraceArrow
    /// uses it instead of the raw points when the aspect ratio is below 1.5.
    /// </summary>
    public Vector3[] itweenArray1;
    public bool LoadSeDotFisrtcalling;
    /// <summary>
    /// True while a letter is first being built. createShapeLetter shifts small M and W shapes only
    /// then, and DrawPath clears the flag when the build is done.
    /// </summary>
    public bool loadFirstTime;

    /// <summary>
    /// MeetShader with Squaretexture is the material given to each stroke renderer in drawLine and
    /// DrawLineContinue.
    /// </summary>
    public Shader MeetShader, PatternShader;
    public Material Square;
    public Texture Squaretexture;

    /// <summary>
    /// Letters the Next and Prev buttons step through, filled in Start according to the game mode
    /// and teaching flags.
    /// </summary>
    private List<string> LetterListGame;
    /// <summary>
    /// Stroke renderers and their GameObjects, one entry per stroke, indexed by currentLine. A new
    /// entry is made when Count is not above currentLine.
    /// </summary>
    private List<LineRenderer> lineDraw = new List<LineRenderer>();
    private List<GameObject> lineObjects = new List<GameObject>();
    /// <summary>
    /// currentLine is the 0-based index of the stroke being traced, and TotalLines is the number of
    /// strokes; once currentLine equals TotalLines the letter is done. Dot parents are 1-based, so
    /// stroke k uses the parent LineP_(k+1).
    /// </summary>
    private int currentLine, TotalLines;

    /// <summary>
    /// Text of the DataFiles/DefaultLetter resource, passed to XMLParser.FillData in OnNext.
    /// </summary>
    private string xmlPath;
    /// <summary>
    /// Random pattern choice. ManagePattern stores 0 to 3 here and loads Patterns/1 to Patterns/4.
    /// </summary>
    private int ColorElement;

    /// <summary>
    /// When true, stroke points come from XMLParser.GetPoints and Start skips the ItweenLetter
    /// prefab. When false, they come from named iTweenPath paths.
    /// </summary>
    private bool isFromXML;

    /// <summary>
    /// Fallback point list used by RenderiTweenPath when a stroke has fewer than two points.
    /// </summary>
    List<Vector3> points = new List<Vector3>();
    /// <summary>
    /// Spacing of shapes along a stroke: createShapeLetter and createLine act only on indexes
    /// divisible by it. With 2, shapes cover segments 0, 2, 4 and so on.
    /// </summary>
    private int shapeStep = 2;
    /// <summary>
    /// Replaced in Start with the canvas scaler's referencePixelsPerUnit. createShapeLetter
    /// multiplies shape scales by it, and several of its cases compare it with exactly 1 or 1.5.
    /// </summary>
    public float referancePoint = 1.5f;
    /// <summary>
    /// Width over height, computed once when the class is first initialised, so later resolution or
    /// orientation changes are not seen here. 1920 by 1080 gives about 1.78 and 1024 by 768 about
    /// 1.33; many layout choices in this class switch at 1.5.
    /// </summary>
    public static float aspectRatio = (float)Screen.width / (float)Screen.height;

    /// <summary>
    /// List for the Curved Lines..
    /// </summary> 
    List<List<Vector3>> lineC = new List<List<Vector3>>();
        
    /// <summary>
    /// Instance of the ItweenLetter prefab for the current letter. OnNext and OnBtnClose destroy
    /// it.
    /// </summary>
    GameObject letterPath;

    /// <summary>
    /// Bezier Data
    /// </summary> 
    List<List<Vector3>> LineList = new List<List<Vector3>>();
    /// <summary>
    /// Stroke data for the letter. DrawPath reads only its Count, as the number of strokes, and
    /// OnNext refills it from XMLParser.FillData.
    /// </summary>
    public List<List<Vector3>> Character = new List<List<Vector3>>();

    /// <summary>
    /// Gate for the lion's idle and action loop in startPointingAnim.
    /// </summary>
    bool pointingTimer = true;

    /// <summary>
    /// Square sprite from Patterns/Square, swapped onto some shapes and masks in place of their own
    /// sprite.
    /// </summary>
    Sprite sqr;

    /// <summary>
    /// traceState is 0 before a stroke has an accepted point, 1 once it has one, and 2 after the
    /// letter's completion has run. LetterIndex is the index in lineC of the next point
    /// DrawLineContinue expects. PointListCnt is DrawLineContinue's progress count for its
    /// completion test.
    /// </summary>
    private int traceState, LetterIndex, PointListCnt;

    /// <summary>
    /// Segment counter for createShapeLetter. It names the shapes and is reset after each stroke.
    /// </summary>
    private int lineIndex;

    /// <summary>
    /// Finger being tracked, or -1 when there is none, so a single touch drives tracing at a time.
    /// </summary>
    private int finger_ID = -1;

    private string L_Name = string.Empty;

    /// <summary>
    /// AudioSource on this object, used for most one-shot clips.
    /// </summary>
    private AudioSource thisSource;

    /// <summary>
    /// Builds the first letter. It resets flags, loads the letter's paths and builds its dots and
    /// shapes, fills LetterListGame, loads sprites and sounds, spawns the lion and lays out the
    /// letter panel for the letter and aspect ratio. Touch stays off until PutLetterSound runs 0.3
    /// seconds later.
    /// </summary>
    private void Start()
    {
        firstTimeGreen = false;
        thisSource = this.GetComponent<AudioSource>();
        // Loaded once here; several shapes and masks later swap to this sprite.
        sqr = Resources.Load<Sprite>("Patterns/Square");
        SWD_count = 0;
        // Touch stays disabled until PutLetterSound switches it on.
        Constants.isTouchAvailable = false;
        loadFirstTime = true;

        // Counts letter launches. PutLetterSound restarts the hint when the count is 1,
        // EnableOnNext opens the sticker screen when it is a positive multiple of 3, and OnDisable
        // resets it once it passes 3.
        Constants.StickerScreenLaunch++;
        referancePoint = GameObject.Find("Maincanvas").GetComponent<CanvasScaler>().referencePixelsPerUnit;

        LetterListGame= new List<string>();
        // Parent for this letter's stroke LineRenderers, created before any stroke is drawn.
        mainObj = new GameObject();
        mainObj.name = "mainObj";
        mainObj.transform.SetParent(this.transform);
        Mvobj.SetActive(false);
        // RenderiTweenPath looks stroke paths up by name through iTweenPath.GetPath. The
        // ItweenLetter prefab for the letter is created before that lookup, unless the points come
        // from XML.
        if (!isFromXML) {
            letterPath = (GameObject)(Instantiate(Resources.Load("ItweenLetter/" + LetterChar)));
        }
        // DrawPath takes the stroke count from Character, so Character must already hold one list
        // per stroke at this point. TraceArrow at the end of DrawPath reads stroke 0, which needs
        // at least one stroke. Character is cleared just below, after the build.
        OnBaseOffBeizer();
        // Registers this screen with StackManager.
        StackManager.Push(this.gameObject);

        if (Character != null) {
            Character.Clear();
        }

        // In game mode 2, the list holds the letters ticked for the current case when the matching
        // teach flag is on and at least one letter is ticked; otherwise it holds every letter.
        // Other modes share XMLParser's LetterList.
        if (Constants.GameMode == 2) {
            if (LetterSelect.letterCase == LetterSelect.LetterCase.LowerCase) {
                // Counts letters ticked for lower case. With none ticked, the full list is used
                // even when teaching is on.
                int cnt = XMLParser.XMLInst.lstLetterInfo.Where(t => t.IsLChecked == true).Count();
                if (Constants.isTeachOnabc && cnt > 0) {
                    for (int i = 0; i < XMLParser.XMLInst.lstLetterInfo.Count; i++) {
                        if (XMLParser.XMLInst.lstLetterInfo[i].IsLChecked) {
                            LetterListGame.Add(XMLParser.XMLInst.lstLetterInfo[i].Name);
                        }
                    }
                } else {
                    for (int i = 0; i < XMLParser.XMLInst.lstLetterInfo.Count; i++) {
                        LetterListGame.Add(XMLParser.XMLInst.lstLetterInfo[i].Name);
                    }
                }
            } else if (LetterSelect.letterCase == LetterSelect.LetterCase.UpperCase) {
                int cnt = XMLParser.XMLInst.lstLetterInfo.Where(t => t.IsUChecked == true).Count();
                if (Constants.isTeachOnABC && cnt > 0) {
                    for (int i = 0; i < XMLParser.XMLInst.lstLetterInfo.Count; i++) {
                        if (XMLParser.XMLInst.lstLetterInfo[i].IsUChecked) {
                            LetterListGame.Add(XMLParser.XMLInst.lstLetterInfo[i].Name);
                        }
                    }
                } else {
                    for (int i = 0; i < XMLParser.XMLInst.lstLetterInfo.Count; i++) {
                        LetterListGame.Add(XMLParser.XMLInst.lstLetterInfo[i].Name);
                    }
                }
            }
        } else {
            // Assigns the same list object as XMLParser's, not a copy.
            LetterListGame = XMLParser.XMLInst.LetterList;
        }

        // Finds LetterChar's index. If the letter is missing, nextChar keeps its previous value,
        // which is 0 on a fresh component.
        for (int i = 0; i < LetterListGame.Count; i++) {
            if (LetterListGame[i] == LetterChar) {
                nextChar = i;
                break;
            }
        }

        // Capital sprites come from Letters/Capital for the W model and from Letters/Caps for the
        // panel image. SetNativeSize makes the panel match its sprite.
        if (LetterSelect.letterCase == LetterSelect.LetterCase.UpperCase) {
            SpriteRenderer imageComponent = transform.FindChild("LetterParent/W").GetComponent<SpriteRenderer>();
            Sprite spr = Resources.Load<Sprite>("Letters/Capital/" + LetterChar);
            imageComponent.sprite = spr;
            Image image = transform.FindChild("LetterPanel").GetComponent<Image>();
            spr = Resources.Load<Sprite>("Letters/Caps/" + LetterChar);
            image.sprite = spr;
            image.SetNativeSize();

        } else {
            SpriteRenderer imageComponent = transform.FindChild("LetterParent/W").GetComponent<SpriteRenderer>();
            Sprite spr = Resources.Load<Sprite>("Letters/Small/" + LetterChar);
            imageComponent.sprite = spr;
            Image image = transform.FindChild("LetterPanel").GetComponent<Image>();
            spr = Resources.Load<Sprite>("Letters/Smalls/" + LetterChar);
            image.sprite = spr;
            image.SetNativeSize();
        }
        // Loads the letter's name clip and its _PH clip, the phonic sound played on the first
        // traced point.
        clip_Letter = Resources.Load<AudioClip>("LetterSound/" + LetterChar);
        clip_Letter1 = Resources.Load<AudioClip>("LetterSound/" + LetterChar + "_PH");

        // Prev is hidden on the first letter.
        if (nextChar <= 0) {
            GameObject.Find("GamePlayUI").transform.FindChild("btnPrev").gameObject.SetActive(false);
        } else if (nextChar >= LetterListGame.Count) {
            GameObject.Find("GamePlayUI").transform.FindChild("btnNext").gameObject.SetActive(false);
        }

        // Without the model, the pattern background and the W sprite stay hidden until
        // TracingComplete shows them.
        if (!Constants.IsShowModel) {
            transform.FindChild("LetterPanel/MainBG").GetComponent<Image>().enabled = false;
            transform.FindChild("LetterParent/W").gameObject.SetActive(false);
        } else {
            Image imgLetterPanel= transform.FindChild("LetterPanel").GetComponent<Image>();
            imgLetterPanel.enabled = true;
            imgLetterPanel.color = new Color32(255, 255, 255, 255);
            transform.FindChild("LetterParent/W").gameObject.SetActive(true);
        }

        ManagePattern();

        // Touch, the name sound, the lion and the hand all come on after this delay.
        Invoke("PutLetterSound", 0.3f);

        // Removes any Lion child left from an earlier letter before a new one is instantiated.
        if (transform.FindChild("Lion")) {
            Destroy(transform.FindChild("Lion").gameObject);
        }

        // The new lion starts hidden; PutLetterSound shows it.
        Lion = (GameObject)(Instantiate(Resources.Load("Animation/newLion")));
        Lion.transform.name = "Lion";
        Lion.transform.SetParent(this.transform);
        Lion.transform.localScale = new Vector3(1, 1, 1);
        if (aspectRatio < 1.5f) {
            Lion.transform.localPosition = new Vector3(-4.9f, -3.03f, -2);
        } else {
            Lion.transform.localPosition = new Vector3(-4.9f, -3.03f, -2);
        }
        Lion.SetActive(false);

        // lion is the LionAnimModel that the idle loops call for pointing, jumping and dancing.
        lion = transform.FindChild("Lion").GetComponent<LionAnimModel>();

        // && binds tighter than ||, so this test is M, W or a small A. Small M and W shift the
        // model and the panel right by 1 and 0.7; chkDotExistNew adds the same amounts when it
        // matches shapes to dots.
        if (LetterChar == "M" || LetterChar == "W" || (LetterChar == "A") && isSmallLetter) {
            if (isSmallLetter) {
                if (LetterChar == "M") {
                    transform.FindChild("LetterParent").localPosition = new Vector3(1f, 0f, -6.1f);
                    transform.FindChild("LetterPanel").localPosition = new Vector3(1f, 0.0f, 0);
                }
                else if (LetterChar == "W") {
                    transform.FindChild("LetterParent").localPosition = new Vector3(0.7f, 0f, -6.1f);
                    transform.FindChild("LetterPanel").localPosition = new Vector3(0.7f, 0f, 0);
                }
                else if (LetterChar == "A") {

                    transform.FindChild("LetterPanel").localPosition = new Vector3(0f, 0.06f, 0);

                }
            }
            if (aspectRatio < 1.5f) {
                Lion.transform.localPosition = new Vector3(-5f, -3.03f, -2);
            } else {
                Lion.transform.localPosition = new Vector3(-5.7f, -3.03f, -3f);
            }

        } else {
            // Other letters keep the model at x 0, and small D raises the panel by 0.06.
            transform.FindChild("LetterParent").localPosition = new Vector3(0, 0, -6.1f);
            if (isSmallLetter) {
                if (LetterChar == "D" || LetterChar == "A") {
                    transform.FindChild("LetterPanel").localPosition = new Vector3(0f, 0.06f, 0);

                } else {
                    transform.FindChild("LetterPanel").localPosition = new Vector3(0f, 0, 0);
                }
            } else {
                transform.FindChild("LetterPanel").localPosition = new Vector3(0f, 0, 0);
            }

        }
        // Wide letters on screens below 1.5 are shrunk to 0.85 and moved down. EnableOnNext
        // repeats the same numbers.
        if (aspectRatio < 1.5f) {
            if (LetterChar == "M" || LetterChar == "W" || (LetterChar == "A" && isSmallLetter || (LetterChar == "M" && isSmallLetter || LetterChar == "W" && isSmallLetter))) {
                transform.FindChild("LetterPanel").localScale = new Vector3(0.85f, 0.85f, 0);
                transform.FindChild("LetterParent/W").localScale = new Vector3(0.85f, 0.85f, 0);
                transform.FindChild("LetterParent/W").localPosition = new Vector3(0, -2.22f, 0);
                transform.FindChild("LetterParent/letter-shadow").transform.localPosition = new Vector3(0, -2.39f, 0);

            } else {

                transform.FindChild("LetterParent/letter-shadow").transform.localPosition = new Vector3(0f, -2.71f, 0f);
            }
        } else {
            transform.FindChild("LetterParent/W").localScale = new Vector3(1, 1, 0);
            transform.FindChild("LetterParent/W").localPosition = new Vector3(0, -2.6f, 0);
            transform.FindChild("LetterParent/letter-shadow").transform.localPosition = new Vector3(0f, -2.71f, 0f);

        }

        // Small A on narrow screens goes back to the panel origin after the offset set above.
        if (isSmallLetter && LetterChar == "A" && aspectRatio < 1.5f) {
            transform.FindChild("LetterPanel").localPosition = new Vector3(0, 0, 0);
        }

        // Started by name so that StopCoroutine("startPointingAnim") can stop it; stopping by name
        // only affects coroutines started by name.
        StartCoroutine("startPointingAnim");
    }

    /// <summary>
    /// Runs by Invoke after a letter is shown. It enables touch, lifts the Update block set by Next
    /// and Prev, plays the letter name when Constants.SOUND_STATUS is 0, and shows the lion, the
    /// hand and the close button.
    /// </summary>
    void PutLetterSound()
    {
        Constants.isTouchAvailable = true;
        isNextPressed = false;
        if (Constants.SOUND_STATUS == 0)
        {
            AudioPlayer.PlayOneShotAudio(thisSource, clip_Letter);
        }


        if (Lion != null) {
            Lion.SetActive(true);
        }
        // The hand is shown here; TraceArrow already started its tween when the letter was built.
        // When StickerScreenLaunch is 1, the hint restarts from stroke 0.
        HandObj.SetActive(true);
        if (Constants.StickerScreenLaunch == 1) {
            TraceArrow(0);
        }
        // The background copy of the lion is hidden while this screen's own lion is shown.
        if (GameObject.Find("GamePlayBG")) {
            GameObject.Find("GamePlayBG/Lion").SetActive(false);
        }
        GameObject.Find("GamePlayUI").GetComponent<GameplayUI>().closeBtn.SetActive(true);
    }

    /// <summary>
    /// Random.Range with ints excludes the upper bound, so ColorElement is 0 to 3 and the sprite
    /// loaded onto MainBG is Patterns/1 to Patterns/4.
    /// </summary>
    void ManagePattern()
    {

        ColorElement = UnityEngine.Random.Range(0, 4);
        Sprite spr = Resources.Load<Sprite>("Patterns/" + (ColorElement + 1).ToString());
        Image img = transform.FindChild("LetterPanel/MainBG").GetComponent<Image>();
        img.sprite = spr;
    }

    /// <summary>
    /// Sets the case flag before Start reads it, and only ever sets it to true. It also makes sure
    /// the game background exists and turns SoundObj's volume down to 0.3.
    /// </summary>
    void OnEnable()
    {
        if (LetterSelect.letterCase ==LetterSelect.LetterCase.LowerCase) {
            isSmallLetter = true;
        }
        if (GameObject.Find("GamePlayBG") == null) {
            StackManager.Instance.ShowGameBG(true);
        }
        GameObject.Find("SoundObj").GetComponent<AudioSource>().volume = 0.3f;
    }
        
    /// <summary>
    /// Removes what a letter leaves behind: the win effect, the game background and the dance
    /// coroutine. The launch count restarts once it passes 3.
    /// </summary>
    void OnDisable()
    {
        if (transform.FindChild("win(Clone)")) {
            Destroy(transform.FindChild("win(Clone)").gameObject);
        }
        StackManager.Instance.ShowGameBG(false);
        if (Constants.StickerScreenLaunch > 3) {
            Constants.StickerScreenLaunch = 0;
        }
        // Stops the dance by name, which matches how TracingComplete starts it.
        StopCoroutine("ManageLetterDance");
    }

    /// <summary>
    /// Tears down the current letter and builds the one at nextChar. It hides the next panel,
    /// recreates GamePlayBG, destroys stroke renderers, dots and panel shapes, resets counters and
    /// buttons, and loads the letter's paths from the XML data to rebuild through OnBaseOffBeizer.
    /// After 0.2 seconds it sets the model's visibility.
    /// </summary>
    System.Collections.IEnumerator OnNext()
    {
        // On screens below 1.5, LetterParent is enlarged to 1.5 before the rebuild.
        if (aspectRatio < 1.5f) {
            transform.FindChild("LetterParent").transform.localScale = new Vector3(1.5f, 1.5f, 0);
        }
        if (GameObject.Find("GameplayClose")) {
            GameObject.Find("GameplayClose").SetActive(false);
        }
        // The old letter's path prefab is destroyed before the new one is instantiated further
        // down.
        Destroy(letterPath);
        StopCoroutine("ManageLetterDance");
        GameObject nextPanel = GameObject.Find("GamePlayUI/panel_Next").gameObject;
        // The Next panel is hidden by zero scale; TracingComplete brings it back.
        nextPanel.transform.localScale = Vector3.zero;
        if (aspectRatio >= 1.5f) {
            nextPanel.GetComponent<RectTransform>().anchoredPosition = new Vector3(-115f, -100f, 0);
        }
        if (UIAspectManager.CurrentAspectRatio < 1.5f) {
                var pos = nextPanel.GetComponent<RectTransform>().position;
            nextPanel.GetComponent<RectTransform>().position = new Vector3(pos.x, pos.y, pos.z);
        }
        
       
        // Stops the Next button pulse that TracingComplete started by name.
        StopCoroutine("nextAnim");

        if (transform.FindChild("winstar(Clone)")) {
            Destroy(transform.FindChild("winstar(Clone)").gameObject);
        }

        // The panel image is made fully opaque before the model check at the end sets its final
        // alpha.
        Image ltr_shape = transform.FindChild("LetterPanel").GetComponent<Image>();
        ltr_shape.enabled = true;
        ltr_shape.color = new Color32(255, 255, 255, 255);
        if (GameObject.Find("GamePlayBG")) {
            Destroy(GameObject.Find("GamePlayBG"));
        }
        // Fresh GamePlayBG under the same parent as this screen, with its BGAnimation Location set
        // to 0.
        GameObject GamePlayBG = StackManager.SpawnUIObjectFromResource("UIPrefeb", "GamePlayBG");
        
        GamePlayBG.transform.SetParent(this.transform.parent);
        GamePlayBG.GetComponent<BGAnimation>().Location =0;
        transform.FindChild("LetterPanel").localScale = Vector3.one;
        // The shadow goes back to a scale of 0.66.
        transform.FindChild("LetterParent/letter-shadow").localScale = new Vector3(0.66f, 0.66f, 1f);
        // Removes the end-of-letter Animator added by TracingComplete so that LetterParent can be
        // laid out again.
        Destroy(transform.FindChild("LetterParent").GetComponent<Animator>());
        transform.FindChild("LetterPanel").localScale = Vector3.one;
        // Stops LetterPanel's Animation component.
        transform.FindChild("LetterPanel").GetComponent<Animation>().Stop();
        ColorElement = UnityEngine.Random.Range(0, 5);
        StackManager.Instance.PlayAudio();
        // New renderer list for the new letter; the old LineRenderers are destroyed with mainObj
        // below.
        lineDraw = new List<LineRenderer>();
        // Clears the press and release flags carried over from the old letter.
        isMouseRelease = isMousePressed = false;
        
        LineCompleted = false;
        isLineDestroy = false;
        if (transform.FindChild("win(Clone)")) {
            Destroy(transform.FindChild("win(Clone)").gameObject);
        }

        // Removes the old letter's dot parents. TotalLines still holds the old stroke count here
        // and is zeroed just after.
        for (int i = 1; i <= TotalLines; i++) {
            if (transform.FindChild("LineP_" + i)) {
                Destroy(transform.FindChild("LineP_" + i).gameObject);
                Destroy(transform.FindChild("LineP_" + i).gameObject);
                Destroy(transform.FindChild("LineP_" + i).gameObject);
            }
        }
        
        // Keeps MainBG and test_Traing and removes every other panel child. That includes any l_
        // shapes, SWD_ masks and Trace effect left from the old letter.
        foreach (Transform child in transform.FindChild("LetterPanel")) {
            if (child.name != "MainBG" && child.name != "test_Traing")
            {
                Destroy(child.gameObject);
            }
        }


        // The per-letter counters go back to zero before DrawPath runs, because SetDots and the
        // touch code index from them.
        SWD_count = 0;
        lastPointIndex = 0;
        currentLine = 0;
        TotalLines = 0;
        canvasIndex = 0;
        // Each renderer's material was created with new Material when the renderer was made, so it
        // is destroyed explicitly along with its object.
        if (transform.FindChild("mainObj").gameObject) {
            foreach (Transform child in transform.FindChild("mainObj")) {
                Destroy(child.GetComponent<LineRenderer>().material);
                Destroy(child.gameObject);
            }
            Destroy(transform.FindChild("mainObj").gameObject);
        }
        // A new mainObj replaces the destroyed one, as in Start, and the follower is hidden.
        mainObj = new GameObject();
        mainObj.name = "mainObj";
        mainObj.transform.SetParent(this.transform);
        Mvobj.SetActive(false);
        // Character and lineC are emptied before the new letter. DrawPath appends to lineC, so
        // strokes left in it would shift every stroke index.
        if (Character != null) {
            Character.Clear();
        }
        if (lineC != null) {
            lineC.Clear();
        }

        traceState = 0;
        LetterIndex = 0;

        // Prev shows from the second letter on. Next, inside panel_Next, is hidden when nextChar
        // has reached the end of LetterListGame.
        if (nextChar <= 0) {
            GameObject.Find("GamePlayUI").transform.FindChild("btnPrev").gameObject.SetActive(false);
        } else {
            GameObject.Find("GamePlayUI").transform.FindChild("btnPrev").gameObject.SetActive(true);
        }
        if (nextChar >= LetterListGame.Count) {
            GameObject.Find("GamePlayUI").transform.FindChild("panel_Next/btnNext").gameObject.SetActive(false);
        } else {
            GameObject.Find("GamePlayUI").transform.FindChild("panel_Next/btnNext").gameObject.SetActive(true);
        }
        // Marks the first build so that createShapeLetter applies the small M and W shift;
        // DrawPath clears it.
        loadFirstTime = true;
        // LetterListGame[nextChar] needs nextChar below Count. When nextChar reaches Count,
        // OnBtnNext wraps it to 0 before starting this coroutine.
        LetterChar = LetterListGame[nextChar];
        letterPath = (GameObject)(Instantiate(Resources.Load("ItweenLetter/" + LetterChar)));
        // The DefaultLetter resource's ToString() text goes to FillData. The count of the list it
        // returns becomes the stroke count in DrawPath.
        xmlPath = Resources.Load("DataFiles/DefaultLetter").ToString();
        Character = XMLParser.XMLInst.FillData(xmlPath, LetterChar, LetterSelect.letterCase.ToString());
        OnBaseOffBeizer();
        if (aspectRatio < 1.5f) {
            Lion.transform.localPosition = new Vector3(-4.96f, -3.03f, -2);
        } else {
            Lion.transform.localPosition = new Vector3(-5.32f, -3.03f, -2);
        }

        // Same layout rules as Start: M, W or small A move the lion further left on wide screens,
        // and small M and W shift the model and panel right.
        if (LetterChar == "M" || LetterChar == "W" || (LetterChar == "A") && isSmallLetter) {
            if (isSmallLetter) {
                if(LetterChar == "M") {
                    transform.FindChild("LetterParent").localPosition = new Vector3(1f, 0, -6.1f);
                    transform.FindChild("LetterPanel").localPosition = new Vector3(1f, 0, 0);
                }
                else if (LetterChar == "W") {
                    transform.FindChild("LetterParent").localPosition = new Vector3(0.7f, 0, -6.1f);
                    transform.FindChild("LetterPanel").localPosition = new Vector3(0.7f, 0, 0);
                }
                else if (LetterChar == "A") {

                    transform.FindChild("LetterPanel").localPosition = new Vector3(0f, 0.06f, 0);

                }
            }
            if (aspectRatio < 1.5f) {
                Lion.transform.localPosition = new Vector3(-4.96f, -3.03f, -2);
            } else {
                Lion.transform.localPosition = new Vector3(-5.7f, -3.03f, -3f);
            }
        } else {
            transform.FindChild("LetterParent").localPosition = new Vector3(0, 0, -6.1f);
            if (isSmallLetter) {
                if (LetterChar == "D" || LetterChar == "A") {
                    transform.FindChild("LetterPanel").localPosition = new Vector3(0f, 0.06f, 0);

                } else {
                    transform.FindChild("LetterPanel").localPosition = new Vector3(0f, 0f, 0f);
                }
            } else {
                transform.FindChild("LetterPanel").localPosition = new Vector3(0f, 0, 0);
            }
        }


        if (LetterSelect.letterCase == LetterSelect.LetterCase.UpperCase) {

            SpriteRenderer imageComponent = transform.FindChild("LetterParent/W").GetComponent<SpriteRenderer>();
            Sprite spr = Resources.Load<Sprite>("Letters/Capital/" + LetterChar);
            imageComponent.sprite = spr;
            Image image = transform.FindChild("LetterPanel").GetComponent<Image>();
            spr = Resources.Load<Sprite>("Letters/Caps/" + LetterChar);
            image.sprite = spr;
            image.SetNativeSize();

        } else {
            SpriteRenderer imageComponent = transform.FindChild("LetterParent/W").GetComponent<SpriteRenderer>();
            Sprite spr = Resources.Load<Sprite>("Letters/Small/" + LetterChar);
            imageComponent.sprite = spr;
            Image image = transform.FindChild("LetterPanel").GetComponent<Image>();
            spr = Resources.Load<Sprite>("Letters/Smalls/" + LetterChar);
            image.sprite = spr;
            image.SetNativeSize();
        }
       
        // When OnBtnNext or OnBtnPrev started this coroutine, isNextPressed still blocks Update
        // during this wait.
        yield return new WaitForSeconds(0.2f);
        // Clears rotations left by the end-of-letter dance.
        transform.FindChild("LetterPanel").eulerAngles = new Vector3(0, 0, 0);
        transform.FindChild("LetterParent/W").eulerAngles = new Vector3(0, 0, 0);
        if (!Constants.IsShowModel)
        {
            var ltr_color = transform.FindChild("LetterPanel").GetComponent<Image>();
            // An alpha of 3 out of 255 leaves the panel image nearly invisible while keeping it
            // enabled.
            ltr_color.color = new Color32(255, 255, 255, 3);
            transform.FindChild("LetterPanel/MainBG").GetComponent<Image>().enabled = false;
            transform.FindChild("LetterParent/W").gameObject.SetActive(false);

        }
        else
        {
            ManagePattern();
            var ltr_color = transform.FindChild("LetterPanel").GetComponent<Image>();
            ltr_color.enabled = true;
            ltr_color.color = new Color32(255, 255, 255, 255);
            transform.FindChild("LetterParent/W").gameObject.SetActive(true);
        }
        // Emptied last, so the next drawLine or DrawLineContinue call creates a renderer for
        // stroke 0.
        if (lineObjects != null) {
            lineObjects.Clear();
        }
        
    }

    /// <summary>
    /// Finishes setting up the current letter. It opens the sticker screen on every third launch,
    /// counts the launch, sets the model's visibility and scale, reloads the letter's clips and
    /// schedules PutLetterSound and Next_Lion. M and W wait 1.55 seconds; other letters wait 2.5.
    /// </summary>
    public void EnableOnNext()
    {
        firstTimeGreen = false;
        Constants.isTouchAvailable = false;
        // Example: counts 3 and 6 open the sticker screen, while 0 does not because of the > 0
        // test.
        if (Constants.StickerScreenLaunch > 0 && Constants.StickerScreenLaunch % 3 == 0) {
            transform.FindChild("leaves").localScale = Vector3.zero;
            // While the sticker screen shows, leaves is scaled to zero, and the sticker screen is
            // told it was opened from Gameplay.
            StackManager.SpawnObjectFromResource("UIPrefeb", "StickerScreen", true).GetComponent<StickerCollection>().Location = "Gameplay";
        }
        // Returning from the sticker screen does not count as a new launch.
        if (Constants.IsBackFromStickerScreen) {
            Constants.IsBackFromStickerScreen = false;
        } else {
            Constants.StickerScreenLaunch++;
        }
        
        
        transform.FindChild("LetterPanel").eulerAngles = new Vector3(0, 0, 0);
        transform.FindChild("LetterParent/W").eulerAngles = new Vector3(0, 0, 0);
        if (!Constants.IsShowModel) {
            var ltr_color = transform.FindChild("LetterPanel").GetComponent<Image>();
            ltr_color.color = new Color32(255, 255, 255, 3);
            transform.FindChild("LetterPanel/MainBG").GetComponent<Image>().enabled = false;
           transform.FindChild("LetterParent/W").gameObject.SetActive(false);
        } else {
            ManagePattern();
            var ltr_color = transform.FindChild("LetterPanel").GetComponent<Image>();
            ltr_color.enabled = true;
            ltr_color.color = new Color32(255, 255, 255, 255);
            transform.FindChild("LetterParent/W").gameObject.SetActive(true);
        }

        if (aspectRatio < 1.5f) {
            if (LetterChar == "M" || LetterChar == "W" || (LetterChar == "A" && isSmallLetter || (LetterChar == "M" && isSmallLetter || LetterChar == "W" && isSmallLetter))) {
                transform.FindChild("LetterPanel").localScale = new Vector3(0.85f, 0.85f, 0);
                transform.FindChild("LetterParent/W").localScale = new Vector3(0.85f, 0.85f, 0);
                transform.FindChild("LetterParent/W").localPosition = new Vector3(0, -2.22f, 0);
                transform.FindChild("LetterParent/letter-shadow").transform.localPosition = new Vector3(0f, -2.39f, 0f);
            } else {
                transform.FindChild("LetterParent/letter-shadow").transform.localPosition = new Vector3(0f, -2.71f, 0f);
            }
        } else {
            transform.FindChild("LetterParent/W").localScale = new Vector3(1, 1, 0);
            transform.FindChild("LetterParent/W").localPosition = new Vector3(0, -2.6f, 0);
            transform.FindChild("LetterParent/letter-shadow").transform.localPosition = new Vector3(0f, -2.71f, 0f);
        }

        if (lineObjects != null) {
            lineObjects.Clear();
        }


        // Clips reloaded for the letter that OnNext set.
        clip_Letter = Resources.Load<AudioClip>("LetterSound/" + LetterChar);
        clip_Letter1 = Resources.Load<AudioClip>("LetterSound/" + LetterChar + "_PH");
        // PutLetterSound and Next_Lion share the same delay, so the sound, hand and lion come back
        // together.
        if (LetterChar == "M" || LetterChar == "W") {
            Invoke("PutLetterSound", 1.55f);
            Invoke("Next_Lion", 1.55f);
        } else {
            Invoke("PutLetterSound", 2.5f);
            Invoke("Next_Lion", 2.5f);
        }

        

        // The current lion is destroyed now, and Next_Lion builds a new one when its Invoke fires.
        if (transform.FindChild("Lion")) {
            Destroy(transform.FindChild("Lion").gameObject);
        }
    }

    /// <summary>
    /// Instantiates a new lion, places it by letter and aspect ratio, shows it and restarts the
    /// idle loop. The old Lion was destroyed by EnableOnNext well before this runs, so FindChild
    /// finds the new instance.
    /// </summary>
    void Next_Lion()
    {
        Lion = (GameObject)(Instantiate(Resources.Load("Animation/newLion")));
        Lion.transform.name = "Lion";
        Lion.transform.SetParent(this.transform);
        Lion.transform.localScale = new Vector3(1, 1, 1);
        // M, W and small A place the lion at x -5.7 on wide screens; other letters use -5.32.
        if (LetterChar == "M" || LetterChar == "W" || (LetterChar == "A" && isSmallLetter)) {
            if (aspectRatio < 1.5f) {
                Lion.transform.localPosition = new Vector3(-4.96f, -3.03f, -2);
            } else {
                Lion.transform.localPosition = new Vector3(-5.7f, -3.03f, -3f);
            }
        } else {
            if (aspectRatio < 1.5f) {
                Lion.transform.localPosition = new Vector3(-4.96f, -3.03f, -2);
            } else {
                Lion.transform.localPosition = new Vector3(-5.32f, -3.03f, -2);
            }
        }
        Lion.SetActive(true);
        lion = transform.FindChild("Lion").GetComponent<LionAnimModel>();
        // Restarts the idle loop for the new lion, since the loop reads the lion's Animator once.
        StartCoroutine("startPointingAnim");
    }

    /// <summary>
    /// Stops the end-of-letter animations and puts the model, panel, Done object and Shadow back to
    /// their resting transforms.
    /// </summary>
    void stopanimation()
    {
        // EnableClick runs first, so LetterPanel is back under this transform before it is moved.
        EnableClick();
        // Ends the scale tween on Done that TracingComplete started.
        iTween.Stop(transform.Find("Done").gameObject);
        Destroy((transform.FindChild("LetterParent").GetComponent<Animator>()));
        if (transform.FindChild("LetterPanel").GetComponent<Animation>().isPlaying) {
            transform.FindChild("LetterPanel").GetComponent<Animation>().Stop();
        }
        if (GameObject.Find("GamePlayUI").transform.FindChild("Shadow").GetComponent<Animation>().isPlaying) {
            GameObject.Find("GamePlayUI").transform.FindChild("Shadow").GetComponent<Animation>().Stop();
        }
        transform.FindChild("LetterParent/W").localPosition = new Vector3(0, -2.6f, 0);
        transform.FindChild("LetterParent/W").localScale = Vector3.one;
        transform.FindChild("LetterPanel").localPosition = new Vector3(0, 0, -4.5f);
        // Done is hidden by zero scale.
        transform.FindChild("Done").localScale = Vector3.zero;

        GameObject.Find("GamePlayUI").transform.FindChild("Shadow").localScale = Vector3.one;
    }

    /// <summary>
    /// Leaves the tracing screen. It removes the lion, the path prefab and the win effect, resets
    /// the launch count, stops the animations and loops, restores the panel's scale and position
    /// and runs CloseScreen.
    /// </summary>
    public void OnBtnClose()
    {
        // Nothing happens while StackManager reports a leaf animation.
        if (!StackManager.IsLeafAnimation) {
            if (transform.FindChild("Lion")) {
                Destroy(transform.FindChild("Lion").gameObject);
            }
            Destroy(letterPath);
            if (transform.FindChild("win(Clone)")) {
                Destroy(transform.FindChild("win(Clone)").gameObject);
            }
            // Leaving the screen restarts the sticker count.
            Constants.StickerScreenLaunch = 0;
            stopanimation();
            // The three loops are stopped by the names they were started with.
            StopCoroutine("startPointingAnim");
            StopCoroutine("ManageLetterDance");
            StopCoroutine("startAnimationAfterComplete");
            if (transform.FindChild("LetterPanel").GetComponent<Animation>().isPlaying)
                transform.FindChild("LetterPanel").GetComponent<Animation>().Stop();
            // GameObject.Find searches the scene by name. The parent test decides between the
            // scale of 1 or 0.85 used for this screen's own panel and the 0.666 used otherwise.
            if (GameObject.Find("LetterPanel")) {

                GameObject setpanel = GameObject.Find("LetterPanel");
                if (setpanel.transform.parent == transform) {
                    if (aspectRatio < 1.5f) {
                        // Both cases are tested, since CaptureScreen lowercases LetterChar for
                        // small letters.
                        if (LetterChar == "M" || LetterChar == "W" || (LetterChar == "a" || LetterChar == "A") && isSmallLetter || (LetterChar == "m" && isSmallLetter || LetterChar == "w" && isSmallLetter)) {
                            setpanel.transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
                            transform.FindChild("LetterParent/W").transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
                            transform.FindChild("LetterParent/W").transform.localPosition = new Vector3(0, -2.2f, 0);
                        } else {
                            setpanel.transform.localScale = Vector3.one;
                        }
                    } else {
                        setpanel.transform.localScale = Vector3.one;
                    }

                    // Small M and W get the same rightward shift as at load, with the z of -4.5
                    // that stopanimation also uses.
                    if (LetterChar == "m" || LetterChar == "M") {
                        if (isSmallLetter) {
                            setpanel.transform.localPosition = new Vector3(1f, 0, -4.5f);
                        }
                    }

                    if (LetterChar == "w" || LetterChar == "W") {
                        if (isSmallLetter) {
                            setpanel.transform.localPosition = new Vector3(0.7f, 0, -4.5f);
                        }
                    }
                } else {
                    setpanel.transform.localScale = new Vector3(0.666f, 0.666f, 1);
                    if (LetterChar == "m" || LetterChar == "M") {
                        if (isSmallLetter) {
                            setpanel.transform.localPosition = new Vector3(1f, 0, -4.5f);
                        }
                    }

                    if (LetterChar == "w" || LetterChar == "W") {
                        if (isSmallLetter) {
                            setpanel.transform.localPosition = new Vector3(0.7f, 0, -4.5f);
                        }
                    }
                }
            }
            StackManager.Instance.PlayAudio();
            StartCoroutine("CloseScreen");
        }
    }

    /// <summary>
    /// Removes the gameplay UI, shows the game background and a Leaves transition scaled by 64 at z
    /// -100, waits one second, then opens LetterSelection with the current case.
    /// </summary>
    IEnumerator CloseScreen()
    {
        if (GameObject.Find("GamePlayBG")) {
            Destroy(GameObject.Find("GamePlayBG"));
        }
        if (GameObject.Find("GameplayClose")) {
            Destroy(GameObject.Find("GameplayClose"));
        }

        Destroy(GameObject.Find("GamePlayUI"));
        StackManager.Instance.ShowGameBG(true);
        GameObject SpawnObject = StackManager.SpawnUIObjectFromResource("UIPrefeb", "Leaves");
        SpawnObject.GetComponent<RectTransform>().localScale = new Vector3(64f, 64f, 64f);
        SpawnObject.transform.localPosition = new Vector3(0f, 0f, -100f);
        // One second for the leaves transition before the selection screen appears.
        yield return new WaitForSeconds(1f);
        StackManager.SpawnObjectFromResource("UIPrefeb", "LetterSelection", true).GetComponent<LetterSelect>().SetLetter(isSmallLetter);
    }

    /// <summary>
    /// Advances to the next letter unless the completion sequence is running. Example: in the full
    /// 26-letter list, nextChar 25 becomes 26 and closes the screen; in a 10-letter teaching list,
    /// 9 becomes 10, equals Count, wraps to 0, and OnNext shows the first letter again.
    /// </summary>
    public void OnBtnNext()
    {
        firstTimeGreen = false;
        if (!isTracingComplete) {
            // Stops the lion loops and the end-of-letter animations before the scene is rebuilt.
            StopCoroutine("startPointingAnim");
            StopCoroutine("startAnimationAfterComplete");

            stopanimation();

            // nextChar must be below Count to advance.
            if (nextChar < LetterListGame.Count) {
                // Blocks touches until PutLetterSound clears the flag.
                isNextPressed = true;
                nextChar++;
                // Reaching 26 closes the screen instead of loading a letter.
                if(nextChar == 26) {
                    OnBtnClose();
                } else {
                    // Past the end of a shorter list, the index wraps to the first letter.
                    if (LetterListGame.Count == nextChar) {
                        nextChar = 0;
                    }
                    StartCoroutine("OnNext");
                }
            }
        }

        
    }

    /// <summary>
    /// Rebuilds the letter at the current nextChar once the sticker screen is done.
    /// </summary>
    public void BackFromStickerScreen()
    {
        StartCoroutine("OnNext");
    }

    /// <summary>
    /// Steps back one letter, under the same guard as OnBtnNext. Example: nextChar 3 becomes 2; at
    /// 0 nothing happens, and there is no wrap to the end of the list.
    /// </summary>
    public void OnBtnPrev()
    {
        firstTimeGreen = false;
        if (!isTracingComplete) {
            StopCoroutine("startPointingAnim");
            StopCoroutine("startAnimationAfterComplete");
            stopanimation();
            // Only indexes from 1 to Count - 1 can step back.
            if (nextChar > 0 && nextChar < LetterListGame.Count) {
                isNextPressed = true;
                nextChar--;

                StartCoroutine(OnNext());

            }
        }
    }

    /// <summary>
    /// Lion is the instantiated lion object and lion is its LionAnimModel. Both are replaced
    /// whenever a new lion is made.
    /// </summary>
    GameObject Lion;
    LionAnimModel lion;

    /// <summary>
    /// Starts a new vctrItwnList and builds the letter from Character through DrawPath. lineC,
    /// currentLine and the LetterPanel children are not reset here; OnNext clears them before
    /// calling it.
    /// </summary>
    public void OnBaseOffBeizer()
    {
        // The old list is cleared and replaced before DrawPath appends one array per stroke.
        if (vctrItwnList != null) {
            vctrItwnList.Clear();
            vctrItwnList = null;
        }
        vctrItwnList = new List<Vector3[]>();
        DrawPath(Character);
    }

    #region UPDATED CODE 27-02-2017

    /// <summary>
    /// Builds a letter in a fixed order. RenderiTweenPath fills vctrItwnList and lineC for every
    /// stroke; then SetDots reads vctrItwnList, the shape loop reads lineC, and TraceArrow reads
    /// stroke currentLine's points. Only the number of lists in CharacterLines is read, because the
    /// points themselves come from the paths.
    /// </summary>
    void DrawPath(List<List<Vector3>> CharacterLines)
    {
        // TotalLines is taken from Character's count, which decides how many paths are looked up.
        TotalLines = CharacterLines.Count;
        for (int x = 0; x < CharacterLines.Count; x++)
        {
            RenderiTweenPath(LetterChar, x);
        }
        SetDots();
        // One shape per even segment. Example: a stroke of 12 points has 11 segments and gets
        // shapes l_j_0, l_j_2 and so on up to l_j_10.
        for (int j = 0; j < TotalLines; j++)
        {
            // lineC[j] must exist for each j below TotalLines, so lineC has to start empty before
            // DrawPath appends to it.
            for (int k = 0; k < lineC[j].Count-1; k++)
            {
                createShapeLetter(j, lineC[j][k], lineC[j][k + 1]);
            }
            // Resetting lineIndex after each stroke makes shape names restart at 0 for every
            // stroke.
            lineIndex = 0;
        }
        firstTimeGreen = true;
        loadFirstTime = false;
        // Starts the hint hand on the stroke to trace and clears LineCompleted.
        TraceArrow(currentLine);
    }

    /// <summary>
    /// Reads the raw points of one stroke and stores them in vctrItwnList. It appends to lineC a
    /// denser copy in which neighbouring inserted points are at most 0.5 apart, so the 2-unit hit
    /// boxes used while tracing overlap.
    /// </summary>
    void RenderiTweenPath(string character, int lineId)
    {
        string path = string.Empty;
        List<Vector3> points = new List<Vector3>();
        string selectCase = string.Empty;
        
        // Path names are the upper case letter plus the 1-based stroke number, such as B2, or L_
        // plus the lower case letter and the number, such as L_b2.
        if (!isSmallLetter)
        {
            selectCase = "UpperCase";
            path = LetterChar.ToUpper() + "" + (lineId + 1);
        }
        else
        {
            selectCase = "LowerCase";
            path = "L_" + LetterChar.ToLower() + "" + (lineId + 1);
        }

        Vector3[] vctItween;

        if (!isFromXML)
        {
            vctItween = new Vector3[iTweenPath.GetPath(path).Length];
            vctItween = iTweenPath.GetPath(path);
        }
        else
        {
            // XML mode asks XMLParser for the stroke by letter, case name and 1-based stroke
            // number.
            vctItween = XMLParser.XMLInst.GetPoints(LetterChar, selectCase, (lineId + 1));
        }


        // The same array object is stored, so the z values TraceArrow writes into it show up in
        // later SetDots calls.
        vctrItwnList.Add(vctItween);

        for (int i = 0; i < vctItween.Count(); i++)
        {
            if (aspectRatio < 1.5f) {
                points.Add(vctItween[i]);
            }else {
                points.Add(vctItween[i]);
            }
        }
        // SamePoint becomes this stroke's entry in lineC.
        List<Vector3> SamePoint = new List<Vector3>();
        // With fewer than two points, the stroke falls back to the points field.
        if (points.Count < 2)
        {
            points = this.points;
        }

        // Densifies the stroke: a pair of points more than 0.5 apart on either axis gets
        // intermediate points from the loop below, and closer points are copied as they are.
        for (int i = 0; i < points.Count; i++)
        {
            if (i > 0)
            {
                // The check is per axis, so (0,0) to (0.4,0.4) is kept as it is although its
                // length is about 0.57.
                float distx = Mathf.Abs(points[i].x - points[i - 1].x);
                float disty = Mathf.Abs(points[i].y - points[i - 1].y);
                if (distx > 0.5f || disty > 0.5f)
                {
                    Vector3 StartPoint = points[i];
                    Vector3 EndPoint = points[i - 1];
                    // The loop halves from points[i] toward the last inserted point until the half
                    // step is at most 0.5, inserts that midpoint, and starts again from points[i].
                    // Example from (0,0) to (2,0): it inserts 0.5, 0.875, 1.15625, 1.578125 and
                    // 1.7890625, then 2, and no gap exceeds 0.5.
                    while (true)
                    {
                        Vector3 midPoint = new Vector3((StartPoint.x + EndPoint.x) / 2, (StartPoint.y + EndPoint.y) / 2, StartPoint.z);
                        float halfSpan = Mathf.Sqrt(Mathf.Pow(midPoint.x - EndPoint.x, 2) + Mathf.Pow(midPoint.y - EndPoint.y, 2));
                        if (halfSpan > 0.5f)
                        {
                            StartPoint = midPoint;
                        }
                        else
                        {
                            SamePoint.Add(midPoint);
                            float span = Mathf.Sqrt(Mathf.Pow(StartPoint.x - EndPoint.x, 2) + Mathf.Pow(StartPoint.y - EndPoint.y, 2));
                            // The span can only be 0.5 or less when StartPoint is back at
                            // points[i]. StartPoint moves only after a half step above 0.5, that
                            // is a span above 1, so a moved StartPoint still leaves more than 0.5
                            // here. Adding points[i] therefore closes the segment without a gap
                            // above 0.5.
                            if (span > 0.5f)
                            {
                                StartPoint = points[i];
                                EndPoint = midPoint;
                            }
                            else
                            {
                                SamePoint.Add(points[i]);
                                break;
                            }
                        }
                    }

                }
                else
                {
                    SamePoint.Add(points[i]);
                }
            }
            else
            {
                // The first point is copied as it is.
                SamePoint.Add(points[i]);
            }
        }
        // lineC's entry j belongs to stroke j, because strokes are rendered in order into an empty
        // lineC.
        lineC.Add(SamePoint);
    }

    // Dots added on Letter ..
    void SetDots()
    {
        // Creates a parent LineP_j for every stroke from the current one on. Each gets a dot for
        // every raw path point except the last, and a target_End arrow at the last point. Only the
        // current stroke's parent stays active; SetEndTarget and the release code switch the next
        // one on.
        for (int j = (currentLine + 1); j <= TotalLines; j++) {
            GameObject dotsParent = new GameObject();
            // Named LineP_j so that later code finds a stroke's dots by its 1-based number.
            dotsParent.name = "LineP_" + (j);
            dotsParent.transform.SetParent(this.transform);
            // Strokes are 1-based here, so parent LineP_j reads vctrItwnList[j - 1].
            Vector3[] worldPositions = vctrItwnList[j - 1];

            List<Vector3> newV3 = new List<Vector3>();
            string Dot_path = string.Empty;
            // Dot1 is used instead of Dot when the model is hidden.
            if (Constants.IsShowModel) {
                Dot_path = "UIPrefeb/Dot";
            }
            else {
                Dot_path = "UIPrefeb/Dot1";
            }
            int count = worldPositions.Length;
            Vector3[] worldPositions1 = new Vector3[count];
            // Dots are laid at z 0 whatever z the path points carry.
            for (int i = 0; i < count; i++) {

                worldPositions1[i] = new Vector3(worldPositions[i].x, worldPositions[i].y, 0);
            }
            // The last point is left out because target_End marks it. Dots are named d_j_i in path
            // order, and chkDotExistNew and HandFromBtwn read the children in that order.
            for (int i = 0; i < worldPositions1.Length - 1; i++) {
                GameObject dot = (GameObject)Instantiate(Resources.Load(Dot_path));
                dot.name = "d_" + j + "_" + i;
                dot.transform.SetParent(dotsParent.transform);
                // Wide letters on screens below 1.5 put their dots at 0.85 of the path position,
                // the factor Start applies to their panel.
                if (aspectRatio < 1.5f) {
                    if (LetterChar == "W" || LetterChar == "M" || (LetterChar == "A" && isSmallLetter || (LetterChar == "M" && isSmallLetter || LetterChar == "W" && isSmallLetter))) {

                        dot.transform.localPosition = worldPositions1[i];
                        dot.transform.localPosition = new Vector3(worldPositions1[i].x * 0.85f, worldPositions1[i].y * 0.85f, 0);

                    } else {

                        dot.transform.localPosition = worldPositions1[i];
                    }
                } else {
                    dot.transform.localPosition = worldPositions1[i];
                }
                
                newV3.Add(worldPositions1[i]);
            }

            // Parents for strokes after the current one start hidden.
            if (j > currentLine + 1) {
                dotsParent.SetActive(false);
            }

            // Needs at least two path points, because the last segment sets the arrow's direction.
            Vector3 endPoint = worldPositions[worldPositions.Count() - 1];
            Vector3 beforeEndPoint = worldPositions[worldPositions.Count() - 2];

            // target_End is added after the dots, so it is the last child of its parent.
            GameObject endTarget = StackManager.SpawnObjectFromResource("UIPrefeb", "target_End", true);
            endTarget.transform.SetParent(dotsParent.transform);
            // The arrow is sized 1 by 1 and scaled to 0.7 by 0.6.
            endTarget.GetComponent<RectTransform>().sizeDelta = new Vector2(1f, 1f);
            endTarget.transform.localScale = new Vector3(0.7f, 0.6f, 1);
            if (aspectRatio < 1.5f) {
                if (LetterChar == "M" || LetterChar == "W" || (LetterChar == "A" && isSmallLetter || (LetterChar == "M" && isSmallLetter || LetterChar == "W" && isSmallLetter))) {
                    // The arrow for wide letters on narrow screens is placed at 0.83 of the path
                    // point.
                    endTarget.transform.localPosition = worldPositions[worldPositions1.Length - 1] * 0.83f;
                } else {
                    endTarget.transform.localPosition = worldPositions[worldPositions1.Length - 1];
                }
            } else {
                endTarget.transform.localPosition = worldPositions[worldPositions1.Length - 1];
            }
            // The angle is the last segment's direction measured from +x, plus 90 degrees for the
            // sprite. Example: a stroke ending downward has direction (0,-1), atan2 gives -90 and
            // the arrow gets rotation 0; one ending rightward gets 90.
            Vector3 Dir = (endPoint - beforeEndPoint);
            float angle = Mathf.Atan2(Dir.y, Dir.x) * Mathf.Rad2Deg;
            endTarget.transform.eulerAngles = new Vector3(0, 0, 90 + (angle));
        }
    }

    /// <summary>
    /// Offsets pos by distance along a heading measured from +y toward +x, since x uses sine and y
    /// cosine. Example: angle 90 with distance 2 adds (2,0), and angle 0 adds (0,2).
    /// </summary>
    Vector3 GetDestinationFromPosition(Vector3 pos, float angle, float distance)
    {
        float angleInRad = angle * Mathf.Deg2Rad;
        float x = Mathf.Sin(angleInRad) * distance;
        float y = Mathf.Cos(angleInRad) * distance;
        return pos + new Vector3(x, y, 0.0f);
    }

    #endregion
    /// <summary>
    /// Draws points as a Bezier path. It creates a line object under mainObj, samples the curve
    /// with BezierPath, scales the samples by referancePoint, adds a densified copy to LineList and
    /// draws the scaled samples. If BezierPath yields fewer than two points, the input list is used
    /// and is scaled in place.
    /// </summary>
    void RenderBezier(List<Vector3> points, int lineId)
    {
        GameObject go = new GameObject();
        line = go.AddComponent<LineRenderer>();
        // The Bezier line gets a new material with the Mobile/Particles/Additive shader, a width
        // of 0.6 and black colour.
        line.material = new Material(Shader.Find("Mobile/Particles/Additive"));
        line.SetVertexCount(0);
        line.SetWidth(0.6f, 0.6f);
        line.SetColors(Color.black, Color.black);
        line.useWorldSpace = true;
        pointsList = new List<Vector3>();
        // Every Bezier line gets the same name, C1.
        go.name = "C" + (1);
        go.transform.SetParent(mainObj.transform);
        BezierPath bp = new BezierPath();

        bp.SetControlPoints(points);
        List<Vector3> vp = bp.GetDrawingPoints2();
        List<Vector3> SamePoint = new List<Vector3>();
        if (vp.Count < 2) {
            vp = points;
        }

        // Each sample is scaled before its gap to the previous, already scaled sample is measured,
        // so the 0.5 limit applies in scaled units.
        for (int i = 0; i < vp.Count; i++) {

            vp[i] = vp[i] * referancePoint;

            if (i > 0) {
                float distx = Mathf.Abs(vp[i].x - vp[i - 1].x);
                float disty = Mathf.Abs(vp[i].y - vp[i - 1].y);
                if (distx > 0.5f || disty > 0.5f) {
                    Vector3 StartPoint = vp[i];
                    Vector3 EndPoint = vp[i - 1];
                    // Same densifying loop as in RenderiTweenPath.
                    while (true) {
                        Vector3 midPoint = new Vector3((StartPoint.x + EndPoint.x) / 2, (StartPoint.y + EndPoint.y) / 2, StartPoint.z);
                        float halfSpan = Mathf.Sqrt(Mathf.Pow(midPoint.x - EndPoint.x, 2) + Mathf.Pow(midPoint.y - EndPoint.y, 2));
                        if (halfSpan > 0.5f) {
                            StartPoint = midPoint;
                        } else {
                            SamePoint.Add(midPoint);
                            float span = Mathf.Sqrt(Mathf.Pow(StartPoint.x - EndPoint.x, 2) + Mathf.Pow(StartPoint.y - EndPoint.y, 2));
                            if (span > 0.5f) {
                                StartPoint = vp[i];
                                EndPoint = midPoint;
                            } else {
                                SamePoint.Add(vp[i]);
                                break;
                            }
                        }
                    }

                } else {
                    SamePoint.Add(vp[i]);
                }
            } else {
                SamePoint.Add(vp[i]);
            }
        }
        LineList.Add(SamePoint);
        // The line shows vp, not the densified SamePoint list.
        SetLinePoints(vp, line);
    }
    /// <summary>
    /// Sets the vertex count before the positions, since SetPosition needs the index to exist.
    /// </summary>
    private void SetLinePoints(List<Vector3> drawingPoints, LineRenderer line)
    {
        line.SetVertexCount(drawingPoints.Count);
        for (int i = 0; i < drawingPoints.Count; i++) {
            line.SetPosition(i, drawingPoints[i]);
        }
    }

    /// <summary>
    /// Restarts the looping hint hand on stroke LineCount and clears LineCompleted, which keeps the
    /// release handler from running its next-stroke setup twice. Arrow is the stored array itself,
    /// so the z of -6.2 written below also changes vctrItwnList.
    /// </summary>
    public void TraceArrow(int LineCount)
    {
        LineCompleted = false;
        Vector3[] Arrow = new Vector3[vctrItwnList[LineCount].Length];
        Arrow = vctrItwnList[LineCount];

        for (int i = 0; i < Arrow.Count(); i++) {
            Arrow[i] = new Vector3(Arrow[i].x, Arrow[i].y, -6.2f);
        }

        itweenArray1 = new Vector3[Arrow.Length];
        for (int i = 0; i < Arrow.Length; i++) {

            // Wide letters use 0.87 of the path; this copy is only used below when the aspect
            // ratio is under 1.5.
            if (LetterChar == "M" || LetterChar == "W" || (LetterChar == "A" && isSmallLetter || (LetterChar == "M" && isSmallLetter || LetterChar == "W" && isSmallLetter))) {

                itweenArray1[i] = new Vector3(Arrow[i].x * 0.87f, Arrow[i].y * 0.87f, -6.2f);
            } else {
                itweenArray1[i] = new Vector3(Arrow[i].x, Arrow[i].y, -6.2f);
            }
        }
        // Any running hand tween is stopped before a new one starts; StopHandAnimation acts only
        // while the hand is active.
        StopHandAnimation();
        HandObj.transform.localPosition = new Vector3(Arrow[0].x, Arrow[0].y, -6.2f);

        if (aspectRatio < 1.5f) {
            HandObj.transform.localPosition = new Vector3(itweenArray1[0].x, itweenArray1[0].y, -6.2f);
            HandObj.SetActive(true);
            // Moves along the points over 2 seconds, after a 0.1 second delay, and loops.
            iTween.MoveTo(HandObj, iTween.Hash("path", itweenArray1, "time", 2, "delay", .1f, "LoopType", iTween.LoopType.loop, "easeType", iTween.EaseType.linear));
        }else {
            HandObj.transform.localPosition = new Vector3(Arrow[0].x, Arrow[0].y, -6.2f);
            HandObj.SetActive(true);
            iTween.MoveTo(HandObj, iTween.Hash("path", Arrow, "time", 2, "delay", .1f, "LoopType", iTween.LoopType.loop, "easeType", iTween.EaseType.linear));
        }
        
    }
                  
    /// <summary>
    /// Replays the hint from where the user stopped. It hides test_Traing and the hand, waits 0.2
    /// seconds, then loops the hand over the remaining children of the current stroke's dot parent.
    /// target_End is the last child, so the path ends at the stroke's end. Update stops this
    /// coroutine by name when a new touch begins.
    /// </summary>
    IEnumerator HandFromBtwn()
    {
        Transform LetterPanel = transform.FindChild("LetterPanel");
        // test_Traing is hidden while the hint replays.
        LetterPanel.FindChild("test_Traing").gameObject.SetActive(false);
        HandObj.SetActive(false);
        yield return new WaitForSeconds(.2f);
        Transform dotsParent = transform.FindChild("LineP_" + (currentLine + 1));
        Transform selLine = transform.FindChild("LetterPanel/test_Traing");

        // Dots the user passed were destroyed by chkDotExistNew before the wait, so only the
        // remaining ones are read.
        Vector3[] dotPositions = new Vector3[dotsParent.childCount];
        for (int i = 0; i < dotsParent.childCount; i++) {
            dotPositions[i] = dotsParent.GetChild(i).localPosition;
        }

        Vector3[] Arrow = dotPositions;
        // The hand runs at z 0 here, unlike the -6.2 used in TraceArrow.
        for (int i = 0; i < Arrow.Count(); i++) {
            Arrow[i] = new Vector3(Arrow[i].x, Arrow[i].y, 0);
        }
        HandObj.transform.localPosition = new Vector3(Arrow[0].x, Arrow[0].y, 0);

        HandObj.SetActive(true);
        // Same 2-second looping tween as TraceArrow.
        iTween.MoveTo(HandObj, iTween.Hash("path", Arrow, "time", 2, "delay", .1f, "LoopType", iTween.LoopType.loop, "easeType", iTween.EaseType.linear));
    }

    /// <summary>
    /// Finishes the current stroke in one go. It turns the stroke's end arrow into a mask when the
    /// model is hidden, reveals its even shapes, removes its dots, advances currentLine and plays a
    /// stroke or letter sound. Then it either sets up the next stroke or, after the last stroke
    /// with traceState 1, runs the completion sequence.
    /// </summary>
    void SetEndTargetInBtwn()
    {
        // The hint stops while the stroke is being finished.
        StopHandAnimation();
        Transform dotsParent = transform.FindChild("LineP_" + (currentLine + 1));
        // A mask is made only when target_End remains and the model is hidden.
        if (dotsParent.FindChild("target_End") != null && !Constants.IsShowModel)
        {
            // MaskImage named SWD_stroke_count, placed at the arrow's position and sized 2 by 2
            // unless a case below overrides it.
            GameObject mvObj = (GameObject)Instantiate(Resources.Load("MaskImage"));
            mvObj.name = "SWD_" + (currentLine) + "_" + SWD_count;
            mvObj.transform.SetParent(transform.FindChild("LetterPanel").transform);
            mvObj.transform.localScale = new Vector3(1, 1, 1);
            mvObj.GetComponent<RectTransform>().sizeDelta = new Vector2(2f, 2f);
            Vector3 pos = dotsParent.FindChild("target_End").localPosition;
            // The arrow's position is read before the arrow is destroyed.
            Destroy(dotsParent.FindChild("target_End").gameObject);
            // Small W subtracts 0.7, the x at which Start and OnNext place its panel.
            if (LetterChar == "W" && isSmallLetter) {
                mvObj.transform.localPosition = new Vector3(pos.x - 0.7f, pos.y, 0);
            } else {
                mvObj.transform.localPosition = new Vector3(pos.x, pos.y, 0);
                if (!isSmallLetter) {
                    // Upper case mask sizes and rotations by letter and stroke; the lower case
                    // ones follow in the else branch. SetEndTarget repeats the same table for
                    // stroke currentLine - 1.
                    if (currentLine == 0 && (LetterChar == "B" || LetterChar == "D" || LetterChar == "E" || LetterChar == "F" || LetterChar == "G" || LetterChar == "H" || LetterChar == "I" || LetterChar == "K" || LetterChar == "L" || LetterChar == "N" || LetterChar == "P" || LetterChar == "R" || LetterChar == "T" || LetterChar == "V" || LetterChar == "Y")) {
                        mvObj.GetComponent<RectTransform>().sizeDelta = new Vector2(1.1f, 2f);
                        if (LetterChar == "I") {
                            mvObj.GetComponent<RectTransform>().sizeDelta = new Vector2(2f, 2f);
                            mvObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -1.81f);
                        }
                        else if (LetterChar == "Y") {
                            mvObj.GetComponent<RectTransform>().sizeDelta = new Vector2(1.1f, 0.5f);
                        }
                    } else if (currentLine == 1 && LetterChar == "H") {
                        mvObj.GetComponent<RectTransform>().sizeDelta = new Vector2(1.1f, 2f);
                    } else if (currentLine == 2 && LetterChar == "H") {
                        mvObj.GetComponent<RectTransform>().sizeDelta = new Vector2(2.5f, 2f);
                    } else if (currentLine == 1 && LetterChar == "I") {
                        mvObj.GetComponent<RectTransform>().sizeDelta = new Vector2(3.5f, 2f);
                    } else if (LetterChar == "A" && (currentLine == 0 || currentLine == 1)) {
                        mvObj.GetComponent<RectTransform>().sizeDelta = new Vector2(1.1f, 2f);
                    } else if (LetterChar == "N" && currentLine == 1) {
                        mvObj.GetComponent<RectTransform>().sizeDelta = new Vector2(1.1f, 2f);
                        mvObj.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 30);
                    } else if (currentLine == 1 && LetterChar == "Y") {
                        mvObj.GetComponent<RectTransform>().sizeDelta = new Vector2(1, 1);
                    } else if (LetterChar == "Z") {
                        if (currentLine == 0) {
                            mvObj.GetComponent<RectTransform>().sizeDelta = new Vector2(2, 1.1f);
                        } else if (currentLine == 1 && (SWD_count >= 8)) {
                            mvObj.GetComponent<RectTransform>().sizeDelta = new Vector2(1.1f, 2);
                            mvObj.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, -36);
                        } else if (currentLine == 1) {
                            mvObj.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 30);
                            mvObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(-2.6f, -2.8f);
                        }
                    } else if (LetterChar == "B" && currentLine == 1) {
                        mvObj.GetComponent<RectTransform>().sizeDelta = new Vector2(1, 1);
                    }
                } else {
                    // Lower case masks, for the first and second strokes.
                    if (currentLine == 0) {
                        if (LetterChar == "A" || LetterChar == "B" || LetterChar == "D" || LetterChar == "F" || LetterChar == "G" || LetterChar == "H" || LetterChar == "K" || LetterChar == "M" || LetterChar == "N" || LetterChar == "P" || LetterChar == "Q" || LetterChar == "R" || LetterChar == "T" || LetterChar == "V" || LetterChar == "Y") {
                            mvObj.GetComponent<RectTransform>().sizeDelta = new Vector2(1.1f, 2f);
                            if (LetterChar == "A") {
                                mvObj.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, -40);
                            } else if (LetterChar == "D") {
                                mvObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(1.21f, -2.6f);
                                mvObj.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, -40);
                            } else if (LetterChar == "G") {
                                mvObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(0.86f, -1f);
                                mvObj.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, -48);
                            } else if (LetterChar == "Q") {
                                mvObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(1f, -0.77f);
                                mvObj.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, -40);
                            } else if (LetterChar == "V") {
                                mvObj.GetComponent<RectTransform>().sizeDelta = new Vector2(1.3f, 2f);
                            } else if (LetterChar == "Y") {
                                mvObj.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 15);
                            }

                        } else if (LetterChar == "E") {
                            mvObj.GetComponent<RectTransform>().sizeDelta = new Vector2(2, 1.1f);
                            Vector2 anchored = mvObj.GetComponent<RectTransform>().anchoredPosition;
                            mvObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(anchored.x, anchored.y - 0.04f);
                        } else if (LetterChar == "U") {
                            mvObj.GetComponent<RectTransform>().sizeDelta = new Vector2(2, 1.1f);
                            mvObj.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 60);
                            mvObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(1.6f, -1.8f);
                        } else if (LetterChar == "Z") {
                            mvObj.GetComponent<RectTransform>().sizeDelta = new Vector2(2, 1.3f);
                        }
                    } else if (currentLine == 1) {
                        if (LetterChar == "B") {
                            mvObj.GetComponent<RectTransform>().sizeDelta = new Vector2(2f, 3f);
                        } else if (LetterChar == "K") {
                            mvObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(-0.5f, -0.65f);
                            mvObj.GetComponent<RectTransform>().sizeDelta = new Vector2(1.1f, 4f);
                            mvObj.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, -48);
                        } else if (LetterChar == "Z") {
                            mvObj.GetComponent<RectTransform>().sizeDelta = new Vector2(1.3f, 2f);
                            mvObj.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, -30);
                        }

                    }
                }
            }

            // Each mask made for the stroke raises SWD_count, and the Z case above reads it.
            SWD_count++;
        }

        Transform LetterPanel = transform.FindChild("LetterPanel");
        // Shows every even shape of the stroke, including ones the trace did not reach.
        for (int j = 0; j < lineC[currentLine].Count; j = j + 2)
        {
            string str_name = "l_" + currentLine + "_" + j;
            if (LetterPanel.FindChild(str_name)) {
                LetterPanel.FindChild(str_name).gameObject.SetActive(true);
            }
               
        }

        // Destroy takes effect at the end of the frame, so this parent can still be found by name
        // for the rest of the call.
        Destroy(dotsParent.gameObject);
        // Advancing currentLine here restarts the per-stroke counters for the next stroke.
        currentLine++;
        canvasIndex = 0;
        LetterIndex = 0;
        isMousePressed = false;
        LineCompleted = true;
        SWD_count = 0;

        // Random.Range with ints gives 0 or 1, which picks one clip from each pair.
        int SoundPlay = UnityEngine.Random.Range(0, 2);

        if (SoundPlay == 0){
            if (currentLine == TotalLines) {
                if (Constants.SOUND_STATUS == 0) {
                AudioPlayer.PlayOneShotAudio(thisSource, FC0);
            }
            }
            else
            {
                if (Constants.SOUND_STATUS == 0)
                {
                    AudioPlayer.PlayOneShotAudio(thisSource, HC0);
                }
            }
        }
        else {
            if (currentLine == TotalLines) {
                if (Constants.SOUND_STATUS == 0) {
                AudioPlayer.PlayOneShotAudio(thisSource, FC1);
            }
            }
            else {
                if (Constants.SOUND_STATUS == 0) {
                AudioPlayer.PlayOneShotAudio(thisSource, HC1);
            }
             }
        }

        // With strokes left and LineCompleted just set, this branch runs. In stop-and-resume mode
        // lastPointIndex restarts at 0, the hint moves to the new stroke and its dot parent is
        // shown.
        if (currentLine < TotalLines) {
            if (LineCompleted) {
                if (Constants.IsAllowStopBtwn) {
                    lastPointIndex = 0;
                }
                TraceArrow(currentLine);

                if (!Constants.IsShowModel) {
                    SetEndTarget();
                } else {
                    // With the model shown, the finished stroke's dots are destroyed instead of
                    // getting a mask.
                    Destroy(transform.FindChild("LineP_" + currentLine).gameObject);
                }

                Destroy(transform.FindChild("LineP_" + currentLine).gameObject);
                // LineP_(currentLine + 1) is the new stroke's dot parent, created hidden by
                // SetDots.
                transform.FindChild("LineP_" + (currentLine + 1)).gameObject.SetActive(true);


                // With the model shown, the finished stroke's remaining shapes are destroyed.
                if (Constants.IsShowModel) {

                    for (int j = 0; j < lineC[currentLine - 1].Count; j = j + 2) {

                        string str_name = "l_" + (currentLine - 1) + "_" + j;
                        if (transform.FindChild("LetterPanel/" + str_name)) {
                            Destroy(transform.FindChild("LetterPanel/" + str_name).gameObject);
                        }

                    }
                }

                // The Trace effect of the finished stroke is removed.
                if (transform.FindChild("LetterPanel/Trace")) {
                    Destroy(transform.FindChild("LetterPanel/Trace").gameObject);
                }

                // After this reset, traceState returns to 1 only when a point of a later stroke is
                // accepted.
                if (traceState == 1) {
                    traceState = 0;
                }
            }
        } else if (traceState == 1) {

            // No strokes are left, so the completion runs if the last stroke had accepted points.
            // Without the model the last mask is placed; with it, the last dot parent is
            // destroyed.
            if (!Constants.IsShowModel) {
                SetEndTarget();
            } else {
                Destroy(transform.FindChild("LineP_" + currentLine).gameObject);
            }
            if (Constants.IsShowModel) {

                for (int j = 0; j < lineC[currentLine - 1].Count; j = j + 2) {

                    string str_name = "l_" + (currentLine - 1) + "_" + j;
                    if (transform.FindChild("LetterPanel/" + str_name)) {
                        Destroy(transform.FindChild("LetterPanel/" + str_name).gameObject);
                    }

                }

            } else {
                // Without the model, every panel child is brought to z 0.
                Transform panel = GameObject.Find("LetterPanel").transform;
                foreach (Transform piece in panel) {
                    Vector3 pos = piece.localPosition;
                    piece.localPosition = new Vector3(pos.x, pos.y, 0);
                }
            }



            if (transform.FindChild("LetterPanel/Trace")) {
                Destroy(transform.FindChild("LetterPanel/Trace").gameObject);
            }

            // traceState 2 marks the letter as finished, so neither this branch nor the release
            // branch runs the celebration again.
            traceState = 2;

            if (Constants.SOUND_STATUS == 0) {
                GetComponent<AudioSource>().PlayOneShot(clip_fant);
            }

            // CaptureScreen may lowercase LetterChar, and the later animation checks allow for
            // that.
            CaptureScreen();
            // Blocks Next and Prev until TracingComplete clears it.
            isTracingComplete = true;
            // winstar sits in front at z -6 and win at (0, 7, -8). OnNext removes both by their
            // (Clone) names, and OnDisable removes win.
            GameObject mvObj = (GameObject)Instantiate(Resources.Load("Particles/prefab/tracing/winstar"));
            mvObj.transform.SetParent(this.transform);
            mvObj.transform.localPosition = new Vector3(0, 0, -6f);
            if (Constants.SOUND_STATUS == 0) {
                GetComponent<AudioSource>().PlayOneShot(clip_completeStar);
            }
            mvObj = (GameObject)Instantiate(Resources.Load("Particles/prefab/tracing/win"));
            mvObj.transform.SetParent(this.transform);
            mvObj.transform.localPosition = new Vector3(0, 7, -8);
            // The panel image is made opaque for the end display.
            Image ltr_shape = transform.FindChild("LetterPanel").GetComponent<Image>();
            ltr_shape.enabled = true;
            ltr_shape.color = new Color32(255, 255, 255, 255);
            // TracingComplete starts 1.5 seconds later through animationDone.
            Invoke("animationDone", 1.5f);
        }
    }

    void enableHand()
    {
        HandObj.SetActive(true);
    }

    /// <summary>
    /// Stops the hand's tween and hides the hand, but only when it is active; a hidden hand is left
    /// as it is.
    /// </summary>
    void StopHandAnimation()
    {
        if (HandObj.activeSelf)
        {
            iTween.Stop(HandObj);
            HandObj.SetActive(false);
        }
    }

    /// <summary>
    /// Plays clip_fant when Constants.SOUND_STATUS is 0.
    /// </summary>
    void playAudio()
    {
        if (Constants.SOUND_STATUS == 0)
        {
            AudioPlayer.PlayOneShotAudio(thisSource, clip_fant);
        }
    }
    /// <summary>
    /// Samples the Bezier curve that uses every point of arrayToCurve as a control point, by de
    /// Casteljau's repeated interpolation. It returns pointsLength times the rounded smoothness
    /// samples, from t 0 to t 1. Example: 3 points with smoothness 2 give curvedLength 5 and 6
    /// samples at t 0, 0.2 and so on up to 1.
    /// </summary>
    public static Vector3[] MakeSmoothCurve(Vector3[] arrayToCurve, float smoothness)
    {
        List<Vector3> points;
        List<Vector3> curvedPoints;
        int pointsLength = 0;
        int curvedLength = 0;

        // Smoothness below 1 is raised to 1. An empty array makes curvedLength -1, which the List
        // constructor rejects with an exception.
        if (smoothness < 1.0f) smoothness = 1.0f;

        pointsLength = arrayToCurve.Length;

        curvedLength = (pointsLength * Mathf.RoundToInt(smoothness)) - 1;
        curvedPoints = new List<Vector3>(curvedLength);

        float t = 0.0f;
        for (int pointInTimeOnCurve = 0; pointInTimeOnCurve < curvedLength + 1; pointInTimeOnCurve++)
        {
            // InverseLerp maps the sample index to t between 0 and 1.
            t = Mathf.InverseLerp(0, curvedLength, pointInTimeOnCurve);

            // A fresh copy for every sample, because the inner loops overwrite it.
            points = new List<Vector3>(arrayToCurve);

            // Each pass blends neighbouring points and leaves one fewer live point; after
            // pointsLength - 1 passes, points[0] is the curve point at t.
            for (int j = pointsLength - 1; j > 0; j--)
            {
                for (int i = 0; i < j; i++)
                {
                    points[i] = (1 - t) * points[i] + t * points[i + 1];
                }
            }

            curvedPoints.Add(points[0]);
        }

        return (curvedPoints.ToArray());
    }

    /// <summary>
    /// Saves a screenshot labelled Tracing or Teaching when Constants.GenerateReport is 0. Teaching
    /// applies in game mode 2 when the teach flag for the current case is on and the letter is
    /// ticked for that case.
    /// </summary>
    private void CaptureScreen()
    {
        if (Constants.GenerateReport == 0)
        {
            string mode = "Tracing";
            if (Constants.GameMode == 2)
            {
                if (!isSmallLetter && Constants.isTeachOnABC)
                {
                    // FirstOrDefault on bools gives false when the letter is not in the list.
                    var isChecked = XMLParser.XMLInst.lstLetterInfo.Where(t => t.Name == LetterChar).Select(t => t.IsUChecked).FirstOrDefault();
                    if (isChecked)
                        mode = "Teaching";
                }
                else if (isSmallLetter && Constants.isTeachOnabc)
                {
                    var isChecked = XMLParser.XMLInst.lstLetterInfo.Where(t => t.Name == LetterChar).Select(t => t.IsLChecked).FirstOrDefault();
                    if (isChecked)
                        mode = "Teaching";
                }
            }
            // Changes the LetterChar field itself, so the rest of the letter's code sees the lower
            // case name.
            if (isSmallLetter)
                LetterChar = LetterChar.ToLower();

            CaptureScreenshots.SaveScreenShot(mode, LetterChar);
        }
    }

    /// <summary>
    /// Handles touches while isNextPressed is clear. A touch that begins near the expected point
    /// becomes the tracked finger, and its moves go to drawLine or DrawLineContinue depending on
    /// Constants.IsAllowStopBtwn. Its end either sets up the next stroke, sends an unfinished
    /// stroke back or replays the hint, or runs the completion after the last stroke.
    /// </summary>
    void Update()
    {
        // isNextPressed blocks all touch handling while a letter is being switched.
        if (!isNextPressed && Input.touchCount > 0) {
            foreach (Touch touch in Input.touches) {
                // Only one finger is tracked; other touches that begin meanwhile are ignored.
                if (touch.phase == TouchPhase.Began && finger_ID == -1) {

                    mousePos = Camera.main.ScreenToWorldPoint(touch.position);
                    mousePos.z = 0.0f;

                    if (!Constants.IsAllowStopBtwn)
                    {
                        if (lineC != null && currentLine < TotalLines && lineC[currentLine] != null && (lineC[currentLine]).Count > 0)
                        {
                            float minX = lineC[currentLine][0].x - 1.0f;
                            float maxX = lineC[currentLine][0].x + 1.0f;
                            float minY = lineC[currentLine][0].y - 1.0f;
                            float maxY = lineC[currentLine][0].y + 1.0f;
                            if (isInRange(mousePos.x, minX, maxX) && isInRange(mousePos.y, minY, maxY))
                            {
                                StopCoroutine("HandFromBtwn");
                                StopHandAnimation();
                                finger_ID = touch.fingerId;
                                isMousePressed = true;
                            }
                        }                        
                    }
                    else if (currentLine < TotalLines)
                    {
                        // A touch after the final stroke, when currentLine has reached
                        // TotalLines, has no point to resume at and is ignored.
                        float minX = lineC[currentLine][LetterIndex].x - 1.0f;
                        float maxX = lineC[currentLine][LetterIndex].x + 1.0f;
                        float minY = lineC[currentLine][LetterIndex].y - 1.0f;
                        float maxY = lineC[currentLine][LetterIndex].y + 1.0f;
                        if (isInRange(mousePos.x, minX, maxX) && isInRange(mousePos.y, minY, maxY))
                        {
                            StopCoroutine("HandFromBtwn");
                            StopHandAnimation();
                            finger_ID = touch.fingerId;
                            isMousePressed = true;
                        }
                    }
                    

                } else if ((touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) && finger_ID == touch.fingerId) {
                    finger_ID = -1;
                    StopCoroutine("HandFromBtwn");
                    StopHandAnimation();
                    isMousePressed = false;
                    isMouseRelease = true;
                    if (!Constants.IsAllowStopBtwn)
                    {
                        lastPointIndex = 0;
                    }
                    if (currentLine < TotalLines) {
                        if (LineCompleted) {
                            if (Constants.IsAllowStopBtwn) {
                                lastPointIndex = 0;
                            }
                            TraceArrow(currentLine);

                            if (!Constants.IsShowModel) {
                                SetEndTarget();
                            } else {
                                Destroy(transform.FindChild("LineP_" + currentLine).gameObject);
                            }

                            transform.FindChild("LineP_" + (currentLine + 1)).gameObject.SetActive(true);

                            if (Constants.IsShowModel) {

                                for (int j = 0; j < lineC[currentLine - 1].Count; j = j + 2) {
                                    string str_name = "l_" + (currentLine - 1) + "_" + j;
                                    if (transform.FindChild("LetterPanel/" + str_name)) {
                                        Destroy(transform.FindChild("LetterPanel/" + str_name).gameObject);
                                    }
                                }
                            }

                            if (transform.FindChild("LetterPanel/Trace")) {
                                Destroy(transform.FindChild("LetterPanel/Trace").gameObject);
                            }

                            if (traceState == 1) {
                                traceState = 0;
                            }  
                        } else if (!Constants.IsAllowStopBtwn) {
                            if (transform.FindChild("LineP_" + (currentLine + 1))) {
                                Transform dotsParent = transform.FindChild("LineP_" + (currentLine + 1));
                                if (dotsParent.childCount == 0)
                                {
                                    if (pointsList.Count < lineC[currentLine].Count && !isBackHome) {
                                    traceLine(true);
                                    }
                                }
                                else if (dotsParent.childCount == 1 && ((dotsParent.GetChild(0)).name == "target_End"))
                                {
                                    StartCoroutine ("HandFromBtwn");
                                    if (transform.FindChild("LetterPanel/Trace"))
                                    {
                                        Destroy(transform.FindChild("LetterPanel/Trace").gameObject);
                                    }
                                }else  if (pointsList.Count < lineC[currentLine].Count && !isBackHome)
                                {
                                    traceLine(true);
                                }

                            }
                        } else {
                            StartCoroutine("HandFromBtwn");

                            if (transform.FindChild("LetterPanel/Trace")) {
                                Destroy(transform.FindChild("LetterPanel/Trace").gameObject);
                            }
                        }
                        
                    } else if (traceState == 1) {
                        if (!Constants.IsShowModel) {
                            SetEndTarget();
                        } else {
                            Destroy(transform.FindChild("LineP_" + currentLine).gameObject);
                        }
                        if (Constants.IsShowModel) {

                            for (int j = 0; j < lineC[currentLine - 1].Count; j = j + 2) {
                                string str_name = "l_" + (currentLine - 1) + "_" + j;
                                if (transform.FindChild("LetterPanel/" + str_name)) {
                                    Destroy(transform.FindChild("LetterPanel/" + str_name).gameObject);
                                }
                            }
                        } else {
                            Transform panel = GameObject.Find("LetterPanel").transform;
                            foreach (Transform piece in panel) {
                                Vector3 pos = piece.localPosition;
                                piece.localPosition = new Vector3(pos.x, pos.y, 0);
                            }
                        }
                        if (transform.FindChild("LetterPanel/Trace")) {
                            Destroy(transform.FindChild("LetterPanel/Trace").gameObject);
                        }
                        traceState = 2;
                        if (Constants.SOUND_STATUS == 0) {
                      
                            AudioPlayer.PlayOneShotAudio(thisSource, clip_fant);
                            
                        }
                        CaptureScreen();
                        isTracingComplete = true;
                        GameObject mvObj = (GameObject)Instantiate(Resources.Load("Particles/prefab/tracing/winstar"));
                        mvObj.transform.SetParent(this.transform);
                        mvObj.transform.localPosition = new Vector3(0, 0, -6f);
                        if (Constants.SOUND_STATUS == 0) {
                            AudioPlayer.PlayOneShotAudio(thisSource, clip_completeStar);
                        }
                        mvObj = (GameObject)Instantiate(Resources.Load("Particles/prefab/tracing/win"));
                        mvObj.transform.SetParent(this.transform);
                        mvObj.transform.localPosition = new Vector3(0, 7, -8);
                        Image ltr_shape = transform.FindChild("LetterPanel").GetComponent<Image>();
                        ltr_shape.enabled = true;
                        ltr_shape.color = new Color32(255, 255, 255, 255);
                        Invoke("animationDone", 1.5f);
                        StopHandAnimation();
                    }
                } else if (isMousePressed && !isBackHome && Constants.isTouchAvailable && finger_ID == touch.fingerId) {
                    if (!Constants.IsAllowStopBtwn)
                    {
                        drawLine(touch.position);
                    }
                    else
                    {
                        DrawLineContinue(touch.position);
                    }
                }
            }
        }
    }

    void animationDone()
    {
        StartCoroutine("TracingComplete");
    }

    IEnumerator TracingComplete()
    {
        if (!Constants.IsShowModel)
        {
            transform.FindChild("LetterPanel/MainBG").GetComponent<Image>().enabled = true;
            transform.FindChild("LetterParent/W").gameObject.SetActive(true);
        }
        Mvobj.SetActive(false);

        iTween.ScaleTo(GameObject.Find("Done"), iTween.Hash("x", 0, "y", 0, "z", 0, "easytype", iTween.EaseType.easeInCirc));

        Transform LetterPanel = transform.FindChild("LetterPanel");
        LetterPanel.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0);
        LetterPanel.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0);
        LetterPanel.GetComponent<RectTransform>().pivot = new Vector2(0.5f, -0.06f);
        LetterPanel.localPosition = new Vector3(0, 0, 0);
        LetterPanel.SetParent(transform.FindChild("LetterParent/W"));
        LetterPanel.localPosition = new Vector3(0, -.33f, 0);
        if (aspectRatio < 1.5f) {
            if (LetterChar == "M" || LetterChar == "W" || (LetterChar == "a" && isSmallLetter || (LetterChar == "m" && isSmallLetter || LetterChar == "w" && isSmallLetter))) {
                LetterPanel.localScale = new Vector3(.667f, 0.667f, 0f);
            } else {
                LetterPanel.localScale = new Vector3(0.667f, 0.667f, 0f);
            }
        } else {
            LetterPanel.localScale = new Vector3(0.667f, 0.667f, 0f);
        }

        if (aspectRatio < 1.5f) {
            if (LetterChar == "M" || LetterChar == "W" || (LetterChar == "a" || LetterChar == "A") && isSmallLetter || (LetterChar == "m" && isSmallLetter || LetterChar == "w" && isSmallLetter)) {
                transform.FindChild("LetterParent").gameObject.AddComponent<Animator>().runtimeAnimatorController = EndLetterController1;
            } else {
                transform.FindChild("LetterParent").gameObject.AddComponent<Animator>().runtimeAnimatorController = EndLetterController;
            }
        } else {
            transform.FindChild("LetterParent").gameObject.AddComponent<Animator>().runtimeAnimatorController = EndLetterController;
        }
        
        StartCoroutine("ManageLetterDance");
        StopCoroutine("startPointingAnim");
        if (lion != null) {
            lion.StartCoroutine("Flute");
        }
        yield return new WaitForSeconds(1f);
        StartCoroutine("startAnimationAfterComplete");
        GameObject nextBtn = GameObject.Find("GamePlayUI/panel_Next");

        if (nextBtn != null)
        {
            nextBtn.transform.localScale = new Vector3(-1, 1, 1);
            iTween.MoveTo(nextBtn, iTween.Hash("y", -4.77f, "time", 0.8f));
        }

        yield return new WaitForSeconds(0.9f);
        isTracingComplete = false;
        GameObject btn = GameObject.Find("GamePlayUI/panel_Next/btnNext");
        if (nextBtn != null)
        {
            StartCoroutine("nextAnim", btn);
        }
    }

    IEnumerator nextAnim(GameObject nxt)
    {
        iTween.ScaleTo(nxt, iTween.Hash("x", 1.25f, "y", 1.25f, "time", 0.25f, "easeType", iTween.EaseType.linear));
        iTween.ScaleTo(nxt, iTween.Hash("x", 1, "y", 1, "delay", 0.25f, "time", 0.25f, "easeType", iTween.EaseType.linear));
        iTween.ScaleTo(nxt, iTween.Hash("x", 1.15f, "y", 1.15f, "delay", 0.5f, "time", 0.35f, "easeType", iTween.EaseType.linear));
        iTween.ScaleTo(nxt, iTween.Hash("x", 1, "y", 1, "delay", 0.85f, "time", 0.3f, "easeType", iTween.EaseType.linear));

        yield return new WaitForSeconds(4f);

        StartCoroutine("nextAnim", nxt);
    }

    IEnumerator ManageLetterDance()
    {
        if (Constants.SOUND_STATUS == 0)
        {
            AudioPlayer.PlayOneShotAudio(thisSource, clip_rotate);
            
        }
        yield return new WaitForSeconds(6.54f);


        transform.FindChild("LetterParent").GetComponent<Animator>().enabled = false;
        if (aspectRatio < 1.5f) {
            if (LetterChar == "M" || LetterChar == "W" || ((LetterChar == "a" || LetterChar == "A") && isSmallLetter || (LetterChar == "m" && isSmallLetter || LetterChar == "w" && isSmallLetter))) {
                transform.FindChild("LetterParent/W").localPosition = new Vector3(0f, -2.22f, 0f);
            } else {
                transform.FindChild("LetterParent/W").localPosition = new Vector3(0f, -2.6f, 0);
            }
        } else {
            transform.FindChild("LetterParent/W").localPosition = new Vector3(0f, -2.6f, 0);
        }
        if (aspectRatio < 1.5f) {
            if (LetterChar == "M" || LetterChar == "W" || (LetterChar == "a" || LetterChar == "A") && isSmallLetter || (LetterChar == "m" && isSmallLetter || LetterChar == "w" && isSmallLetter)) {
                transform.FindChild("LetterParent/W").localScale = new Vector3(0.85f, 0.85f, 0);
            } else {
                transform.FindChild("LetterParent/W").localScale = Vector3.one;
            }
        } else {
            transform.FindChild("LetterParent/W").localScale = Vector3.one;
        }

        transform.FindChild("LetterParent/W").localEulerAngles = Vector3.zero;
        yield return new WaitForSeconds(5f);
        transform.FindChild("LetterParent").GetComponent<Animator>().enabled = true;
        StartCoroutine("ManageLetterDance");
    }

    void EnableClick()
    {
        Destroy((transform.FindChild("LetterParent/W")).GetComponent<Animator>());
        if (transform.FindChild("LetterParent/W/LetterPanel"))
        {
            transform.FindChild("LetterParent/W/LetterPanel").SetParent(transform);
        }
        Transform LetterPanel = transform.FindChild("LetterPanel");
        LetterPanel.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
        LetterPanel.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
        LetterPanel.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
        LetterPanel.localPosition = new Vector3(0, 0.05f, 0);
        transform.FindChild("LetterPanel").localRotation = Quaternion.Euler(0, 0, 0);
        transform.FindChild("LetterParent/W").localRotation = Quaternion.Euler(0, 0, 0);
    }

    IEnumerator startPointingAnim()
    {
        Animator Lion_Anim = Lion.GetComponent<Animator>();
        while (true) {
            if (pointingTimer) {
                yield return new WaitForSeconds(3f);
                int idle_cnt = UnityEngine.Random.Range(0, 3);
                if (idle_cnt == 0) {
                    Lion_Anim.SetTrigger("idle_tail");
                }
                else if (idle_cnt == 1) {
                    Lion_Anim.SetTrigger("eye_blink");
                }
                else if (idle_cnt == 2) {
                    Lion_Anim.SetTrigger("idle");
                }

                yield return new WaitForSeconds(UnityEngine.Random.Range(4, 7));
                int lion_cnt = UnityEngine.Random.Range(0, 3);
                if (lion_cnt == 0) {
                    lion.Pointing();
                }
                else if (lion_cnt == 1) {
                    lion.Jump();
                }
                else if (lion_cnt == 2) {
                    lion.Dance();
                    yield return new WaitForSeconds(2f);
                }
            }
        }
    }

    IEnumerator startAnimationAfterComplete()
    {
        while (true) {
            yield return new WaitForSeconds(3f);
            int lion_cnt = UnityEngine.Random.Range(0, 3);
            if (lion_cnt == 0)
            {
                lion.Pointing();
            }
            else if (lion_cnt == 1)
            {
                lion.Jump();
            }
            else if (lion_cnt == 2)
            {
                lion.Dance();
            }
        }
    }

    void DrawLineContinue(Vector2 touchPosition)
    {

        if (lineObjects.Count <= currentLine) {
            GameObject go = new GameObject();
            LineRenderer line = go.AddComponent<LineRenderer>();
                    Material material = new Material(MeetShader);
                    material.mainTexture = Squaretexture;
                    material.name = "n" + currentLine;

                    if (isSingleLinerender) {
                        material.SetTextureScale("_MainTex", new Vector2((float)(lineC[currentLine].Count/4), 1f));
                    } else {
                        material.SetTextureScale("_MainTex", new Vector2(1f, 1f));
                    }

                    line.material = material;
                    line.SetVertexCount(0);
                    line.SetWidth(0.5f, 0.5f);
                    if (basedOn != BasedOn.Bezier) {
                        line.SetColors(Color.blue, Color.blue);
                    }
                    line.useWorldSpace = true;
                    lineDraw.Add(line);
                    pointsList = new List<Vector3>();
                    go.name = "g" + (currentLine);
                    go.transform.SetParent(mainObj.transform);
            lineObjects.Add(go);
        }
        if (isMousePressed) {
            if (currentLine < TotalLines) {
                mousePos = Camera.main.ScreenToWorldPoint(touchPosition);
                mousePos.z = 0.0f;

                for (int i = 0; i < lineC[currentLine].Count; i++) {
                    float minX = lineC[currentLine][LetterIndex].x - 1.0f;
                    float maxX = lineC[currentLine][LetterIndex].x + 1.0f;
                    float minY = lineC[currentLine][LetterIndex].y - 1.0f;
                    float maxY = lineC[currentLine][LetterIndex].y + 1.0f;                        

                    if (isInRange(mousePos.x, minX, maxX) && isInRange(mousePos.y, minY, maxY)) {
                        Vector3 vec = lineC[currentLine][LetterIndex];

                        if (!pointsList.Contains(vec)) {

                            pointsList.Add(vec);

                            if (lineC[currentLine].Count % 2 == 1) {
                               
                                if (pointsList.Count == lineC[currentLine].Count - 2) {
                                    PointListCnt = pointsList.Count + 2;
                                }
                            }else {
                                PointListCnt = pointsList.Count;
                            }

                            // After a hit, lastPointIndex equals LetterIndex, so this only trips
                            // when the index moves more than one past the previous hit.
                            if (Mathf.Abs(lastPointIndex - LetterIndex) > 1) {
                                isLineDestroy = true;
                                isMouseRelease = true;
                                isMousePressed = false;
                                traceState = 0;
                                if (pointsList != null) {
                                    pointsList.Clear();
                                }
                            } else {
                                if (lineDraw != null) {
                                    if (traceState == 0) {
                                        traceState = 1;
                                    }
                                    // The letter's phonic clip plays once, on the first point of
                                    // the first stroke, when PhnLetterDisp is 0 and sound is on.
                                    if (currentLine == 0 && pointsList.Count == 1 && Constants.PhnLetterDisp == 0 && Constants.SOUND_STATUS == 0) {
                                        AudioPlayer.PlayOneShotAudio(thisSource, clip_Letter1);
                                    }
                                    if (isSingleLinerender) {
                                        lineDraw[currentLine].SetVertexCount(pointsList.Count);
                                        lineDraw[currentLine].SetPosition(pointsList.Count - 1, pointsList[pointsList.Count - 1]);
                                    } else {
                                        if (pointsList.Count > 0) {
                                            LetterIndex++;
                                            if (pointsList.Count == 1) {
                                                createLine(mousePos, LetterIndex);
                                            }
                                            else {
                                                createLine(mousePos, LetterIndex);

                                                if (currentLine == TotalLines - 1 && PointListCnt == lineC[currentLine].Count) {
                                                    isMousePressed = false;
                                                    StopHandAnimation();
                                                    if (!Mvobj.activeSelf) {
                                                        Mvobj.SetActive(true);
                                                    }
                                                    Mvobj.transform.localPosition = new Vector3(mousePos.x, mousePos.y, Mvobj.transform.localPosition.z);


                                                    if (PointListCnt == lineC[currentLine].Count) {
                                                        if (currentLine <= TotalLines) {
                                                            currentLine++;
                                                            canvasIndex = 0;
                                                            LetterIndex = 0;
                                                            PointListCnt = 0;
                                                            if (!isSmallLetter && LetterChar == "D" && currentLine > 0) {
                                                                shapeStep = 2;
                                                            }
                                                            isMousePressed = false;
                                                            LineCompleted = true;
                                                            SWD_count = 0;
                                                            int val = UnityEngine.Random.Range(0, 2);
                                                            if (val == 0) {
                                                                if (currentLine == TotalLines) {
                                                                    if (Constants.SOUND_STATUS == 0) {
                                                                    AudioPlayer.PlayOneShotAudio(thisSource, FC0);
                                                                }
                                                                }
                                                                else
                                                                {
                                                                    if (Constants.SOUND_STATUS == 0)
                                                                    {
                                                                        AudioPlayer.PlayOneShotAudio(thisSource, HC0);
                                                                    }
                                                                }
                                                            }
                                                            else {
                                                                if (currentLine == TotalLines) {
                                                                    if (Constants.SOUND_STATUS == 0) {
                                                                    AudioPlayer.PlayOneShotAudio(thisSource, FC1);
                                                                }
                                                                }
                                                                else {
                                                                    if (Constants.SOUND_STATUS == 0) {
                                                                    AudioPlayer.PlayOneShotAudio(thisSource, HC1);
                                                                }
                                                            }
                                                            }
                                                        }
                                                        break;
                                                    }
                                                }
                                            }
                                        }

                                    }
                                    StopHandAnimation();

                                    if (!Mvobj.activeSelf) {
                                        Mvobj.SetActive(true);
                                    }
                                    Mvobj.transform.localPosition = new Vector3(mousePos.x, mousePos.y, Mvobj.transform.localPosition.z);
                                }

                                if (PointListCnt >= lineC[currentLine].Count - 1) {
                                    if (currentLine <= TotalLines) {
                                        currentLine++;
                                        canvasIndex = 0;
                                        LetterIndex = 0;
                                        PointListCnt = 0;
                                        if (!isSmallLetter && LetterChar == "D" && currentLine > 0) {
                                            shapeStep = 2;
                                        }
                                        isMousePressed = false;
                                        LineCompleted = true;
                                        SWD_count = 0;
                                        int val = UnityEngine.Random.Range(0, 2);
                                        if (val == 0) {
                                            if (currentLine == TotalLines) {
                                                if (Constants.SOUND_STATUS == 0) {
                                                AudioPlayer.PlayOneShotAudio(thisSource, FC0);
                                            }
                                            }
                                            else
                                            {
                                                if (Constants.SOUND_STATUS == 0)
                                                {
                                                    AudioPlayer.PlayOneShotAudio(thisSource, HC0);
                                                }
                                            }
                                        }
                                        else {
                                            if (currentLine == TotalLines) {
                                                if (Constants.SOUND_STATUS == 0) {
                                                AudioPlayer.PlayOneShotAudio(thisSource, FC1);
                                            }
                                            }
                                            else {
                                                if (Constants.SOUND_STATUS == 0) {
                                                AudioPlayer.PlayOneShotAudio(thisSource, HC1);
                                            }
                                        }
                                        }
                                        break;
                                    }
                                }
                            }
                            // lastPointIndex records the last accepted index for the jump check on
                            // the next hit.
                            lastPointIndex = LetterIndex;
                            if (!isLineDestroy) {
                                if (LetterChar == "O" || (LetterChar == "Q" && !isSmallLetter))
                                {


                                    if (LetterIndex == lineC[currentLine].Count && (currentLine == 0)) {
                                        pointsList.Add(lineC[currentLine][0]);
                                        if (isSingleLinerender) {
                                            lineDraw[currentLine].SetVertexCount(pointsList.Count);
                                            lineDraw[currentLine].SetPosition(pointsList.Count - 1, pointsList[pointsList.Count - 1]);
                                        } else {
                                            if (pointsList.Count > 1) {
                                                LetterIndex++;
                                                createLine(mousePos, LetterIndex);
                                            }
                                        }

                                        currentLine++;
                                        canvasIndex = 0;
                                        LetterIndex = 0;
                                        isMousePressed = false;
                                        LineCompleted = true;
                                        SWD_count = 0;
                                        int val = UnityEngine.Random.Range(0, 2);
                                        if (val == 0) {
                                            if (currentLine == TotalLines) {
                                                if (Constants.SOUND_STATUS == 0) {
                                                    AudioPlayer.PlayOneShotAudio(thisSource, FC0);
                                                }
                                            }
                                            else
                                            {
                                                if (Constants.SOUND_STATUS == 0)
                                                {
                                                    AudioPlayer.PlayOneShotAudio(thisSource, HC0);
                                                }
                                            }
                                        }
                                        else {
                                            if (currentLine == TotalLines) {
                                                if (Constants.SOUND_STATUS == 0) {
                                                AudioPlayer.PlayOneShotAudio(thisSource, FC1);
                                            }
                                            }
                                            else {
                                                if (Constants.SOUND_STATUS == 0) {
                                                AudioPlayer.PlayOneShotAudio(thisSource, HC1);
                                            }
                                        }
                                    }
                                    }
                                }
                            }

                        }
                    }
                }
            }
        } else if (isMouseRelease) {
            isMouseRelease = false;
        }
    }

    // Trace line
    void drawLine(Vector2 touchPosition)
    {

        // Creates the line renderer for this stroke once. lineObjects and lineDraw grow by one per
        // stroke and are indexed by currentLine.
        if (lineObjects.Count <= currentLine) {
            GameObject go = new GameObject();
            LineRenderer line = go.AddComponent<LineRenderer>();
                    Material material = new Material(MeetShader);
                    material.mainTexture = Squaretexture;
                    material.name = "n" + currentLine;

                    if (isSingleLinerender) {
                        material.SetTextureScale("_MainTex", new Vector2((float)(lineC[currentLine].Count / 4), 1f));
                    } else {
                        material.SetTextureScale("_MainTex", new Vector2(1f, 1f));
                    }

                    line.material = material;
                    line.SetVertexCount(0);
                    line.SetWidth(0.75f, 0.75f);
                    if (basedOn != BasedOn.Bezier) {
                        line.SetColors(Color.blue, Color.blue);
                    }
                    line.useWorldSpace = true;
                    lineDraw.Add(line);
                    pointsList = new List<Vector3>();
                    go.name = "g" + (currentLine);
                    go.transform.SetParent(mainObj.transform);
                    lineObjects.Add(go);
        }
        if (isMousePressed) {
            if (currentLine < TotalLines) {
                mousePos = Camera.main.ScreenToWorldPoint(touchPosition);
                mousePos.z = 0.0f;
                for (int i = 0; i < lineC[currentLine].Count; i++) {
                    float minX = lineC[currentLine][i].x - 1.0f;
                    float maxX = lineC[currentLine][i].x + 1.0f;
                    float minY = lineC[currentLine][i].y - 1.0f;
                    float maxY = lineC[currentLine][i].y + 1.0f;

                    if (isInRange(mousePos.x, minX, maxX) && isInRange(mousePos.y, minY, maxY)) {
                        Vector3 vec = lineC[currentLine][i];
                        if (!pointsList.Contains(vec)) {
                            pointsList.Add(vec);

                            // lastPointIndex holds the index of the previous accepted point.
                            // Example: at 4, touching 5 continues the stroke, while touching 7 sets
                            // the destroy flags.
                            if (Mathf.Abs(lastPointIndex - i) > 1) {
                                isLineDestroy = true;
                                isMouseRelease = true;
                                isMousePressed = false;
                                traceState = 0;
                                if (pointsList != null) {
                                    pointsList.Clear();
                                }
                                break;
                            } else {
                                if (lineDraw != null) {
                                    if (traceState == 0) {
                                        traceState = 1;
                                    }
                                    if (isSingleLinerender) {
                                        lineDraw[currentLine].SetVertexCount(pointsList.Count);
                                        lineDraw[currentLine].SetPosition(pointsList.Count - 1, pointsList[pointsList.Count - 1]);
                                    } else {
                                        
                                        if (pointsList.Count > 1) {
                                            createLine(mousePos, LetterIndex);
                                        }
                                    }

                                    StopHandAnimation();

                                    if (!Mvobj.activeSelf) {
                                        Mvobj.SetActive(true);
                                    }
                                    Mvobj.transform.localPosition = new Vector3(mousePos.x, mousePos.y, Mvobj.transform.localPosition.z);
                                }

                                if (pointsList.Count == lineC[currentLine].Count && (currentLine < TotalLines)) {
                                    currentLine++;
                                    canvasIndex = 0;
                                    LetterIndex = 0;
                                    PointListCnt = 0;
                                    if (!isSmallLetter && LetterChar == "D" && currentLine > 0) {
                                        shapeStep = 2;
                                    }
                                    isMousePressed = false;
                                    LineCompleted = true;
                                    SWD_count = 0;

                                    int val = UnityEngine.Random.Range(0, 2);
                                    if (val == 0) {
                                        if (currentLine == TotalLines) {
                                            if (Constants.SOUND_STATUS == 0) {
                                                AudioPlayer.PlayOneShotAudio(thisSource, FC0);
                                            }
                                        }
                                        else if(Constants.SOUND_STATUS == 0)
                                        {
                                            AudioPlayer.PlayOneShotAudio(thisSource, HC0);
                                        }
                                    }
                                    else {
                                        if (currentLine == TotalLines) {
                                            if (Constants.SOUND_STATUS == 0) {
                                                AudioPlayer.PlayOneShotAudio(thisSource, FC1);
                                            }
                                        }
                                        else {
                                            if (Constants.SOUND_STATUS == 0)
                                            {
                                                AudioPlayer.PlayOneShotAudio(thisSource, HC1);
                                            }
                                        }
                                    }
                                    break;
                                }
                            }
                            lastPointIndex = i;
                            if (!isLineDestroy) {
                                if (LetterChar == "O" || (LetterChar == "Q" && !isSmallLetter))
                                {
                                    if (i == (lineC[currentLine].Count - 2) && (currentLine == 0)) {
                                        pointsList.Add(lineC[currentLine][0]);
                                        if (isSingleLinerender) {
                                            lineDraw[currentLine].SetVertexCount(pointsList.Count);
                                            lineDraw[currentLine].SetPosition(pointsList.Count - 1, pointsList[pointsList.Count - 1]);
                                        } else {
                                            if (pointsList.Count > 1) {
                                                createLine(mousePos, LetterIndex);
                                            }
                                        }

                                        int val = UnityEngine.Random.Range(0, 2);
                                        if (val == 0) {
                                            if (currentLine == TotalLines) {
                                                if (Constants.SOUND_STATUS == 0) {
                                                    AudioPlayer.PlayOneShotAudio(thisSource, FC0);
                                                }
                                            }
                                            else
                                            {
                                                if (Constants.SOUND_STATUS == 0)
                                                {
                                                    AudioPlayer.PlayOneShotAudio(thisSource, HC0);
                                                }
                                            }
                                        }
                                        else {
                                            if (currentLine == TotalLines) {
                                                if (Constants.SOUND_STATUS == 0) {
                                                    AudioPlayer.PlayOneShotAudio(thisSource, FC1);
                                                }
                                            }
                                            else {
                                                if (Constants.SOUND_STATUS == 0)
                                                {
                                                    AudioPlayer.PlayOneShotAudio(thisSource, HC1);
                                                }
                                            }
                                        }
                                        currentLine++;
                                        canvasIndex = 0;
                                        isMousePressed = false;
                                        LineCompleted = true;
                                        SWD_count = 0;

                                        break;
                                    }
                                }
                            }

                        }
                    }
                }
            }
        } else if (isMouseRelease) {
            lineObjects = null;
            lineDraw = null;
            if (pointsList != null) {
                pointsList.Clear();
            }
            isMouseRelease = false;
        }
    }

    float FindAngle(Vector3 StartPoint, Vector3 Endpoint)
    {       

        Vector3 dir = Endpoint - StartPoint;
        return Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
    }

    void PlayTracingAudio()
    {
        if (Constants.SOUND_STATUS == 0)
        {
            if (TraceAudioCnt == 0)
            {
                AudioPlayer.PlayOneShotAudio(thisSource, trace1);
               
            }
            else if (TraceAudioCnt == 1)
            {
                AudioPlayer.PlayOneShotAudio(thisSource, trace2);
               
            }
            else if (TraceAudioCnt == 2)
            {
                AudioPlayer.PlayOneShotAudio(thisSource, trace3);
                
            }
            else if (TraceAudioCnt == 3)
            {
                AudioPlayer.PlayOneShotAudio(thisSource, trace4);
                
            }
            else if (TraceAudioCnt == 4)
            {
                AudioPlayer.PlayOneShotAudio(thisSource, trace5);
                
            }
            else if (TraceAudioCnt == 5)
            {
                AudioPlayer.PlayOneShotAudio(thisSource, trace6);
                
            }
            else if (TraceAudioCnt == 6)
            {
                AudioPlayer.PlayOneShotAudio(thisSource, trace7);
               
            }
            else if (TraceAudioCnt == 7)
            {
                AudioPlayer.PlayOneShotAudio(thisSource, trace8);
                
            }
            else if (TraceAudioCnt == 8)
            {
                AudioPlayer.PlayOneShotAudio(thisSource, trace9);
                
            }
            else if (TraceAudioCnt == 9)
            {
                AudioPlayer.PlayOneShotAudio(thisSource, trace10);
               
            }

            TraceAudioCnt++;
            if (TraceAudioCnt > 9)
            {
                TraceAudioCnt = 0;
            }

            if (lineC[currentLine].Count <= canvasIndex + 3)
            {
                AudioPlayer.PlayOneShotAudio(thisSource, traceLast);
               
            }
        }
    }

    int canvasIndex;

    void createLine(Vector3 mousePos, int index)
    {

        // Only even indices (with shapeStep 2) have a shape to reveal. Odd ones only advance the
        // counter.
        if (canvasIndex % shapeStep == 0) {
            L_Name = "l_" + currentLine + "_" + canvasIndex;
            if (transform.FindChild("LetterPanel/" + L_Name)) {
                Vector3 pos = transform.FindChild("LetterPanel/" + L_Name).localPosition;
                if (Constants.IsShowModel) {
                    Destroy(transform.FindChild("LetterPanel/" + L_Name).gameObject);
                } else {
                    Transform selLine = transform.FindChild("LetterPanel/" + L_Name);
                    selLine.gameObject.SetActive(true);
                    selLine.localPosition = new Vector3(selLine.localPosition.x, selLine.localPosition.y, 0);
                    ShowModelSet(selLine, canvasIndex);
                }

                PlayTracingAudio();


                if (transform.FindChild("LetterPanel/Trace") == null) {
                    GameObject mvObj = StackManager.SpawnObjectFromResource("Particles", "tracing", true);
                    mvObj.name = "Trace";
                    mvObj.transform.SetParent(transform.FindChild("LetterPanel"));
                    mvObj.transform.localScale = Vector3.one;
                    mvObj.transform.localPosition = new Vector3(pos.x, pos.y, -3f);
                } else {
                    GameObject mvObj = (transform.FindChild("LetterPanel/Trace")).gameObject;
                    mvObj.transform.localPosition = new Vector3(pos.x, pos.y, -3f);
                }

                chkDotExistNew(pos);
            }
        }
        canvasIndex++;
    }

    private void ShowModelSet(Transform trans, int Index_id)
    {
        Vector2 v2 = trans.GetComponent<RectTransform>().anchoredPosition;
        if (!isSmallLetter)
        {
               
            if (currentLine == 0) {
                if (LetterChar == "D") {
                    if (Index_id == 0 || Index_id == 2 || Index_id == 24 || Index_id == 26) {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(1.45f, 2f);
                        Image img = trans.GetComponent<Image>();
                        img.sprite = sqr;
                        if (Index_id == 26) {
                            trans.GetComponent<RectTransform>().anchoredPosition = new Vector2(-2.4f, v2.y);
                        }
                    }
                }
                else if (LetterChar == "F" || LetterChar == "E" || LetterChar == "B") {
                    if (Index_id == 0 || Index_id == 2 || Index_id == 24 || Index_id == 26 || (Index_id <= 18 && Index_id > 9)) {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(1.5f, 2f);
                        trans.rotation = Quaternion.Euler(0, 0, 0);
                        Image img = trans.GetComponent<Image>();
                        img.sprite = sqr;
                    }
                }
                else if (LetterChar == "G") {
                    if (Index_id == 56) {
                        trans.localScale = new Vector3(0.75f, 0.75f, 0);
                    }
                }
                else if (LetterChar == "H") {
                    if (Index_id <= 18 && Index_id > 9) {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(1.4f, 2f);
                        trans.rotation = Quaternion.Euler(0, 0, 0);
                    }
                }
                else if (LetterChar == "I") {
                    if (Index_id == 0 || Index_id == 22) {
                        trans.localScale = new Vector3(0.45f, 0.3f, 0);
                    } else if (Index_id == 20) {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(2f, 2f);
                        trans.rotation = Quaternion.Euler(0, 0, 0);
                        trans.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -2.1f);
                    }
                }
                else if (LetterChar == "K") {
                    if (Index_id <= 20 && Index_id > 9) {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(1.42f, 2f);
                        trans.rotation = Quaternion.Euler(0, 0, 0);
                    }
                }
                else if (LetterChar == "L") {
                    if (Index_id <= 26 && Index_id > 20) {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(1.4f, 1f);
                        Image img = trans.GetComponent<Image>();
                        img.sprite = sqr;
                    } else if (Index_id == 20) {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(4, 2f);
                    }
                }
                else if (LetterChar == "P" || LetterChar == "R") {
                    if (Index_id == 0 || Index_id == 2 || (Index_id <= 18 && Index_id > 9)) {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(1.5f, 2f);
                        trans.rotation = Quaternion.Euler(0, 0, 0);
                    }
                }
                else if (LetterChar == "Q") {
                    if (Index_id <= 54 && Index_id > 44) {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(1.5f, 1.55f);
                        trans.rotation = Quaternion.Euler(0, 0, 0);
                    }
                }
                else if (LetterChar == "T") {
                    if (Index_id == 0) {
                        trans.localScale = Vector3.zero;
                    } else if (Index_id == 2) {
                        Image img = trans.GetComponent<Image>();
                        img.sprite = sqr;
                    }
                }
                else if (LetterChar == "X") {
                    if (Index_id <= 18 && (Index_id > 8)) {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(2.5f, 1.45f);
                    }
                }
                else if (LetterChar == "Y") {
                    if (Index_id == 12 || Index_id == 14) {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(2f, 1.34f);
                        trans.rotation = Quaternion.Euler(0, 0, 304f);
                        Image img = trans.GetComponent<Image>();
                        img.sprite = sqr;
                    }
                }
                else if (LetterChar == "Z") {
                    trans.GetComponent<RectTransform>().sizeDelta = new Vector2(2.5f, 1.45f);
                }

            }
            else if (currentLine == 1) {
                if (LetterChar == "B") {
                    if (Index_id == 2) {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(3.5f, 2f);
                    } else if (Index_id == 20) {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(2.5f, 1.5f);
                        trans.rotation = Quaternion.Euler(0, 0, 0);
                    }
                }
                else if (LetterChar == "D" || LetterChar == "E") {
                    if (Index_id == 0) {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(3.6f, 2f);
                    }
                }
                else if (LetterChar == "G") {
                    if (Index_id == 0) {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(2.5f, 3.5f);
                    }
                }
                else if (LetterChar == "H") {
                    if (Index_id <= 18 && (Index_id > 9)) {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(1.4f, 2f);
                        trans.rotation = Quaternion.Euler(0, 0, 0);
                    }
                }
                else if (LetterChar == "K") {
                    if (Index_id == 14 || Index_id == 16) {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(0f,0f);
                    } else if (Index_id == 12) {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(4.5f, 1.95f);
                        trans.rotation = Quaternion.Euler(0, 0, 50f);
                        trans.GetComponent<RectTransform>().anchoredPosition = new Vector2(-0.55f, 0.8f);
                    }
                }
                else if (LetterChar == "P") {
                    if (Index_id == 2 || Index_id == 34) {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(3.5f, 2f);
                    }
                }
                else if (LetterChar == "Q") {
                    trans.GetComponent<RectTransform>().sizeDelta = new Vector2(2.5f, 3f);
                }
                else if (LetterChar == "R") {
                    if (Index_id == 2) {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(3.5f, 2f);
                    } else if (Index_id == 24 || Index_id == 26) {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(0f, 0f);
                    } else if (Index_id <= 34 && Index_id > 28) {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(2.5f, 1.75f);
                        trans.rotation = Quaternion.Euler(0, 0, 0);
                    }
                }
                else if (LetterChar == "Y") {
                    if (Index_id == 14 || Index_id == 16) {

                        trans.rotation = Quaternion.Euler(0, 0, 0);
                        if (Index_id == 16) {
                            trans.localScale = new Vector3(0.75f, 0.81f, 1);
                        }

                    }
                }
                else if (LetterChar == "Z") {
                    trans.GetComponent<RectTransform>().sizeDelta = new Vector2(2.5f, 1.45f);
                }

            }
            else if (currentLine == 2) {
                if (LetterChar == "B") {
                    if (Index_id == 14) {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(2.5f, 3.5f);
                    } else if (Index_id == 36) {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(3.5f, 2f);
                    }
                }
                else if (LetterChar == "F") {
                    if (Index_id == 0) {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(3.5f, 2f);
                    }
                }
                else if (LetterChar == "H") {
                    if (Index_id == 2) {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(3.5f, 2f);
                    }
                }
                else if (LetterChar == "R" || LetterChar == "Y") {
                    if (Index_id == 2) {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(2.5f, 2.5f);
                    }
                }
            } else if (currentLine == 3) {
                if (LetterChar == "E") {
                    if (Index_id == 0) {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(4.5f, 2f);
                    }
                }
            }
        } else {

            if (currentLine == 0) {
                if (LetterChar == "A") {
                    if (Index_id == 0) {
                        trans.GetComponent<RectTransform>().anchoredPosition = new Vector2(2.2f, 1.9f);
                    } else if (Index_id == 2) {
                        trans.GetComponent<RectTransform>().anchoredPosition = new Vector2(1.53f, v2.y);
                    } else if (Index_id == 50) {
                        trans.GetComponent<RectTransform>().anchoredPosition = new Vector2(2.1f, -1.9f);
                    } else if (Index_id == 46 || Index_id == 48) {
                        trans.localScale = Vector3.zero;
                    }
                }
                else if (LetterChar == "B" || LetterChar == "H" || LetterChar == "K" || LetterChar == "P") {
                    trans.GetComponent<RectTransform>().sizeDelta = new Vector2(2.5f, 1.5f);
                }
                else if (LetterChar == "D") {
                    if (Index_id == 0 || Index_id == 36) {
                        trans.localScale = Vector3.zero;
                    } else if (Index_id == 2) {
                        trans.GetComponent<RectTransform>().anchoredPosition = new Vector2(1.2f, 0.5f);
                        trans.rotation = Quaternion.Euler(0, 0, 300);
                    } else if (Index_id == 38) {
                        trans.GetComponent<RectTransform>().anchoredPosition = new Vector2(1f, -2.44f);
                        trans.rotation = Quaternion.Euler(0, 0, 235);
                    }
                }
                else if (LetterChar == "E") {
                    if (Index_id == 0 || Index_id == 14 || Index_id == 16) {
                        if (Index_id == 0) {
                            trans.GetComponent<RectTransform>().sizeDelta = new Vector2(1.75f, 1.5f);
                            trans.GetComponent<RectTransform>().anchoredPosition = new Vector2(-1.5f, -0.03f);
                        } else {
                            trans.GetComponent<RectTransform>().sizeDelta = new Vector2(2.5f, 1.7f);
                        }

                    }
                }
                else if (LetterChar == "F") {
                    if (Index_id >= 6 && Index_id <= 16) {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(2.5f, 1.3f);
                    }
                }
                else if (LetterChar == "G") {
                    if (Index_id == 0) {
                        trans.localScale = Vector3.zero;
                    } else if (Index_id == 2) {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(3f, 1.6f);
                        trans.GetComponent<RectTransform>().anchoredPosition = new Vector2(1.12f, 2.52f);
                        trans.rotation = Quaternion.Euler(0, 0, 300);
                    } else if (Index_id == 32) {
                        trans.GetComponent<RectTransform>().anchoredPosition = new Vector2(0.8f, -0.8f);
                        trans.rotation = Quaternion.Euler(0, 0, 225);
                    }
                }
                else if (LetterChar == "Q") {
                    if (Index_id == 0) {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(2f, 1f);
                        trans.GetComponent<RectTransform>().anchoredPosition = new Vector2(0.8f, 2.79f);
                        trans.rotation = Quaternion.Euler(0, 0, 315);
                    } else if (Index_id == 32) {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(2f, 1f);
                        trans.GetComponent<RectTransform>().anchoredPosition = new Vector2(0.8f, -0.8f);
                        trans.rotation = Quaternion.Euler(0, 0, 45);
                    }
                }
                else if (LetterChar == "S") {
                    trans.GetComponent<RectTransform>().sizeDelta = new Vector2(2.5f, 2.5f);
                }
                else if (LetterChar == "T" && (Index_id >= 2 && Index_id <= 8)) {
                    trans.GetComponent<RectTransform>().sizeDelta = new Vector2(1.5f, 2f);
                }
                else if (LetterChar == "U") {
                    if (Index_id == 36 || Index_id == 38) {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(2.5f, 1.5f);
                        if (Index_id == 36) {
                            trans.rotation = Quaternion.Euler(0, 0, 45);
                        } else if (Index_id == 38) {
                            trans.rotation = Quaternion.Euler(0, 0, 55);
                            trans.GetComponent<RectTransform>().anchoredPosition = new Vector2(1.4f, -1.9f);
                        }
                    }
                }
                else if (LetterChar == "X") {
                    if (Index_id >= 8 && Index_id <= 14) {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(1.75f, 2.5f);
                        trans.rotation = Quaternion.Euler(0, 0, 35);
                    } else if (Index_id == 6) {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(2.3f, 2f);
                        trans.GetComponent<RectTransform>().anchoredPosition = new Vector2(-0.83f, 1.28f);
                    }
                }
                else if (LetterChar == "Y") {
                    if (Index_id == 10) {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(2f, 2f);
                    } else if (Index_id == 12) {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(1.7f, 2f);
                    } else if (Index_id == 14) {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 0);
                    }
                }

            }
            else if (currentLine == 1)
            {
                if (LetterChar == "B") {
                    if (Index_id == 0) {
                        trans.GetComponent<RectTransform>().anchoredPosition = new Vector2(-1f, 0.35f);
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(2.5f, 3f);

                    } else if (Index_id == 34) {
                        trans.GetComponent<RectTransform>().anchoredPosition = new Vector2(-1.3f, -2.25f);
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(3.5f, 2.5f);
                    }
                }
                else if (LetterChar == "H") {
                    if (Index_id == 0 || Index_id == 2) {
                        trans.localScale = new Vector3(0.75f, 0.75f, 1f);
                    }
                }
                else if (LetterChar == "K") {
                    if (Index_id == 8 || Index_id == 10) {
                        trans.GetComponent<RectTransform>().anchoredPosition = new Vector2(v2.x, -0.33f);
                       trans.GetComponent<RectTransform>().sizeDelta = new Vector2(1.5f, 4f);
                        trans.rotation = Quaternion.Euler(0, 0, 315);
                    }
                }
                else if (LetterChar == "P" ) {
                    if (Index_id == 0 || Index_id == 32) {
                        trans.GetComponent<RectTransform>().anchoredPosition = new Vector2(-1.2f, v2.y);
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(2.5f, 3f);
                        trans.rotation = Quaternion.Euler(0, 0, 0);
                        trans.transform.localScale = new Vector3(0.75f, 1f, 1f);
                    }
                }
                else if (LetterChar == "X") {
                    if (Index_id == 14) {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(5f, 5f);
                    }
                }
            }
            else if (currentLine == 2) {
                if (LetterChar == "K") {
                    if (Index_id == 0) {
                        trans.localScale = new Vector3(0.75f, 0.75f, 1);
                    }
                }
            }
        }
        
    }
    
    public void chkDotExistNew(Vector3 pos)
    {
        if (LetterChar == "M" || LetterChar == "W") {
            if (isSmallLetter) {
                if (LetterChar == "W") {
                    pos.x = pos.x + 0.7f;
                } else {
                    pos.x = pos.x + 1;
                }
            }
        }
        float minX, maxX, minY, maxY;
        if (aspectRatio < 1.5) {
            if (LetterChar == "m" || LetterChar == "M") {
                minX = pos.x-0.85f;
                maxX = pos.x + 0.85f;
                minY = pos.y - 0.85f;
                maxY = pos.y + 0.85f;
            } else {
                minX = pos.x - 0.55f;
                maxX = pos.x + 0.55f;
                minY = pos.y - 0.55f;
                maxY = pos.y + 0.55f;
            }
        } else {
            minX = pos.x - 0.55f;
            maxX = pos.x + 0.55f;
            minY = pos.y - 0.55f;
            maxY = pos.y + 0.55f;
        }
        if (transform.FindChild("LineP_" + (currentLine + 1)))
        {
            Transform dotsParent = transform.FindChild("LineP_" + (currentLine + 1));
            for (int i = 0; i < dotsParent.childCount; i++)
            {
                if (isInRange(dotsParent.GetChild(i).localPosition.x, minX, maxX))
                {
                    if (isInRange(dotsParent.GetChild(i).localPosition.y, minY, maxY))
                    {
                        if (!Constants.IsShowModel)
                        {
                            if (dotsParent.GetChild(i).name != "target_End")
                            {
                                Destroy(dotsParent.GetChild(i).gameObject);
                            }
                        }
                        else
                        {
                            Destroy(dotsParent.GetChild(i).gameObject);
                        }

                        if (i < dotsParent.childCount)
                        {
                            if (!Constants.IsShowModel)
                            {
                                if (dotsParent.GetChild(i).name != "target_End")
                                {
                                    dotsParent.GetChild(i + 1).transform.localScale = Vector3.zero;
                                }
                            }

                        }
                        for (int j = 0; j <= i; j++)
                        {
                            if (!Constants.IsShowModel)
                            {
                                if (dotsParent.GetChild(j).name != "target_End")
                                {
                                    Destroy(dotsParent.GetChild(j).gameObject);
                                }
                            }
                            else
                            {
                                Destroy(dotsParent.GetChild(j).gameObject);
                            }
                        }
                    }
                }
            }
        }
    }

    void SetEndTarget()
    {
        Transform dotsParent = transform.FindChild("LineP_" + (currentLine));

        if (dotsParent.FindChild("target_End") != null)
        {
            GameObject mvObj = (GameObject)Instantiate(Resources.Load("MaskImage"));
            mvObj.name = "SWD_" + (currentLine - 1) + "_" + SWD_count;
            mvObj.transform.SetParent(transform.FindChild("LetterPanel").transform);
            mvObj.transform.localScale = new Vector3(1, 1, 1);
            mvObj.GetComponent<RectTransform>().sizeDelta = new Vector2(2f, 2f);
            Vector3 pos = dotsParent.FindChild("target_End").localPosition;
            Destroy(dotsParent.FindChild("target_End").gameObject);
            if (LetterChar == "W" && isSmallLetter) {
                mvObj.transform.localPosition = new Vector3(pos.x - 0.7f, pos.y, 0);
            } else {
                mvObj.transform.localPosition = new Vector3(pos.x, pos.y, 0);
                if (!isSmallLetter) {
                    if (currentLine - 1 == 0 && (LetterChar == "B" || LetterChar == "D" || LetterChar == "E" || LetterChar == "F" || LetterChar == "G" || LetterChar == "H" || LetterChar == "I" || LetterChar == "K" || LetterChar == "L" || LetterChar == "N" || LetterChar == "P" || LetterChar == "R" || LetterChar == "T" || LetterChar == "V" || LetterChar == "Y")) {
                        mvObj.GetComponent<RectTransform>().sizeDelta = new Vector2(1.1f, 2f);
                        if (LetterChar == "I") {
                            mvObj.GetComponent<RectTransform>().sizeDelta = new Vector2(2f, 2f);
                            mvObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -1.81f);
                        }
                        else if (LetterChar == "Y") {
                            mvObj.GetComponent<RectTransform>().sizeDelta = new Vector2(1.1f, 0.5f);
                        }
                    } else if (currentLine - 1 == 1 && LetterChar == "H") {
                        mvObj.GetComponent<RectTransform>().sizeDelta = new Vector2(1.1f, 2f);
                    } else if (currentLine - 1 == 2 && LetterChar == "H") {
                        mvObj.GetComponent<RectTransform>().sizeDelta = new Vector2(2.5f, 2f);
                    } else if (currentLine - 1 == 1 && LetterChar == "I") {
                        mvObj.GetComponent<RectTransform>().sizeDelta = new Vector2(3.5f, 2f);
                    } else if (LetterChar == "A" && (currentLine - 1 == 0 || currentLine - 1 == 1)) {
                        mvObj.GetComponent<RectTransform>().sizeDelta = new Vector2(1.1f, 2f);
                    } else if (LetterChar == "N" && currentLine - 1 == 1) {
                        mvObj.GetComponent<RectTransform>().sizeDelta = new Vector2(1.1f, 2f);
                        mvObj.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 30);
                    } else if (currentLine - 1 == 1 && LetterChar == "Y") {
                        mvObj.GetComponent<RectTransform>().sizeDelta = new Vector2(1, 1);
                    } else if (LetterChar == "Z") {
                        if (currentLine - 1 == 0) {
                            mvObj.GetComponent<RectTransform>().sizeDelta = new Vector2(2, 1.1f);
                        } else if (currentLine - 1 == 1 && (SWD_count >= 8)) {
                            mvObj.GetComponent<RectTransform>().sizeDelta = new Vector2(1.1f, 2);
                            mvObj.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, -36);
                        } else if (currentLine - 1 == 1) {
                            mvObj.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 30);
                            mvObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(-2.6f, -2.8f);
                        }
                    } else if (LetterChar == "B" && currentLine - 1 == 1) {
                        mvObj.GetComponent<RectTransform>().sizeDelta = new Vector2(1, 1);
                    }
                } else {
                    if (currentLine - 1 == 0) {
                        if (LetterChar == "A" || LetterChar == "B" || LetterChar == "D" || LetterChar == "F" || LetterChar == "G" || LetterChar == "H" || LetterChar == "K" || LetterChar == "M" || LetterChar == "N" || LetterChar == "P" || LetterChar == "Q" || LetterChar == "R" || LetterChar == "T" || LetterChar == "V" || LetterChar == "Y") {
                            mvObj.GetComponent<RectTransform>().sizeDelta = new Vector2(1.1f, 2f);
                            if (LetterChar == "A") {
                                mvObj.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, -40);
                            } else if (LetterChar == "D") {
                                mvObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(1.21f, -2.6f);
                                mvObj.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, -40);
                            } else if (LetterChar == "G") {
                                mvObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(0.86f, -1f);
                                mvObj.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, -48);
                            } else if (LetterChar == "Q") {
                                mvObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(1f, -0.77f);
                                mvObj.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, -40);
                            } else if (LetterChar == "V") {
                                mvObj.GetComponent<RectTransform>().sizeDelta = new Vector2(1.3f, 2f);
                            } else if (LetterChar == "Y") {
                                mvObj.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 15);
                            }

                        }
                        else if (LetterChar == "E") {
                            mvObj.GetComponent<RectTransform>().sizeDelta = new Vector2(2, 1.1f);
                            Vector2 anchored = mvObj.GetComponent<RectTransform>().anchoredPosition;
                            mvObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(anchored.x, anchored.y - 0.04f);
                        }
                        else if (LetterChar == "U") {
                            mvObj.GetComponent<RectTransform>().sizeDelta = new Vector2(2, 1.1f);
                            mvObj.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 60);
                            mvObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(1.6f, -1.8f);
                        }
                        else if (LetterChar == "Z") {
                            mvObj.GetComponent<RectTransform>().sizeDelta = new Vector2(2, 1.3f);
                        }

                    }
                    else if (currentLine - 1 == 1) {
                        if (LetterChar == "B") {
                            mvObj.GetComponent<RectTransform>().sizeDelta = new Vector2(2f, 3f);
                        }
                        else if (LetterChar == "K") {
                            mvObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(-0.5f, -0.65f);
                            mvObj.GetComponent<RectTransform>().sizeDelta = new Vector2(1.1f, 4f);
                            mvObj.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, -48);
                        }
                        else if (LetterChar == "Z") {
                            mvObj.GetComponent<RectTransform>().sizeDelta = new Vector2(1.3f, 2f);
                            mvObj.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, -30);
                        }

                    }
                }
            }

            SWD_count++;
        }
        
        Transform LetterPanel = transform.FindChild("LetterPanel");
        for (int j = 0; j < lineC[currentLine - 1].Count; j = j + 2) {
            string str_name = "l_" + (currentLine - 1) + "_" + j;
            if (LetterPanel.FindChild(str_name)) {
                LetterPanel.FindChild(str_name).gameObject.SetActive(true);
            }
        }

        Destroy(transform.FindChild("LineP_" + currentLine).gameObject);
    }

    void createShapeLetter(int linecount, Vector3 startpoint, Vector3 endpoint)
    {
        // Only every shapeStep-th segment gets a shape. With shapeStep 2 the names are
        // l_<stroke>_0, _2, _4 and so on. Every loop that looks shapes up by name steps by 2 for
        // this reason.
        if (lineIndex % shapeStep == 0)
        {
            GameObject mvObj = (GameObject)Instantiate(Resources.Load("MaskImage"));
            mvObj.transform.SetParent(transform.FindChild("LetterPanel"));
            mvObj.transform.name = "l_" + linecount + "_" + lineIndex;
            if (LetterChar == "M" || LetterChar == "W" || (LetterChar == "A" && isSmallLetter) || (LetterChar == "M" && isSmallLetter) || (LetterChar == "W" && isSmallLetter))
            {
                if (isSmallLetter) {
                    mvObj.transform.localScale = new Vector3(0.5f, 0.55f, 1f);
                } else {
                    mvObj.transform.localScale = new Vector3(0.5f, 0.38f, 1f);
                }
            }
            else if (LetterChar == "N" || LetterChar == "V")
            {
                if (!isSmallLetter)
                {
                    mvObj.transform.localScale = new Vector3(0.5f, 0.37f, 1f);
                }
                else
                {
                    mvObj.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                }
            }
            else if (LetterChar == "D" && (isSmallLetter))
            {
                if (linecount == 1) {
                    mvObj.transform.localScale = new Vector3(0.3f, 0.5f, 1f);
                    if (lineIndex == 26) {
                        mvObj.transform.localScale = new Vector3(0.35f, 0.6f, 1f);
                    }
                } else if (linecount == 0) {
                    mvObj.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    if (lineIndex == 36) {
                        mvObj.transform.localScale = new Vector3(0.5f, 0.7f, 1f);
                    }
                }
            }
            else if (LetterChar == "G" && (isSmallLetter))
            {
                if (linecount == 1) {
                    mvObj.transform.rotation = Quaternion.Euler(0, 0, 270);
                    mvObj.transform.localScale = new Vector3(0.5f, 0.35f, 1f);
                }
                else if (linecount == 0)
                {
                    if (lineIndex == 0) {
                        mvObj.transform.rotation = Quaternion.Euler(0, 0, 270);
                        mvObj.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
                    } else if (lineIndex == 32) {
                        mvObj.transform.rotation = Quaternion.Euler(0, 0, 245);
                        mvObj.transform.localScale = new Vector3(0.85f, 0.5f, 1f);
                    }
                    else
                    {
                        mvObj.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    }
                }
            }
            else if (LetterChar == "A") {
                if (!isSmallLetter) {
                    if (linecount == 2) {
                        mvObj.GetComponent<Image>().sprite = sqr;
                        if (lineIndex == 0) {
                            mvObj.transform.localScale = new Vector3(0.42f, 0.55f, 1);
                            mvObj.transform.eulerAngles = new Vector3(0, 0, -17.5f);
                        } else if (lineIndex == 2)
                        {
                            mvObj.transform.localScale = new Vector3(0.38f, 0.55f, 1);
                            mvObj.transform.eulerAngles = new Vector3(0, 0, 20);
                        }
                    } else {
                        mvObj.transform.localScale = new Vector3(0.45f, 0.45f, 1);
                    }
                } else if (isSmallLetter) {
                    if ((lineIndex == 0 && linecount == 0)) {
                        mvObj.transform.localScale = new Vector3(0.6f, 0.6f, 1);
                    } else if ((lineIndex == 50 && linecount == 0)) {
                        mvObj.transform.localScale = new Vector3(0.7f, 0.7f, 1);
                    } else {
                        mvObj.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    }
                }
            }
            else
            {
                mvObj.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            }
            Canvas canvas = GameObject.Find("Maincanvas").GetComponent<Canvas>();
            startpoint = Camera.main.WorldToScreenPoint(startpoint);
            startpoint = new Vector3(startpoint.x, startpoint.y, 0);
            endpoint = Camera.main.WorldToScreenPoint(endpoint);
            endpoint = new Vector3(endpoint.x, endpoint.y, 0);
            Vector2 anchoredPos;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(GameObject.Find("Maincanvas").transform as RectTransform, startpoint, canvas.worldCamera, out anchoredPos);
            Vector3 pos_v3 = GameObject.Find("Maincanvas").transform.TransformPoint(anchoredPos);
            if (LetterChar == "M" || LetterChar == "W") {
                if (isSmallLetter && loadFirstTime) {
                    if (LetterChar == "M") {
                        mvObj.transform.position = new Vector3(pos_v3.x - 1.0f, pos_v3.y, pos_v3.z);
                    } else {
                        mvObj.transform.position = new Vector3(pos_v3.x - 0.7f, pos_v3.y, pos_v3.z);
                    }
                } else {
                    mvObj.transform.position = pos_v3;
                }
            } else {
                mvObj.transform.position = pos_v3;
            }

            float angle = FindAngle(startpoint, endpoint);
            if (linecount == 1 && LetterChar == "K") {
                if (isSmallLetter && ((referancePoint == 1.5f && (lineIndex == 10 || lineIndex == 8)) || (referancePoint == 1f && lineIndex == 6))) {
                    mvObj.transform.rotation = Quaternion.Euler(0, 0, 0);
                    mvObj.transform.localScale = new Vector3(0.35f, 0.35f, 1);
                    mvObj.transform.position = new Vector3(-0.15f * referancePoint, -0.8f * referancePoint, 0);
                    if (lineIndex == 10) {
                        mvObj.GetComponent<Image>().sprite = sqr;
                        mvObj.transform.localScale = new Vector3(0.35f, 0.5f, 1);
                        mvObj.transform.position = new Vector3(-0.58f, -1.2f, 0);
                    } else {
                        mvObj.transform.position = new Vector3(-0.4f, -0.63f, 0);
                    }
                } else if (!isSmallLetter) {
                    if (referancePoint == 1f && lineIndex == 8) {
                        mvObj.transform.rotation = Quaternion.Euler(0, 0, 0);
                        mvObj.transform.localScale = new Vector3(0.55f, 0.55f, 1);
                        mvObj.transform.position = new Vector3(-0.35f, -0.18f, 0);
                    } else if (referancePoint == 1.5f && lineIndex == 12) {
                        mvObj.transform.localScale = new Vector3(0.45f, 0.55f, 1);
                    } else if (referancePoint == 1.5f && lineIndex == 14) {
                        mvObj.transform.rotation = Quaternion.Euler(0, 0, 0);
                        mvObj.transform.localScale = new Vector3(0.35f, 0.5f, 1);
                        mvObj.transform.position = new Vector3(-1f, -0.3f, 0);
                    } else if (lineIndex == 16) {
                        mvObj.GetComponent<Image>().sprite = sqr;
                        mvObj.transform.position = new Vector3(-0.85f, -0.48f, 0);
                        mvObj.transform.rotation = Quaternion.Euler(0, 0, 90);
                    } else {
                        mvObj.transform.rotation = Quaternion.Euler(0, 0, angle);
                    }
                }
            } else if ((lineIndex == 0 || lineIndex == 2) && linecount == 2 && LetterChar == "K") {                
                mvObj.transform.localScale = Vector3.zero;
                mvObj.transform.rotation = Quaternion.Euler(0, 0, angle + 20);
            } else if (lineIndex == 4 && linecount == 2 && LetterChar == "K") {
                if (isSmallLetter) {
                    mvObj.GetComponent<Image>().sprite = sqr;
                    mvObj.transform.localScale = new Vector3(0.56f, 0.5f, 1);
                    mvObj.transform.rotation = Quaternion.Euler(0, 0, -50);
                    mvObj.transform.position = new Vector3(0.65f, -1.69f, 0);
                } else {
                    mvObj.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    mvObj.transform.position = new Vector3(0.5f, -0.19f, 0);
                    mvObj.GetComponent<Image>().sprite = sqr;
                    mvObj.transform.rotation = Quaternion.Euler(0, 0, 45);
                }
            } else if (lineIndex == 26 && linecount == 0 && (LetterChar == "K" || LetterChar == "L")) {
                mvObj.transform.rotation = Quaternion.Euler(0, 0, angle);
                mvObj.transform.localScale = new Vector3(0.6f, 0.6f, 1);
            } else if (LetterChar == "A" && !isSmallLetter) {
                if (!isSmallLetter) {
                    if (linecount == 2) {
                        if (lineIndex == 0) {
                            var pos = mvObj.transform.position;
                            mvObj.transform.position = new Vector3(-0.63f, pos.y, pos.z);
                        } else if (lineIndex == 2) {
                            var pos = mvObj.transform.position;
                            mvObj.transform.position = new Vector3(0.6f, pos.y, pos.z);
                        }
                    } else {
                        mvObj.transform.rotation = Quaternion.Euler(0, 0, angle);
                    }
                }
            } else if (LetterChar == "B") {
                if (!isSmallLetter && referancePoint == 1f && lineIndex == 4 && linecount == 2) {
                    mvObj.transform.rotation = Quaternion.Euler(0, 0, 0);
                    mvObj.transform.localScale = new Vector3(0.45f, 0.6f, 1);
                    var pos1 = mvObj.transform.position;
                    mvObj.transform.position = new Vector3(pos1.x, -0.45f, pos1.z);

                } else if ((!isSmallLetter && lineIndex == 0 && linecount == 1) || (lineIndex == 0 && linecount == 2) || (lineIndex == 38 && linecount == 2)) {
                    mvObj.transform.rotation = Quaternion.Euler(0, 0, 0);
                    mvObj.transform.localScale = new Vector3(0f, 0.5f, 1);
                } else if ((!isSmallLetter && lineIndex == 2 && linecount == 1) || (lineIndex == 2 && linecount == 2) || (lineIndex == 36 && linecount == 2)) {
                    mvObj.transform.rotation = Quaternion.Euler(0, 0, 0);
                    mvObj.transform.localScale = new Vector3(0.3f, 0.5f, 1f);
                    mvObj.GetComponent<Image>().sprite = sqr;
                }
                else if ((!isSmallLetter && lineIndex == 12 && linecount == 2) || (lineIndex == 8 && linecount == 2) || (lineIndex == 32 && linecount == 1)) {                    
                    mvObj.transform.localScale = new Vector3(0, 0, 1);
                } else if (isSmallLetter && linecount == 1) {
                    if (lineIndex == 0) {
                        mvObj.GetComponent<Image>().sprite = sqr;
                        mvObj.transform.localScale = new Vector3(0.5f, 0.42f, 1);
                        mvObj.transform.rotation = Quaternion.Euler(0, 0, 10);
                        var pos = mvObj.transform.position;
                        mvObj.transform.position = new Vector3(-0.37f, 0.75f, pos.z);
                    } else if (lineIndex == 2) {
                        mvObj.transform.rotation = Quaternion.Euler(0, 0, 0);
                    } else if (lineIndex == 32) {
                        mvObj.transform.rotation = Quaternion.Euler(0, 0, 0);
                        var pos = mvObj.transform.position;
                        mvObj.transform.position = new Vector3(-0.29f * referancePoint, -1.8f * referancePoint, pos.z);
                    } else if (lineIndex == 34) {
                        mvObj.GetComponent<Image>().sprite = sqr;
                        mvObj.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                        mvObj.transform.rotation = Quaternion.Euler(0, 0, -10);
                        var pos = mvObj.transform.position;
                        mvObj.transform.position = new Vector3(-0.35f, -2.8f, pos.z);
                    } else {
                        mvObj.transform.rotation = Quaternion.Euler(0, 0, angle);
                    }
                } else {
                    mvObj.transform.rotation = Quaternion.Euler(0, 0, angle);
                }
            } else if (LetterChar == "P" && !isSmallLetter) {
                if (linecount == 1) {
                    if ((referancePoint == 1 && (lineIndex == 0 || lineIndex == 16)) || (referancePoint == 1.5f && lineIndex == 0)) {
                        mvObj.transform.rotation = Quaternion.Euler(0, 0, 0);
                        mvObj.transform.localScale = Vector3.zero;

                    } else if (lineIndex == 2 || lineIndex == 34) {
                        mvObj.GetComponent<Image>().sprite = sqr;
                        mvObj.transform.localScale = new Vector3(0.38f, 0.5f, 1);
                        var pos = mvObj.transform.position;
                        mvObj.transform.position = new Vector3(-0.9f, pos.y, pos.z);
                    }
                } else {
                    mvObj.transform.rotation = Quaternion.Euler(0, 0, angle);
                }
            } else if (LetterChar == "R" && !isSmallLetter) {
                if (linecount == 1) {
                    if (lineIndex == 0) {
                        mvObj.transform.rotation = Quaternion.Euler(0, 0, 0);
                        mvObj.transform.localScale = Vector3.zero;
                    } else if (lineIndex == 2 || lineIndex == 34) {
                        mvObj.GetComponent<Image>().sprite = sqr;
                        mvObj.transform.localScale = new Vector3(0.38f, 0.5f, 1);
                        var pos = mvObj.transform.position;
                        mvObj.transform.position = new Vector3(-0.9f, pos.y, pos.z);
                    }else { 
                        mvObj.transform.rotation = Quaternion.Euler(0, 0, angle);
                    }
                } else if (linecount == 2) {
                    if(lineIndex == 0) {
                        mvObj.transform.rotation = Quaternion.Euler(0, 0, 0);
                        mvObj.transform.localScale = Vector3.zero;
                    }else if (lineIndex == 2) {
                        mvObj.GetComponent<Image>().sprite = sqr;
                        mvObj.transform.localScale = new Vector3(0.38f, 0.4f, 0);
                        mvObj.transform.rotation = Quaternion.Euler(0, 0, 281f);
                        var pos = mvObj.transform.position;
                        mvObj.transform.position = new Vector3(0.93f, -1.16f, pos.z);
                    } else {
                        mvObj.transform.rotation = Quaternion.Euler(0, 0, angle);
                    }
                } else {
                    mvObj.transform.rotation = Quaternion.Euler(0, 0, angle);
                }
            } else if (LetterChar == "D") {
                if (!isSmallLetter && linecount == 1 && referancePoint == 1.5f) {
                    if (lineIndex == 0 || lineIndex == 2 || lineIndex == 46 || lineIndex == 44) {
                        mvObj.GetComponent<Image>().sprite = sqr;
                        if (lineIndex == 0 || lineIndex == 46) {
                            mvObj.transform.localScale = new Vector3(0, 0.5f, 1);
                        }
                        if (lineIndex == 2) {
                            mvObj.transform.localScale = new Vector3(0.45f, 0.5f, 1f);
                        }
                        if (lineIndex == 44) {
                            var pos = mvObj.transform.position;
                            mvObj.transform.position = new Vector3(-1f, pos.y, pos.z);
                            mvObj.transform.localScale = new Vector3(0.46f, 0.5f, 1);
                        }
                    }
                }

                if ((!isSmallLetter && linecount == 0 && lineIndex == 26)) {
                    mvObj.transform.localScale = new Vector3(0.5f, 0.6f, 1);
                }
                else if (isSmallLetter) {
                    if (linecount == 0 && lineIndex == 38) {
                        var pos = mvObj.transform.position;
                        mvObj.transform.position = new Vector3(1.1f, -2.48f, pos.z);
                    }else if (linecount == 1 && lineIndex == 26) {
                        var pos = mvObj.transform.position;
                        mvObj.transform.position = new Vector3(1.93f, pos.y, pos.z);
                    }

                }
            } else if (LetterChar == "E") {
                if ((!isSmallLetter && lineIndex == 0 && linecount == 1) || (lineIndex == 0 && linecount == 2) || (lineIndex == 0 && linecount == 3)) {
                    mvObj.transform.rotation = Quaternion.Euler(0, 0, 0);
                    var pos = mvObj.transform.position;
                    mvObj.transform.position = new Vector3(-0.8f, pos.y, pos.z);
                    mvObj.GetComponent<Image>().sprite = sqr;
                    mvObj.transform.localScale = new Vector3(0.15f, 0.5f, 1);
                } else if ((!isSmallLetter && lineIndex == 2 && linecount == 1) || (lineIndex == 2 && linecount == 2) || (lineIndex == 2 && linecount == 3)) {
                    mvObj.transform.rotation = Quaternion.Euler(0, 0, 0);
                    mvObj.transform.localScale = new Vector3(0.3f, 0.5f, 1);
                } else if (isSmallLetter && linecount == 1 && (lineIndex == 0 || lineIndex == 2)) {
                    mvObj.GetComponent<Image>().sprite = sqr;
                    mvObj.transform.rotation = Quaternion.Euler(0, 0, 0);
                    if (lineIndex == 0) {
                        mvObj.transform.localScale = new Vector3(0.4f, 0.1f, 1);
                    } else if (lineIndex == 2) {
                        var pos = mvObj.transform.position;
                        mvObj.transform.position = new Vector3(pos.x, 1.5f, pos.z);
                    }
                } else if (isSmallLetter && linecount == 0 && lineIndex == 16) {
                    mvObj.transform.localScale = new Vector3(0.6f, 0.6f, 1);
                }  else {
                    mvObj.transform.rotation = Quaternion.Euler(0, 0, angle);
                }

            } else if (LetterChar == "F") {
                if ((!isSmallLetter && lineIndex == 0 && linecount == 1) || lineIndex == 0 && linecount == 2) {
                    mvObj.transform.rotation = Quaternion.Euler(0, 0, 0);
                    if (Constants.IsShowModel) {
                        mvObj.transform.localScale = Vector3.zero;
                    } else {
                        mvObj.transform.localScale = new Vector3(0.5f, 0.5f, 0);
                    }
                } else if ((!isSmallLetter && lineIndex == 2 && linecount == 1) || lineIndex == 2 && linecount == 2) {
                    mvObj.transform.rotation = Quaternion.Euler(0, 0, 0);
                    mvObj.transform.localScale = new Vector3(0.3f, 0.5f, 1f);
                    mvObj.GetComponent<Image>().sprite = sqr;
                    if (linecount == 2) {
                        mvObj.transform.localScale = new Vector3(0.45f, 0.5f, 1f);
                    }
                } else if (isSmallLetter && linecount == 1) {
                    mvObj.transform.localScale = new Vector3(0.4f, 0.4f, 1);
                } else {
                    mvObj.transform.rotation = Quaternion.Euler(0, 0, angle);
                }

            } else if (LetterChar == "G") {
                if (!isSmallLetter && linecount == 1) {
                    if (lineIndex == 0 || lineIndex == 2) {
                        mvObj.transform.localScale = new Vector3(0.5f, 0.4f, 1);
                    }
                } else if (!isSmallLetter && linecount == 0 && lineIndex == 56) {
                    mvObj.transform.localScale = new Vector3(0.5f, 0.7f, 1);
                }

            } else if (LetterChar == "H") {
                if (isSmallLetter) {
                    if ((lineIndex == 0 && linecount == 1) || (lineIndex == 2 && linecount == 1)) {
                        mvObj.transform.localScale = new Vector3(0f, 0f, 1);
                    }
                    if (lineIndex == 4 && linecount == 1) {
                        mvObj.GetComponent<Image>().sprite = sqr;
                        mvObj.transform.rotation = Quaternion.Euler(0, 0, 6f);
                        mvObj.transform.localScale = new Vector3(0.46f, 0.6f, 1);
                        var pos = mvObj.transform.position;
                        mvObj.transform.position = new Vector3(pos.x, 0.55f * referancePoint, pos.z);
                    } else {
                        mvObj.transform.rotation = Quaternion.Euler(0, 0, angle);
                    }

                } else {
                    if ((lineIndex == 0 || lineIndex == 14) && (linecount == 2)) {
                        mvObj.transform.localScale = new Vector3(0f, 0f, 1);
                    } else if ((lineIndex == 2 || lineIndex == 12) && (linecount == 2)) {
                        mvObj.GetComponent<Image>().sprite = sqr;
                        if (lineIndex == 2) {
                            mvObj.transform.localScale = new Vector3(0.32f, 0.5f, 1f);
                        }
                        if (lineIndex == 12) {
                            mvObj.transform.localScale = new Vector3(0.42f, 0.5f, 1f);
                        }
                    } else {
                        mvObj.transform.rotation = Quaternion.Euler(0, 0, angle);
                    }
                }

            } else if (LetterChar == "I" && (!isSmallLetter)) {
                if (linecount > 0 && (lineIndex >= 4 && lineIndex <= 14)) {
                    mvObj.GetComponent<Image>().sprite = sqr;
                    mvObj.transform.localScale = new Vector3(0.5f, 0.4f, 1);
                }

            } else if (LetterChar == "L" && !isSmallLetter) {
                if (linecount == 1 && lineIndex <= 4) {
                    mvObj.GetComponent<Image>().sprite = sqr;
                    mvObj.transform.localScale = new Vector3(0.5f, 0.36f, 1);
                }


            } else if (LetterChar == "M" && isSmallLetter) {
                if (((linecount == 1) || (linecount == 2)) && lineIndex == 0) {
                    mvObj.GetComponent<Image>().sprite = sqr;
                    mvObj.transform.localScale = new Vector3(0.18f, 0.7f, 1);
                    if (linecount == 1) {
                        mvObj.transform.rotation = Quaternion.Euler(0, 0, 6);
                    } else if (linecount == 2) {
                        mvObj.transform.rotation = Quaternion.Euler(0, 0, 30);
                    }

                } else {
                    mvObj.transform.rotation = Quaternion.Euler(0, 0, angle);
                }

            } else if (LetterChar == "N" && isSmallLetter) {
                if (linecount == 1 && lineIndex == 0) {
                    mvObj.GetComponent<Image>().sprite = sqr;
                    mvObj.transform.rotation = Quaternion.Euler(0, 0, 277);
                    mvObj.transform.localScale = new Vector3(0.5f, 0.18f, 1);
                } else if (linecount == 1 && lineIndex == 2) {
                    mvObj.transform.localScale = new Vector3(0.4f, 0.5f, 1);
                } else {
                    mvObj.transform.rotation = Quaternion.Euler(0, 0, angle);
                }

            } else if (LetterChar == "O" && isSmallLetter) {
                if (linecount == 0 && lineIndex == 58) {
                    mvObj.transform.rotation = Quaternion.Euler(0, 0, 332);
                    mvObj.transform.localScale = new Vector3(0.6f, 0.6f, 1);
                }
            } else if (LetterChar == "P" && (isSmallLetter && Constants.IsShowModel)) {
                if (linecount == 1 && (lineIndex == 0 || lineIndex == 32)) {
                    if (lineIndex == 0) {
                        mvObj.GetComponent<Image>().sprite = sqr;
                        var pos = mvObj.transform.position;
                        mvObj.transform.position = new Vector3(-0.94f, 2.67f, pos.z);
                        mvObj.transform.rotation = Quaternion.Euler(0, 0, 277);
                        mvObj.transform.localScale = new Vector3(0.5f, 0.24f, 1);
                    } else if (lineIndex == 32) {
                        mvObj.GetComponent<Image>().sprite = sqr;
                        var pos = mvObj.transform.position;
                        mvObj.transform.position = new Vector3(-0.77f, -0.89f, pos.z);
                        mvObj.transform.rotation = Quaternion.Euler(0, 0, 263);
                        mvObj.transform.localScale = new Vector3(0.5f, 0.34f, 1);
                    }
                } else {
                    mvObj.transform.rotation = Quaternion.Euler(0, 0, angle);
                }
            } else if (LetterChar == "Q" && !isSmallLetter) {
                if (linecount == 1) {
                    mvObj.GetComponent<Image>().sprite = sqr;
                    mvObj.transform.rotation = Quaternion.Euler(0, 0, -50);
                    mvObj.transform.localScale = new Vector3(0.5f, 0.34f, 1);
                }
            } else if (LetterChar == "Q" && isSmallLetter) {
                if ((linecount == 0 && (lineIndex == 0 || lineIndex == 32))) {
                    mvObj.transform.localScale = new Vector3(1, 1, 1);

                } else if ((linecount == 0)) {
                    if ((lineIndex == 2 || lineIndex == 30)) {
                        mvObj.transform.rotation = Quaternion.Euler(0, 0, 0);
                        mvObj.transform.localScale = new Vector3(0.5f, 1, 1);
                    } else {
                        mvObj.transform.rotation = Quaternion.Euler(0, 0, angle);
                    }
                } else if (linecount == 1) {
                    mvObj.transform.rotation = Quaternion.Euler(0, 0, angle);
                    mvObj.GetComponent<RectTransform>().sizeDelta = new Vector2(2.5f, 1.6f);
                }else {
                    mvObj.transform.rotation = Quaternion.Euler(0, 0, angle);
                }

            } else if (LetterChar == "R" && isSmallLetter) {
                if (linecount == 1 && lineIndex == 0) {
                    mvObj.transform.rotation = Quaternion.Euler(0, 0, 332);
                    mvObj.transform.localScale = new Vector3(0, 0, 1);

                } else if (linecount == 1 && lineIndex == 2) {

                    mvObj.GetComponent<Image>().sprite = sqr;
                    mvObj.transform.rotation = Quaternion.Euler(0, 0, 0);
                    mvObj.transform.localScale = new Vector3(0.35f, 1, 1);

                } else {
                    mvObj.transform.rotation = Quaternion.Euler(0, 0, angle);
                }

            } else if (LetterChar == "T") {
                if (isSmallLetter) {
                    if (linecount == 1) {
                        mvObj.transform.localScale = new Vector3(0.4f, 0.4f, 0);
                    }

                } else {
                    if (linecount == 0 && (lineIndex == 22)) {
                        mvObj.GetComponent<RectTransform>().sizeDelta = new Vector2(2.5f, 2.5f);

                    } else if (linecount == 1 && (lineIndex >= 4 && lineIndex <= 14)) {
                        mvObj.GetComponent<Image>().sprite = sqr;
                        var pos = mvObj.transform.position;
                        mvObj.transform.position = new Vector3(pos.x, 3.23f, pos.z);
                        mvObj.transform.localScale = new Vector3(0.5f, 0.35f, 0);
                    }
                }



            } else if (LetterChar == "Y") {
                if (!isSmallLetter) {
                    if (linecount == 0) {
                        if (lineIndex == 14) {
                            mvObj.transform.localScale = new Vector3(0.5f, 0.6f, 0);
                        }
                    } else if (linecount == 1) {
                        if (lineIndex == 12 || lineIndex == 14 || lineIndex == 16) {
                            mvObj.GetComponent<Image>().sprite = sqr;
                            if (lineIndex == 14 || lineIndex == 16) {
                                mvObj.transform.rotation = Quaternion.Euler(0, 0, 243);
                                if (lineIndex == 16) {
                                    var pos = mvObj.transform.position;
                                    mvObj.transform.position = new Vector3(0.315f, pos.y, pos.z);
                                    mvObj.transform.localScale = new Vector3(0.5f, 0.4f, 0);
                                } else {
                                    mvObj.transform.localScale = new Vector3(0.5f, 0.2f, 0);
                                }
                            } else {
                                mvObj.transform.localScale = new Vector3(0.38f, 0.5f, 0);

                            }
                        }
                    } else if (linecount == 2) {
                        if (lineIndex == 0) {
                            if (Constants.IsShowModel) {
                                mvObj.transform.localScale = Vector3.zero;
                            } else {
                                mvObj.transform.localScale = new Vector3(0.5f, 0.5f, 0);
                            }
                        } else if (lineIndex == 2) {
                            mvObj.GetComponent<Image>().sprite = sqr;
                            mvObj.transform.localScale = new Vector3(0.5f, 0.44f, 0);
                        } else if (lineIndex == 10) {
                            mvObj.transform.rotation = Quaternion.Euler(0, 0, angle);
                            mvObj.transform.localScale = new Vector3(0.6f, 0.5f, 0);
                        }
                    }
                } else {

                    if (linecount == 0 && lineIndex == 14) {
                        mvObj.GetComponent<RectTransform>().sizeDelta = new Vector2(2.5f, 2.5f);

                    }
                    if (linecount == 1) {
                        if (lineIndex >= 12 && lineIndex < 22) {
                            mvObj.GetComponent<Image>().sprite = sqr;
                            mvObj.GetComponent<RectTransform>().sizeDelta = new Vector2(1.35f, 2f);
                            mvObj.transform.rotation = Quaternion.Euler(0, 0, 340);
                        }
                    }
                }
            } else if (LetterChar == "X" && isSmallLetter) {
                if (linecount == 1) {
                    mvObj.transform.localScale = new Vector3(0.4f, 0.4f, 0);
                }
            } else if (LetterChar == "U" && isSmallLetter && linecount == 0) {
                if (lineIndex == 38) {
                    mvObj.transform.rotation = Quaternion.Euler(0, 0, 232);
                    mvObj.transform.localScale = new Vector3(0.65f, 0.65f, 0);
                }
            }
            else
            {
                mvObj.transform.rotation = Quaternion.Euler(0, 0, angle);
            }
            mvObj.transform.localScale = new Vector3(mvObj.transform.localScale.x * referancePoint, mvObj.transform.localScale.y * referancePoint, mvObj.transform.localScale.z);

            if (aspectRatio < 1.5f && firstTimeGreen) {
                if (LetterChar == "M" || LetterChar == "W" || (LetterChar == "A" && isSmallLetter || (LetterChar == "M" && isSmallLetter || LetterChar == "W" && isSmallLetter))) {
                    mvObj.transform.localPosition = new Vector3((float)(mvObj.transform.localPosition.x * 0.83), (float)(mvObj.transform.localPosition.y * 0.83), mvObj.transform.localPosition.z);
                }
            }
            if (!Constants.IsShowModel) {
                mvObj.SetActive(false);
            }

        }
        lineIndex++;
    }

    void traceLine(bool isUp)
    {
        isBackHome = true;
        if (!isLineDestroy) {
            Vector3[] path = new Vector3[pointsList.Count];
            int cnt = 0;
            for (int i = pointsList.Count - 1; i >= 0; i--) {
                path[cnt] = new Vector3(pointsList[i].x, pointsList[i].y, -6.1f);
                cnt++;
            }

            Mvobj.SetActive(true);
            if (pointsList.Count > 1 && path.Count() > 0) {
                firstTimeGreen = true;
                iTween.PutOnPath(Mvobj.gameObject, path, 0);
                iTween.MoveTo(Mvobj, iTween.Hash("path", path, "time", 1.0f, "LoopType", iTween.LoopType.none, "oncomplete", "BackToHome", "oncompletetarget", this.gameObject, "oncompleteparams", isUp));
            } else {
                firstTimeGreen = true;
                BackToHome(true);
            }
        } else {

            for (int j = currentLine; j < TotalLines; j++) {
                if (transform.FindChild("LineP_" + (j + 1))) {
                    Destroy(transform.FindChild("LineP_" + (j + 1)).gameObject);
                }
            }
            SetDots();
            GameObject LetterPanel = transform.FindChild("LetterPanel").gameObject;
            if (!Constants.IsShowModel) {
                for (int i = 0; i < SWD_count; i++) {
                    if (LetterPanel.transform.FindChild("SWD_" + currentLine + "_" + i)) {
                        Destroy((LetterPanel.transform.FindChild("SWD_" + currentLine + "_" + i)).gameObject);
                    }
                }
                SWD_count = 0;
                for (int j = 0; j < canvasIndex; j++) {
                    string str_name = "l_" + currentLine + "_" + j;
                    if (LetterPanel.transform.Find(str_name)) {
                        LetterPanel.transform.FindChild(str_name).gameObject.SetActive(false);
                    }
                }
                if (LetterPanel.transform.FindChild("Trace")) {
                    Destroy(LetterPanel.transform.FindChild("Trace").gameObject);
                }
            } else {
                for (int j = 0; j < canvasIndex; j++) {
                    string str_name = "l_" + currentLine + "_" + j;

                    GameObject LetterPanel1 = transform.FindChild("LetterPanel").gameObject;

                    if (LetterPanel1.transform.Find(str_name) == null) {
                        // With the model showing, shapes destroyed during the trace are recreated.
                        // The end point j + shapeStep only sets the angle.
                        createShapeLetter(currentLine, lineC[currentLine][j], lineC[currentLine][j + shapeStep]);
                    }
                    if (LetterPanel1.transform.FindChild("Trace_" + str_name)) {
                        Destroy(LetterPanel1.transform.FindChild("Trace_" + str_name).gameObject);
                    }
                    if (LetterPanel1.transform.FindChild("Trace")) {
                        LetterPanel1.transform.FindChild("Trace").gameObject.AddComponent<TraceParticleDestroy>();
                    }
                }

                if (LetterPanel.transform.FindChild("Trace")) {
                    Destroy(LetterPanel.transform.FindChild("Trace").gameObject);
                }
            }


            lineIndex = 0;
            canvasIndex = 0;
            Invoke("SetBackHome", 0.2f);
            Mvobj.transform.localPosition = new Vector3(lineC[currentLine][0].x, lineC[currentLine][0].y, -6.1f);
            isLineDestroy = false;
        }
    }

    void BackToHome(bool isDone)
    {
        firstTimeGreen = true;
        for (int j = currentLine; j < TotalLines; j++) {
            if (transform.FindChild("LineP_" + (j + 1))) {
                Destroy(transform.FindChild("LineP_" + (j + 1)).gameObject);
            }
        }
        SetDots();
        GameObject LetterPanel = transform.FindChild("LetterPanel").gameObject;

        if (!Constants.IsShowModel) {
            for (int i = 0; i < SWD_count; i++) {
                if (LetterPanel.transform.FindChild("SWD_" + currentLine + "_" + i)) {
                    Destroy((LetterPanel.transform.FindChild("SWD_" + currentLine + "_" + i)).gameObject);
                }
            }
            SWD_count = 0;

            for (int j = 0; j < canvasIndex; j++) {
                string str_name = "l_" + currentLine + "_" + j;
                if (LetterPanel.transform.Find(str_name)) {
                    LetterPanel.transform.FindChild(str_name).gameObject.SetActive(false);
                }
            }
            if (LetterPanel.transform.FindChild("Trace")) {
                Destroy(LetterPanel.transform.FindChild("Trace").gameObject);
            }
        }

        if (!isDone) {
            isMouseRelease = true;
            isMousePressed = false;
        } else {
            Mvobj.transform.localPosition = new Vector3(lineC[currentLine][0].x, lineC[currentLine][0].y, -6.1f);
            if (Constants.IsShowModel) {
                for (int j = 0; j < canvasIndex; j++) {
                    string str_name = "l_" + currentLine + "_" + j;

                    GameObject LetterPanel1 = transform.FindChild("LetterPanel").gameObject;

                    if (LetterPanel1.transform.Find(str_name) == null) {
                        createShapeLetter(currentLine, lineC[currentLine][j], lineC[currentLine][j + shapeStep]);
                    }
                    if (LetterPanel1.transform.FindChild("Trace_" + str_name)) {
                        Destroy(LetterPanel1.transform.FindChild("Trace_" + str_name).gameObject);
                    }
                    if (LetterPanel1.transform.FindChild("Trace")) {
                        LetterPanel1.transform.FindChild("Trace").gameObject.AddComponent<TraceParticleDestroy>();
                    }
                }
                if (LetterPanel.transform.FindChild("Trace")) {
                    Destroy(LetterPanel.transform.FindChild("Trace").gameObject);
                }
            }

            lineIndex = 0;
            canvasIndex = 0;
            traceState = 0;
            if (pointsList != null) {
                pointsList.Clear();
            }
        }

        Invoke("SetBackHome", 0.2f);
        StartCoroutine("HandFromBtwn");
    }

    void SetBackHome()
    {
        isBackHome = false;
    }

    static bool isInRange(int num, int min, int max)
    {
        return num >= min && num <= max ? true : false;
    }
    static bool isInRange(float num, float min, float max)
    {
        return num >= min && num <= max ? true : false;
    }
    
    float FindDistance(Vector3 point1, Vector3 point2)
    {
        return Vector3.Distance(point1, point2);
    }
}
