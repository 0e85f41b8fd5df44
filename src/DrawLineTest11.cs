/*
 * Runs one letter-tracing screen in Unity. It loads a letter's stroke paths, splits long gaps so
 * that new points lie at most 0.5 apart, and lays out guide dots, an end marker and mask pieces
 * for every stroke, then moves a hand hint along the stroke to trace. Update lets one finger claim
 * the stroke near its expected point. drawLine or DrawLineContinue then match the touch to the
 * stroke's points and reveal pieces through createLine. A release either moves the guides to the
 * next stroke or sends the marker back through traceLine and BackToHome. After the last stroke a
 * win sequence and letter dance play, and Next, Prev or Close rebuild the screen through OnNext or
 * leave it. Much of the shared state lives in fields (currentLine, lineC, vctrItwnList,
 * canvasIndex, lineIndex, LetterIndex), and these must be reset together whenever a stroke or a
 * letter starts over.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;

public class DrawLineTest11: MonoBehaviour {

    struct myLine {
        public Vector3 StartPoint;
        public Vector3 EndPoint; 
    };

    public enum Letter {
        A,
        B,
        C,
        D,
        W,
    }

    /// <summary>
    /// Read only when a stroke's line renderer is created: any value other than Bezier colours the
    /// new line blue, and Bezier leaves the renderer's default colours.
    /// </summary>
    public enum BasedOn {
        iTween,
        Bezier,
    }

    /// <summary>
    /// Points of the current stroke accepted so far, in touch order. Both draw methods test
    /// Contains before adding, so there are no repeats. Its count decides whether a stroke is
    /// complete, and traceLine reverses it into the path the marker follows back. Creating the line
    /// object for a new stroke replaces it with a fresh list.
    /// </summary>
    private List<Vector3> pointsList = new List<Vector3>();
    /// <summary>
    /// One LineRenderer per stroke, indexed by stroke number like lineObjects. Vertices are written
    /// only in single-line mode; in the other mode the stroke shows through mask pieces and these
    /// renderers stay empty.
    /// </summary>
    private List<LineRenderer> lineDraw = new List<LineRenderer>();
    /// <summary>
    /// Renderer that RenderBezier creates and fills; it is not tied to a stroke index.
    /// </summary>
    private LineRenderer line;
    /// <summary>
    /// True from a Began touch near the expected point until release, a skipped point or stroke
    /// completion. Update only calls the draw methods while it is true.
    /// </summary>
    private bool isMousePressed;
    private Vector3 mousePos;
    /// <summary>
    /// Parent for every stroke line object. OnNext destroys it together with its children and their
    /// materials and then creates a new one with the same name.
    /// </summary>
    private GameObject mainObj;
    /// <summary>
    /// Line objects, one per stroke in the order strokes are started. Comparing its Count with
    /// currentLine tells the draw methods whether the current stroke still needs its line object.
    /// </summary>
    private List<GameObject> lineObjects = new List<GameObject>();
    List<Vector3> points = new List<Vector3>();
    /// <summary>
    /// Spacing of mask pieces along a stroke: createShapeLetter builds a piece, and createLine
    /// reveals one, only at indices divisible by this value. With 2, a stroke of 9 subdivided
    /// points has 8 segments and gets pieces at 0, 2, 4 and 6. Several loops here step through
    /// pieces by 2 and assume this value.
    /// </summary>
    private int shapeStep = 2;
    /// <summary>
    /// Screen width over height, read once when the class is first used. Values below 1.5, narrower
    /// than 3:2 (4:3 is about 1.33), select the alternative scales and offsets used throughout this
    /// file.
    /// </summary>
    public static float aspectRatio = (((float)Screen.width) / ((float)Screen.height));
    /// <summary>
    /// Start overwrites this with the CanvasScaler's referencePixelsPerUnit. Mask piece scales are
    /// multiplied by it, and some per-letter cases in createShapeLetter only match when it is
    /// exactly 1 or exactly 1.5.
    /// </summary>
    public float referancePoint = 1.5f;
    
    /// <summary>
    /// Set when a stroke is dropped or a return ends without completion; DrawLineContinue clears it
    /// when it is no longer pressing.
    /// </summary>
    bool isMouseRelease;
    /// <summary>
    /// Index of the last accepted point in the current stroke. drawLine treats a new point more
    /// than one index away as a skipped point and drops the stroke. Update resets it to 0 on
    /// release when IsAllowStopBtwn is off, so a new attempt must start at point 0 or 1.
    /// </summary>
    int lastPointIndex;
    /// <summary>
    /// Subdivided points per stroke, built by RenderiTweenPath and indexed by stroke number.
    /// DrawPath appends to it, so OnNext must clear it first; leftover strokes would otherwise
    /// shift every index used by drawing, pieces and dots.
    /// </summary>
    private List<List<Vector3>> lineC = new List<List<Vector3>>();
    /// <summary>
    /// Subdivided point lists from RenderBezier, one per call, in call order.
    /// </summary>
    private List<List<Vector3>> LineList = new List<List<Vector3>>();
    /// <summary>
    /// DrawPath reads only its Count, as the number of strokes; the points it draws come from
    /// iTweenPath or XMLParser. OnNext fills it from XMLParser.FillData for the new letter before
    /// the rebuild.
    /// </summary>
    public List<List<Vector3>> Character = new List<List<Vector3>>();
    /// <summary>
    /// Position in the cycle of ten tracing sounds, 0 to 9.
    /// </summary>
    private int TraceAudioCnt;
    /// <summary>
    /// Marker that follows the finger while tracing. traceLine moves it back along the traced
    /// points, and a reset places it on the stroke's first point.
    /// </summary>
    public GameObject Mvobj;
    /// <summary>
    /// Hint hand. TraceArrow moves it along the whole stroke path, and HandFromBtwn hops it dot to
    /// dot after a release.
    /// </summary>
    public GameObject HandObj;
    /// <summary>
    /// Set when a stroke finishes. The next release in Update reads it and moves the guides to the
    /// next stroke, and TraceArrow clears it when that next hint starts.
    /// </summary>
    bool LineCompleted = false;
    /// <summary>
    /// Set when a touch skips points. traceLine then takes its reset branch without animation and
    /// clears the flag at the end.
    /// </summary>
    bool isLineDestroy = false;
    /// <summary>
    /// Set in OnEnable, which Unity calls before Start, so every layout decision in Start already
    /// knows the letter case.
    /// </summary>
    bool isSmallLetter = false;
    /// <summary>
    /// Current letter name. It is used in every resource path and in every per-letter case below.
    /// </summary>
    public string LetterChar;
    /// <summary>
    /// Index of the current letter in LetterListGame. Next and Prev change it before OnNext loads
    /// LetterListGame[nextChar].
    /// </summary>
    int nextChar;
    /// <summary>
    /// Gates the lion's idle cycle in startPointingAnim.
    /// </summary>
    private bool pointingTimer = true;
    /// <summary>
    /// Number of SWD_ end pieces made for the current stroke. Piece names use it as a suffix, so a
    /// reset can find SWD_&lt;stroke&gt;_0 up to this count and destroy them. The upper-case Z case
    /// also picks its shape from it.
    /// </summary>
    int SWD_count;
    /// <summary>
    /// Blocks all touch handling in Update from a Next or Prev press until PutLetterSound clears
    /// it.
    /// </summary>
    bool isNextPressed;
    public AudioClip clip_try, clip_fant, clip_jump, clip_rotate, clip_Letter, clip_Letter1, clip_correctCheer, clip_completeStar;
    /// <summary>
    /// Cheers picked at random when a stroke finishes: the HC pair while strokes remain, the FC
    /// pair once the last stroke is done.
    /// </summary>
    public AudioClip HC0, HC1, FC0, FC1;
    /// <summary>
    /// PlayTracingAudio plays trace1 through trace10 in turn, then wraps back to trace1; traceLast
    /// is added near the end of a stroke.
    /// </summary>
    public AudioClip trace1, trace2, trace3, trace4, trace5, trace6, trace7, trace8, trace9, trace10, traceLast;
    /// <summary>
    /// When set, strokes are drawn as LineRenderer vertices; when clear, they are shown by
    /// revealing or removing mask pieces through createLine.
    /// </summary>
    private bool isSingleLinerender;
    /// <summary>
    /// True from traceLine until SetBackHome runs 0.2 seconds after the reset. While it is set,
    /// touch moves are not drawn and a release does not start another return.
    /// </summary>
    private bool isBackHome;
    /// <summary>
    /// Set when the last stroke finishes and cleared near the end of TracingComplete. OnBtnNext and
    /// OnBtnPrev do nothing in between, so the win sequence cannot be interrupted.
    /// </summary>
    private bool isTracingComplete;
    /// <summary>
    /// Finger that owns the current stroke, or -1 when no finger does. Only one finger can trace at
    /// a time; touches by other fingers are ignored.
    /// </summary>
    private int finger_ID = -1;
    string L_Name = string.Empty;
    /// <summary>
    /// Animator controllers for the letter after a win: EndLetterController1 is used for wide
    /// letters on narrow screens, EndLetterController everywhere else.
    /// </summary>
    public RuntimeAnimatorController LetterController;
    public RuntimeAnimatorController LetterPannelController;
    public RuntimeAnimatorController EndLetterController;
    public RuntimeAnimatorController EndLetterController1;
    /// <summary>
    /// Raw path points per stroke, before subdivision, indexed like lineC. SetDots places dots and
    /// the end target from them, and the hand animations follow them. TraceArrow and HandFromBtwn
    /// write z values into these arrays in place.
    /// </summary>
    private List<Vector3[]> vctrItwnList = new List<Vector3[]>();

    /// <summary>
    /// Makes the next HandFromBtwn wait an extra second before its first pass. It also enables the
    /// 0.85 position scaling in createShapeLetter, which is why it is false while Start, Next and
    /// Prev build a letter.
    /// </summary>
    public bool firstTimeGreen;
    /// <summary>
    /// Path for the hand on narrow screens; for wide letters it holds the stroke scaled by 0.87.
    /// </summary>
    public Vector3[] itweenArray1;
    public bool LoadSeDotFisrtcalling;
    /// <summary>
    /// True while a letter's first layout is built. createShapeLetter shifts lower-case M and W
    /// pieces only then, and DrawPath clears it at the end of the build.
    /// </summary>
    public bool loadFirstTime;
    private LionAnimModel lion;
    private GameObject Lion;
    private AudioSource thisSource;

    public Letter letter;
    public BasedOn basedOn;
    public Shader MeetShader;
    public Shader PatternShader;
    public Material Square;
    public Texture Squaretexture;
    /// <summary>
    /// Letters that Next and Prev step through. Depending on the game mode it is either built in
    /// Start or shares XMLParser's list.
    /// </summary>
    private List<string> LetterListGame;
    /// <summary>
    /// Stroke being traced, counted from 0. Its dot parent is named LineP_(currentLine + 1), so
    /// after currentLine++ the finished stroke's dots are LineP_currentLine. It equals TotalLines
    /// once the letter is done.
    /// </summary>
    private int currentLine;
    /// <summary>
    /// Number of strokes in the current letter, set by DrawPath from Character's count.
    /// </summary>
    private int TotalLines;
    private string xmlPath;
    /// <summary>
    /// Selects the source of stroke points: XMLParser when set, iTweenPath otherwise. When it is
    /// set, Start also skips loading the ItweenLetter prefab.
    /// </summary>
    private bool isFromXML;
    /// <summary>
    /// Instance of the ItweenLetter prefab for the current letter. OnNext destroys and replaces it,
    /// and OnBtnClose destroys it.
    /// </summary>
    private GameObject letterPath;
    /// <summary>
    /// Number of createLine calls in the current stroke. A piece is revealed each time the count
    /// lands on a multiple of shapeStep. BackToHome and traceLine walk every index below it to undo
    /// the stroke.
    /// </summary>
    private int canvasIndex;
    /// <summary>
    /// Counter used by createShapeLetter, which advances it on every call and names pieces after
    /// it. DrawPath resets it to 0 after each stroke, and a reset does too, so piece names always
    /// restart at l_&lt;stroke&gt;_0.
    /// </summary>
    private int lineIndex;

    void Start () {
        firstTimeGreen = false;
        thisSource = GetComponent<AudioSource>();
        // Square sprite that some per-letter cases swap into mask pieces; it must be loaded before
        // any piece is built in DrawPath.
        sqr = Resources.Load<Sprite>("Patterns/Square");
        SWD_count = 0;
        // Touch drawing stays off until PutLetterSound runs 0.3 seconds later, so a finger cannot
        // start tracing before the guides and hand are shown.
        Constants.isTouchAvailable = false;
        loadFirstTime = true;
        // Counts letters shown for the sticker reward. EnableOnNext opens the sticker screen when
        // the count is a positive multiple of 3.
        Constants.StickerScreenLaunch++;
        // Replaces the Inspector value, so piece scales follow the canvas scaler's pixels-per-unit
        // setting.
        referancePoint = GameObject.Find("Maincanvas").GetComponent<CanvasScaler>().referencePixelsPerUnit;
        LetterListGame = new List<string>();
        // Fresh parent for this letter's stroke line objects, made a child of this screen.
        mainObj = new GameObject();
        mainObj.name = "mainObj";
        mainObj.transform.SetParent(this.transform);
        Mvobj.SetActive(false);
        // Loads the path prefab for this letter by name when points come from iTweenPath. OnNext
        // repeats this for every later letter.
        if (!isFromXML)
        {
            letterPath = (GameObject)Instantiate(Resources.Load("ItweenLetter/" + LetterChar));
        }        
        // Builds lineC, the dots, the end targets and the mask pieces now, and starts the hint.
        // The stroke count comes from Character's size at this moment; the next lines then clear
        // Character.
        OnBaseOffBeizer();     
        StackManager.Push(this.gameObject);

        if (Character != null) {
            Character.Clear();
        }

        // Game mode 2 builds the list for the chosen case. If the teaching flag for that case is
        // on and at least one letter is checked for it, only the checked letters are included.
        // Otherwise every letter is included. Example: lower case, isTeachOnabc on, two letters
        // checked gives a two-entry list.
        if (Constants.GameMode == 2)
        {
            if (LetterSelect.letterCase == LetterSelect.LetterCase.LowerCase)
            {
                int checkedCount = XMLParser.XMLInst.lstLetterInfo.Where(t => t.IsLChecked == true).Count();
                if (Constants.isTeachOnabc && checkedCount > 0)
                {
                    for (int i = 0; i < XMLParser.XMLInst.lstLetterInfo.Count; i++)
                    {
                        if (XMLParser.XMLInst.lstLetterInfo[i].IsLChecked)
                        {
                            LetterListGame.Add(XMLParser.XMLInst.lstLetterInfo[i].Name);
                        }
                    }
                }
                else {
                    for (int i = 0; i < XMLParser.XMLInst.lstLetterInfo.Count; i++)
                    {
                        LetterListGame.Add(XMLParser.XMLInst.lstLetterInfo[i].Name);
                    }
                }
            }
            else if (LetterSelect.letterCase == LetterSelect.LetterCase.UpperCase)
            {
                int checkedCount = XMLParser.XMLInst.lstLetterInfo.Where(t => t.IsUChecked == true).Count();
                if (Constants.isTeachOnABC && checkedCount > 0)
                {
                    for (int i = 0; i < XMLParser.XMLInst.lstLetterInfo.Count; i++)
                    {
                        if (XMLParser.XMLInst.lstLetterInfo[i].IsUChecked)
                        {
                            LetterListGame.Add(XMLParser.XMLInst.lstLetterInfo[i].Name);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < XMLParser.XMLInst.lstLetterInfo.Count; i++)
                    {
                        LetterListGame.Add(XMLParser.XMLInst.lstLetterInfo[i].Name);
                    }
                }
            }
        }
        else 
        {
            // Other modes assign XMLParser's list object itself, not a copy.
            LetterListGame = XMLParser.XMLInst.LetterList;
        }

        // Finds the current letter's index for Next and Prev. When the letter is not in the list,
        // nextChar keeps its current value, which is 0 on a first start.
        for (int i = 0; i < LetterListGame.Count; i++)
        {
            if (LetterListGame[i] == LetterChar)
            {
                nextChar = i;
                break;
            }
        }

        // Upper case loads Letters/Capital for the sprite on LetterParent/W and Letters/Caps for
        // the LetterPanel image; lower case uses Letters/Small and Letters/Smalls. SetNativeSize
        // then sizes the panel to match its new sprite.
        if (LetterSelect.letterCase == LetterSelect.LetterCase.UpperCase)
        {
            SpriteRenderer WholeSprite = transform.FindChild("LetterParent/W").GetComponent<SpriteRenderer>();
            Sprite sp = Resources.Load<Sprite>("Letters/Capital/" + LetterChar);
            WholeSprite.sprite = sp;

            Image LetPanel = transform.FindChild("LetterPanel").GetComponent<Image>();
            sp = Resources.Load<Sprite>("Letters/Caps/" + LetterChar);
            LetPanel.sprite = sp;
            LetPanel.SetNativeSize();

        }
        else
        {
            SpriteRenderer WholeSprite = transform.FindChild("LetterParent/W").GetComponent<SpriteRenderer>();
            Sprite sp = Resources.Load<Sprite>("Letters/Small/" + LetterChar);
            WholeSprite.sprite = sp;

            Image LetPanel = transform.FindChild("LetterPanel").GetComponent<Image>();
            sp = Resources.Load<Sprite>("Letters/Smalls/" + LetterChar);
            LetPanel.sprite = sp;
            LetPanel.SetNativeSize();
        }

        // clip_Letter plays when the letter appears. clip_Letter1, the _PH variant, plays on the
        // first accepted point of stroke 0 when Constants.PhnLetterDisp is 0.
        clip_Letter = Resources.Load<AudioClip>("LetterSound/" + LetterChar);
        clip_Letter1 = Resources.Load<AudioClip>("LetterSound/" + LetterChar + "_PH");

        // The Prev button is hidden on the first letter of the list.
        if (nextChar <= 0) {
            GameObject.Find("GamePlayUI").transform.FindChild("btnPrev").gameObject.SetActive(false);
        } else if (nextChar >= LetterListGame.Count) {
            GameObject.Find("GamePlayUI").transform.FindChild("btnNext").gameObject.SetActive(false);
        }

        // Without the model, the pattern background and the LetterParent/W sprite are hidden and
        // the mask pieces start hidden, so tracing reveals the letter piece by piece. With the
        // model, both are shown, the pieces start visible and tracing destroys them.
        if (!Constants.IsShowModel)
        {
            transform.FindChild("LetterPanel/MainBG").GetComponent<Image>().enabled = false;
            transform.FindChild("LetterParent/W").gameObject.SetActive(false);
        }
        else {
            Image LetPanel = transform.FindChild("LetterPanel").GetComponent<Image>();
            LetPanel.enabled = true;
            LetPanel.color = new Color32(255, 255, 255, 255);
            transform.FindChild("LetterParent/W").gameObject.SetActive(true);
        }

        // Chooses one of four pattern sprites for the panel background.
        ManagePattern();

        // Delayed so that the letter sound, lion, hand and close button appear, and touch is
        // allowed, 0.3 seconds after the layout is built.
        Invoke("PutLetterSound", 0.3f);

        // Removes an existing Lion child before a new one is instantiated and parented under the
        // same name.
        if (transform.FindChild("Lion"))
        {
            Destroy(transform.FindChild("Lion").gameObject);
        }
              
        Lion = (GameObject)Instantiate(Resources.Load("Animation/newLion"));
        Lion.name = "Lion";
        Lion.transform.SetParent(this.transform);
        Lion.transform.localScale = new Vector3(1, 1, 1);

        if (aspectRatio < 1.5f)
        {
            Lion.transform.localPosition = new Vector3(-4.9f, -3.12f, -2);
        }
        else {
            Lion.transform.localPosition = new Vector3(-4.9f, -3.12f, -2);
        }
        Lion.SetActive(false);
        // Keeps the lion's LionAnimModel for the idle and cheer coroutines.
        lion = transform.FindChild("Lion").GetComponent<LionAnimModel>();
       // True for M and W in either case, and for A only in lower case. These letters get their
       // own offsets and the lion moves further left. Lower-case M and W move LetterParent and
       // LetterPanel right by 1 and 0.7; chkDotExistNew and the end pieces apply the same amounts
       // when they compare positions.
       if (LetterChar == "M" || LetterChar == "W" || (LetterChar == "A" && isSmallLetter) || (LetterChar == "M" && isSmallLetter) || (LetterChar == "W" && isSmallLetter))
        {
            if (isSmallLetter)
            {
                if (LetterChar == "M")
                {
                    transform.FindChild("LetterParent").localPosition = new Vector3(1f, 0, -6.1f);
                    transform.FindChild("LetterPanel").localPosition = new Vector3(1f, 0, 0f);
                }
                else if (LetterChar == "W")
                {
                    transform.FindChild("LetterParent").localPosition = new Vector3(0.7f, 0, -6.1f);
                    transform.FindChild("LetterPanel").localPosition = new Vector3(0.7f, 0, 0f);
                }
                else if (LetterChar == "A")
                {
                    transform.FindChild("LetterPanel").localPosition = new Vector3(0f, 0.06f, 0f);
                }
            }
            Lion.transform.localPosition = new Vector3(-5.7f, -3.5f, -3f);
        } 
        else
        {
            transform.FindChild("LetterParent").localPosition = new Vector3(0, 0, -6.1f);

            if (isSmallLetter)
            {
                if (LetterChar == "D" || LetterChar == "A" )
                {
                    transform.FindChild("LetterPanel").localPosition = new Vector3(0f, 0.06f, 0f);
                }
                else
                {
                    transform.FindChild("LetterPanel").localPosition = new Vector3(0f, 0, 0f);
                }
            }
            else {
                transform.FindChild("LetterPanel").localPosition = new Vector3(0, 0, 0);
            }
        }

        // On screens narrower than 3:2, wide letters shrink their panel and sprite to 0.85 and
        // lower the sprite and the shadow; other letters only move the shadow. Wider screens keep
        // scale 1 at their own offsets.
        if (aspectRatio < 1.5f)
        {
            Debug.Log("LetterChar==="+LetterChar);
            if (LetterChar == "M" || LetterChar == "W" || (LetterChar == "A" && isSmallLetter) || (LetterChar == "M" && isSmallLetter) || (LetterChar == "W" && isSmallLetter))
            {
                transform.FindChild("LetterPanel").localScale = new Vector3(0.85f, 0.85f, 0f);
                transform.FindChild("LetterParent/W").localScale = new Vector3(0.85f, 0.85f, 0f);
                transform.FindChild("LetterParent/W").localPosition = new Vector3(0, -2.22f, 0);
                transform.FindChild("LetterParent/letter-shadow").transform.localPosition = new Vector3(0, -2.39f, 0);
            }
            else
            {
                transform.FindChild("LetterParent/letter-shadow").transform.localPosition = new Vector3(0, -2.71f, 0);
            }
        }
        else
        {
            transform.FindChild("LetterParent/W").localScale = new Vector3(1, 1, 0f);
            transform.FindChild("LetterParent/W").localPosition = new Vector3(0, -2.6f, 0);
            transform.FindChild("LetterParent/letter-shadow").transform.localPosition = new Vector3(0, -2.71f, 0);
        }
      
        // Started by name so that OnBtnClose, TracingComplete and the Next handlers can stop it
        // with StopCoroutine.
        StartCoroutine("startPointingAnim");
    }

    #region LetterMethod
    void PutLetterSound() {
        // Allows drawing again after the delay set by Start or EnableOnNext. It also clears
        // isNextPressed, which lets Update handle touches after a Next or Prev press.
        Constants.isTouchAvailable = true;
        isNextPressed = false;
        if (Constants.SOUND_STATUS == 0)
        {
            AudioPlayer.PlayOneShotAudio(thisSource, clip_Letter);
        }
        if (Lion != null) {
            Lion.SetActive(true);
        }
        HandObj.SetActive(true);
        // Restarts the hand hint on stroke 0, but only when StickerScreenLaunch is exactly 1.
        if (Constants.StickerScreenLaunch == 1)
        {
            TraceArrow(0);
        }
        // Hides the background lion while this screen's own lion is shown.
        if (GameObject.Find("GamePlayBG"))
        {
            GameObject.Find("GamePlayBG/Lion").SetActive(false);
        }
        GameObject.Find("GamePlayUI").GetComponent<GameplayUI>().closeBtn.SetActive(true);
    }

    void ManagePattern() {
        // The integer Random.Range excludes its upper bound, so the value is 0 to 3 and the
        // pattern files used are 1 to 4.
        ColorElement = UnityEngine.Random.Range(0, 4);
        Sprite sp = Resources.Load<Sprite>("Patterns/" + (ColorElement + 1));
        Image LetPanel = transform.FindChild("LetterPanel/MainBG").GetComponent<Image>();
        LetPanel.sprite = sp;
    }
    private void OnEnable()
    {
        // Runs before Start each time the screen is enabled, so isSmallLetter is known when the
        // letter is laid out.
        if (LetterSelect.letterCase == LetterSelect.LetterCase.LowerCase)
        {
            isSmallLetter = true;
        }

        // Shows the shared game background through StackManager when no GamePlayBG object exists.
        if (GameObject.Find("GamePlayBG") == null)
        {
            StackManager.Instance.ShowGameBG(true);
        }
        // Lowers the volume of the SoundObj audio source to 0.3 while this screen is active.
        GameObject.Find("SoundObj").GetComponent<AudioSource>().volume = 0.3f;
    }
    private void OnDisable()
    {
        // Removes the win particle effect left from a finished letter.
        if (transform.FindChild("win(Clone)"))
        {
            Destroy(transform.FindChild("win(Clone)").gameObject);
        }

        StackManager.Instance.ShowGameBG(false);

        // Resets the sticker counter to 0 once it passes 3 when leaving the screen.
        if (Constants.StickerScreenLaunch > 3)
        {
            Constants.StickerScreenLaunch = 0;
        }
        StopCoroutine("ManageLetterDance");
    }

    /// <summary>
    /// Coroutine that clears everything built for the previous letter (dots, pieces, stroke lines,
    /// counters), loads LetterListGame[nextChar], rebuilds its strokes through OnBaseOffBeizer,
    /// then waits 0.2 seconds before it resets the rotations and model visibility. It is started by
    /// name from OnBtnNext and BackFromStickerScreen, and directly from OnBtnPrev.
    /// </summary>
    IEnumerator OnNext() {

        if (aspectRatio < 1.5f)
        {
            transform.FindChild("LetterParent").transform.localScale = new Vector3(1.5f, 1.5f, 0f);
        }
        if (GameObject.Find("GameplayClose"))
        {
            GameObject.Find("GameplayClose").SetActive(false);
        }

        // The old path prefab goes first; a new one is instantiated further down for the new
        // letter.
        Destroy(letterPath);

        // The dance coroutine and the Next button pulse are stopped before the panel is rescaled,
        // so they do not move it again afterwards.
        StopCoroutine("ManageLetterDance");
        GameObject nextPanel = GameObject.Find("GamePlayUI/panel_Next").gameObject;
        // The Next panel is hidden at scale zero until the next win slides it in.
        nextPanel.transform.localScale = Vector3.zero;
        if (aspectRatio >= 1.5f)
        {
            nextPanel.GetComponent<RectTransform>().anchoredPosition = new Vector3(-115, -100, 0);
        }
        if (UIAspectManager.CurrentAspectRatio < 1.5f)
        {
            var pos = nextPanel.GetComponent<RectTransform>().position;
            nextPanel.GetComponent<RectTransform>().position = new Vector3(pos.x, pos.y, pos.z);
        }
        StopCoroutine("nextAnim");
        if (transform.FindChild("winstar(Clone)"))
        {
            Destroy(transform.FindChild("winstar(Clone)").gameObject);
        }
        
        Image ltr_shape = transform.FindChild("LetterPanel").GetComponent<Image>();
        ltr_shape.enabled = true;
        ltr_shape.color = new Color32(255, 255, 255, 255);

        // Replaces the background with a fresh GamePlayBG whose BGAnimation Location is 0.
        if (GameObject.Find("GamePlayBG"))
        {
            Destroy(GameObject.Find("GamePlayBG"));
        }

        GameObject GamePlayBG = StackManager.SpawnUIObjectFromResource("UIPrefeb", "GamePlayBG");
        GamePlayBG.transform.SetParent(this.transform.parent);
        GamePlayBG.GetComponent<BGAnimation>().Location = 0; 
        transform.FindChild("LetterPanel").localScale = Vector3.one;
        transform.FindChild("LetterParent/letter-shadow").localScale = new Vector3(0.66f, 0.66f, 1f);
        // Removes the dance Animator that TracingComplete added, so a new one can be added after
        // the next win.
        Destroy(transform.FindChild("LetterParent").GetComponent<Animator>());
        transform.FindChild("LetterPanel").localScale = Vector3.one;
        transform.FindChild("LetterPanel").GetComponent<Animation>().Stop();
        ColorElement = UnityEngine.Random.Range(0, 5);
        StackManager.Instance.PlayAudio();
        // A new list drops references to the previous letter's stroke renderers; their objects are
        // destroyed with mainObj below.
        lineDraw = new List<LineRenderer>();
        isMouseRelease = isMousePressed = false;
        LineCompleted = false;
        isLineDestroy = false;

        if (transform.FindChild("win(Clone)"))
        {
            Destroy(transform.FindChild("win(Clone)").gameObject);
        }

        // Destroys the leftover dot parents LineP_1 to LineP_TotalLines while TotalLines still
        // holds the old stroke count.
        for (int i = 1; i <= TotalLines; i++)
        {
            if (transform.FindChild("LineP_" + i))
            {
                Destroy(transform.FindChild("LineP_" + i).gameObject);
                Destroy(transform.FindChild("LineP_" + i).gameObject);
                Destroy(transform.FindChild("LineP_" + i).gameObject);
            }
        }

        // Removes every mask piece, SWD_ end piece and Trace particle from the panel and keeps
        // only its MainBG child. Destroy takes effect at the end of the frame, so the loop still
        // visits every child.
        foreach (Transform child in transform.FindChild("LetterPanel"))
        {
            if (child.name != "MainBG")
            {
                Destroy(child.gameObject);
            }

        }

        // Stroke index and counters restart at zero before DrawPath: SetDots builds dots from
        // currentLine + 1, and TraceArrow hints the stroke at currentLine.
        SWD_count = 0;
        lastPointIndex = 0;
        currentLine = 0;
        TotalLines = 0;
        canvasIndex = 0;
        // Each line's runtime material is destroyed along with its object, then mainObj is
        // destroyed and a new one is created.
        if (transform.FindChild("mainObj").gameObject)
        {
            foreach (Transform child in transform.FindChild("mainObj")) {
                Destroy(child.GetComponent<LineRenderer>().material);
                Destroy(child.gameObject);
            }            
            Destroy(transform.FindChild("mainObj").gameObject);
        }
        mainObj = new GameObject();
        mainObj.name = "mainObj";
        mainObj.transform.SetParent(this.transform);
        Mvobj.SetActive(false);
        if (Character != null)
        {
            Character.Clear();
        }
        // lineC must be empty before DrawPath appends the new letter's strokes; otherwise
        // lineC[currentLine] would point at the old letter.
        if (lineC != null)
        {
            lineC.Clear();
        }

        // Prev is shown from the second letter on. Next is shown while nextChar is below the
        // list's count.
        if (nextChar <= 0)
        {
            GameObject.Find("GamePlayUI").transform.FindChild("btnPrev").gameObject.SetActive(false);
        }
        else
        {
            GameObject.Find("GamePlayUI").transform.FindChild("btnPrev").gameObject.SetActive(true);
        }

        if (nextChar >= LetterListGame.Count) {
            GameObject.Find("GamePlayUI").transform.FindChild("panel_Next/btnNext").gameObject.SetActive(false);
        }
        else {
            GameObject.Find("GamePlayUI").transform.FindChild("panel_Next/btnNext").gameObject.SetActive(true);
        }

        // traceState and LetterIndex restart for the new letter. loadFirstTime lets
        // createShapeLetter apply its first-build shift for lower-case M and W.
        traceState = 0;
        LetterIndex = 0;
        loadFirstTime = true;
        // LetterChar changes here; every lookup and resource path below uses the new letter.
        LetterChar = LetterListGame[nextChar];
        letterPath = (GameObject)Instantiate(Resources.Load("ItweenLetter/" + LetterChar));

        // Stroke data for the chosen case comes from the DefaultLetter text asset. DrawPath turns
        // Character's count into the stroke count.
        xmlPath = Resources.Load("DataFiles/DefaultLetter").ToString();
        Character = XMLParser.XMLInst.FillData(xmlPath, LetterChar, LetterSelect.letterCase.ToString());
        
        // The rebuild runs before the panel is positioned for the new letter below; the
        // first-build shift in createShapeLetter accounts for that order.
        OnBaseOffBeizer();
        Lion.transform.localPosition = new Vector3(-5.32f, -3.12f, -2);

        if (LetterChar == "M" || LetterChar == "W" || (LetterChar == "A" && isSmallLetter) || (LetterChar == "M" && isSmallLetter) || (LetterChar == "W" && isSmallLetter))
        {
            
            if (isSmallLetter)
            {
                if (LetterChar == "M")
                {
                    transform.FindChild("LetterParent").localPosition = new Vector3(1f, 0, -6.1f);
                    transform.FindChild("LetterPanel").localPosition = new Vector3(1f, 0, 0f);
                }
                else if (LetterChar == "W")
                {
                    transform.FindChild("LetterParent").localPosition = new Vector3(0.7f, 0, -6.1f);
                    transform.FindChild("LetterPanel").localPosition = new Vector3(0.7f, 0, 0f);
                }
                else if (LetterChar == "A")
                {
                    transform.FindChild("LetterPanel").localPosition = new Vector3(0f, 0.06f, 0f);
                }
            }
            Lion.transform.localPosition = new Vector3(-5.7f, -3.12f, -3f);
        }
        else
        {
            transform.FindChild("LetterParent").localPosition = new Vector3(0, 0, -6.1f);

            if (isSmallLetter)
            {
                if (LetterChar == "D" || LetterChar == "A")
                {
                    transform.FindChild("LetterPanel").localPosition = new Vector3(0f, 0.06f, 0f);
                }
                else
                {
                    transform.FindChild("LetterPanel").localPosition = new Vector3(0f, 0, 0f);
                }
            }
            else
            {
                transform.FindChild("LetterPanel").localPosition = new Vector3(0, 0, 0);
            }
        }
        if (LetterSelect.letterCase == LetterSelect.LetterCase.UpperCase)
        {
            SpriteRenderer WholeSprite = transform.FindChild("LetterParent/W").GetComponent<SpriteRenderer>();
            Sprite sp = Resources.Load<Sprite>("Letters/Capital/" + LetterChar);
            WholeSprite.sprite = sp;

            Image LetPanel = transform.FindChild("LetterPanel").GetComponent<Image>();
            sp = Resources.Load<Sprite>("Letters/Caps/" + LetterChar);
            LetPanel.sprite = sp;
            LetPanel.SetNativeSize();
        }
        else
        {
            SpriteRenderer WholeSprite = transform.FindChild("LetterParent/W").GetComponent<SpriteRenderer>();
            Sprite sp = Resources.Load<Sprite>("Letters/Small/" + LetterChar);
            WholeSprite.sprite = sp;

            Image LetPanel = transform.FindChild("LetterPanel").GetComponent<Image>();
            sp = Resources.Load<Sprite>("Letters/Smalls/" + LetterChar);
            LetPanel.sprite = sp;
            LetPanel.SetNativeSize();
        }

        // Waits 0.2 seconds after the layout before resetting the rotations and applying model
        // visibility.
        yield return new WaitForSeconds(0.2f);

        transform.FindChild("LetterPanel").eulerAngles = new Vector3(0, 0, 0);
        transform.FindChild("LetterParent/W").eulerAngles = new Vector3(0, 0, 0);

        if (!Constants.IsShowModel)
        {
            Image ltr_color = transform.FindChild("LetterPanel").GetComponent<Image>();
            // An alpha of 3 out of 255 keeps the panel image enabled but nearly invisible when the
            // model is off.
            ltr_color.color = new Color32(255, 255, 255, 3);
            transform.FindChild("LetterPanel/MainBG").GetComponent<Image>().enabled = false;
            transform.FindChild("LetterParent/W").gameObject.SetActive(false);
        }
        else
        {
            ManagePattern();
            Image ltr_color = transform.FindChild("LetterPanel").GetComponent<Image>();
            ltr_color.enabled = true;
            ltr_color.color = new Color32(255, 255, 255, 255);
            transform.FindChild("LetterParent/W").gameObject.SetActive(true);
        }

        // Destroy list while Load data
        if (lineObjects != null) {
            lineObjects.Clear();
        }
    }

    public void EnableOnNext() {

        firstTimeGreen = false;
        // Touch stays off until the delayed PutLetterSound call below.
        Constants.isTouchAvailable = false;

        // Every third letter opens the sticker screen: at a count of 3, 6 and so on it is spawned.
        // The count then advances, unless this call follows a return from that screen.
        if (Constants.StickerScreenLaunch > 0 && Constants.StickerScreenLaunch % 3== 0)
        {
            transform.FindChild("leaves").localScale = Vector3.zero;
            StackManager.SpawnObjectFromResource("UIPrefeb", "StickerScreen", true).GetComponent<StickerCollection>().Location = "Gameplay";
        }

        if (Constants.IsBackFromStickerScreen)
        {
            Constants.IsBackFromStickerScreen = false;
        }
        else {
            Constants.StickerScreenLaunch++;
        }
        transform.FindChild("LetterPanel").eulerAngles = new Vector3(0, 0, 0);
        transform.FindChild("LetterParent/W").eulerAngles = new Vector3(0, 0, 0);

        if (!Constants.IsShowModel)
        {
            Image ltr_color = transform.FindChild("LetterPanel").GetComponent<Image>();
            ltr_color.color = new Color32(255, 255, 255, 3);
            transform.FindChild("LetterPanel/MainBG").GetComponent<Image>().enabled = false;
            transform.FindChild("LetterParent/W").gameObject.SetActive(false);
        }
        else
        {
            ManagePattern();
            Image ltr_color = transform.FindChild("LetterPanel").GetComponent<Image>();
            ltr_color.enabled = true;
            ltr_color.color = new Color32(255, 255, 255, 255);
            transform.FindChild("LetterParent/W").gameObject.SetActive(true);
        }

        // Repeats Start's scale and offset rules for the new letter, because OnNext resets
        // LetterPanel to scale 1.
        if (aspectRatio < 1.5f)
        {
            if ((LetterChar == "M" || LetterChar == "W" || (LetterChar == "A" && isSmallLetter) || (LetterChar == "M" && isSmallLetter) || (LetterChar == "W" && isSmallLetter)))
            {
                transform.FindChild("LetterPanel").localScale = new Vector3(0.85f, 0.85f, 0f);
                transform.FindChild("LetterParent/W").localScale = new Vector3(0.85f, 0.85f, 0f);
                transform.FindChild("LetterParent/W").localPosition = new Vector3(0, -2.22f, 0);
                transform.FindChild("LetterParent/letter-shadow").transform.localPosition = new Vector3(0, -2.39f, 0);
            }
            else
            {
                transform.FindChild("LetterParent/letter-shadow").transform.localPosition = new Vector3(0, -2.71f, 0);
            }
        }
        else
        {
            transform.FindChild("LetterParent/W").localScale = new Vector3(1, 1, 0f);
            transform.FindChild("LetterParent/W").localPosition = new Vector3(0, -2.6f, 0);
            transform.FindChild("LetterParent/letter-shadow").transform.localPosition = new Vector3(0, -2.71f, 0);
        }

        // Destroy list while Load data
        if (lineObjects != null)
        {
            lineObjects.Clear();
        }

        // Loads the new letter's two sounds; PutLetterSound plays the first.
        clip_Letter = Resources.Load<AudioClip>("LetterSound/" + LetterChar);
        clip_Letter1 = Resources.Load<AudioClip>("LetterSound/" + LetterChar + "_PH");

        // M and W wait 1.55 seconds instead of 2.5 before the letter sound, touch and the new
        // lion.
        if (LetterChar == "M" || LetterChar == "W") {
            Invoke("PutLetterSound", 1.55f);
            Invoke("Next_Lion", 1.55f);
        } else {
            Invoke("PutLetterSound", 2.5f);
            Invoke("Next_Lion", 2.5f);
        }
        
        // The old lion is destroyed now, and Next_Lion creates a new one after the delay, by which
        // time FindChild can only find the new one.
        if (transform.FindChild("Lion")) {
            Destroy(transform.FindChild("Lion").gameObject);
        }
    }

    void Next_Lion() {
        Lion = (GameObject)Instantiate(Resources.Load("Animation/newLion"));
        Lion.name = "Lion";
        Lion.transform.SetParent(this.transform);
        Lion.transform.localScale = new Vector3(1, 1, 1);

        // Wide letters place the lion further left. Other letters choose between two x positions
        // by screen shape.
        if (LetterChar == "M" || LetterChar == "W" || (LetterChar == "A" && isSmallLetter))
        {
            Lion.transform.localPosition = new Vector3(-5.7f, -3.12f, -3);
        }
        else
        {
            if (aspectRatio < 1.5f)
            {
                Lion.transform.localPosition = new Vector3(-5.02f, -3.12f, -2);
            }
            else {
                 Lion.transform.localPosition = new Vector3(-5.32f, -3.12f, -2);
            }
        }
        
        Lion.SetActive(true);
        // FindChild returns the new Lion, since the previous one was destroyed in EnableOnNext at
        // least 1.55 seconds earlier.
        lion = transform.FindChild("Lion").GetComponent<LionAnimModel>();
        // Restarts the idle cycle, which reads Lion's Animator.
        StartCoroutine("startPointingAnim");
    }

    private void stopanimation() {
        // EnableClick first moves LetterPanel back from under LetterParent/W, so the resets below
        // act on it as a direct child of this screen.
        EnableClick();
        // Stops the tween on the Done object and hides it further down by scaling it to zero.
        iTween.Stop(transform.Find("Done").gameObject);
        Destroy(transform.FindChild("LetterParent").GetComponent<Animator>());
        if (transform.FindChild("LetterPanel").GetComponent<Animation>().isPlaying)
        {
            transform.FindChild("LetterPanel").GetComponent<Animation>().Stop();
        }
        if (GameObject.Find("GamePlayUI").transform.FindChild("Shadow").GetComponent<Animation>().isPlaying)
        {
            GameObject.Find("GamePlayUI").transform.FindChild("Shadow").GetComponent<Animation>().Stop();
        }
        // Puts the sprite, panel and shadow back in their tracing positions and scales after the
        // dance.
        transform.FindChild("LetterParent/W").localPosition = new Vector3(0, -2.6f, 0f);
        transform.FindChild("LetterParent/W").localScale = Vector3.one;
        transform.FindChild("LetterPanel").localPosition = new Vector3(0f, 0f, -4.5f);
        transform.FindChild("Done").localScale = Vector3.zero;
        GameObject.Find("GamePlayUI").transform.FindChild("Shadow").localScale = Vector3.one;
    }

    public void OnBtnClose() {
        // Does nothing while StackManager reports a leaf animation.
        if (!StackManager.IsLeafAnimation)
        {
            if (transform.FindChild("Lion"))
            {
                Destroy(transform.FindChild("Lion").gameObject);
            }

            Destroy(letterPath);

            if (transform.FindChild("win(Clone)"))
            {
                Destroy(transform.FindChild("win(Clone)").gameObject);
            }
        
            // Closing resets the sticker counter, so the sticker cycle starts over on the next
            // visit.
            Constants.StickerScreenLaunch = 0;
            stopanimation();
            StopCoroutine("startPointingAnim");
            StopCoroutine("ManageLetterDance");
            StopCoroutine("startAnimationAfterComplete");
            if (transform.FindChild("LetterPanel").GetComponent<Animation>().isPlaying)
            {
                transform.FindChild("LetterPanel").GetComponent<Animation>().Stop();
            }
            // GameObject.Find searches the whole scene by name. If LetterPanel is still a direct
            // child of this screen, its scale depends on screen shape and letter. If
            // TracingComplete left it under LetterParent/W, it gets 0.666. Lower-case M and W also
            // get their right shift back at z -4.5.
            if (GameObject.Find("LetterPanel"))
            {
                GameObject LetterPanel = GameObject.Find("LetterPanel");
                Debug.Log("Closssss1");
                if (LetterPanel.transform.parent == transform)
                {
                    Debug.Log("Closssss2");
                    if (aspectRatio < 1.5)
                    {
                        if (LetterChar == "M" || LetterChar == "W" || (LetterChar == "a" && isSmallLetter) || (LetterChar == "m" && isSmallLetter) || (LetterChar == "w" && isSmallLetter))
                        {
                            LetterPanel.transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
                            GameObject.Find("W").transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
                            GameObject.Find("W").transform.localPosition = new Vector3(0, -2.2f, 0);
                            Debug.Log("Scall change...");
                        }
                        else
                        {
                            LetterPanel.transform.localScale = Vector3.one;
                        }
                    }
                    else
                    {
                        Debug.Log("Scall change...111");
                        LetterPanel.transform.localScale = Vector3.one;
                    }

                    if (LetterChar == "m" || LetterChar == "M")
                    {
                        if (isSmallLetter)
                        {
                            Debug.Log("Inn111");
                            LetterPanel.transform.localPosition = new Vector3(1f, 0, -4.5f);
                        }
                    }

                    if (LetterChar == "w" || LetterChar == "W")
                    {
                        if (isSmallLetter)
                        {
                            Debug.Log("In222");
                            LetterPanel.transform.localPosition = new Vector3(0.7f, 0, -4.5f);
                        }
                    }
                }
                else
                {
                    Debug.Log("Closseeeee2");
                    LetterPanel.transform.localScale = new Vector3(0.666f, 0.666f, 1f);
                    if (LetterChar == "m" || LetterChar == "M")
                    {
                        if (isSmallLetter)
                        {
                            LetterPanel.transform.localPosition = new Vector3(1f, 0, -4.5f);
                        }
                    }

                    if (LetterChar == "w" || LetterChar == "W")
                    {
                        if (isSmallLetter)
                        {
                            LetterPanel.transform.localPosition = new Vector3(0.7f, 0, -4.5f);
                        }
                    }
                }
            }
             
            // Calls StackManager's PlayAudio before the close coroutine starts.
            StackManager.Instance.PlayAudio();
            // Started by name; the coroutine tears down the gameplay objects and opens letter
            // selection one second later.
            StartCoroutine("CloseScreen");
        }
    }

    IEnumerator CloseScreen()
    {
        // Destroys the gameplay background, close control and UI, then shows the shared game
        // background.
        if (GameObject.Find("GamePlayBG"))
        {
            Destroy(GameObject.Find("GamePlayBG"));
        }
        if (GameObject.Find("GameplayClose"))
        {
            Destroy(GameObject.Find("GameplayClose"));
        }
        Destroy(GameObject.Find("GamePlayUI"));
        StackManager.Instance.ShowGameBG(true);
        // Leaves overlay at scale 64 and z -100. LetterSelection is spawned one second later and
        // receives the current case.
        GameObject SpawnObject = StackManager.SpawnUIObjectFromResource("UIPrefeb", "Leaves");
        SpawnObject.GetComponent<RectTransform>().localScale = new Vector3(64, 64, 64);
        SpawnObject.transform.localPosition = new Vector3(0, 0, -100);
        yield return new WaitForSeconds(1);
        StackManager.SpawnObjectFromResource("UIPrefeb", "LetterSelection", true).GetComponent<LetterSelect>().SetLetter(isSmallLetter);
    }

    public void OnBtnNext() {
        firstTimeGreen = false;
        // Ignored during the win sequence, from isTracingComplete being set until TracingComplete
        // clears it.
        if (!isTracingComplete) {
            StopCoroutine("startPointingAnim");
            StopCoroutine("startAnimationAfterComplete");
            stopanimation();
            if (nextChar < LetterListGame.Count)
            {
                isNextPressed = true;
                // Example: in a 26-letter list at index 25, nextChar becomes 26 and the screen
                // closes. In a 5-letter list at index 4 it becomes 5 and wraps to 0. isNextPressed
                // blocks touches until PutLetterSound.
                nextChar++;
                if (nextChar == 26) {
                    OnBtnClose();
                }
                else {
                    if (LetterListGame.Count == nextChar) {
                        nextChar = 0;
                    }
                    StartCoroutine("OnNext");
                }                    
            }
        }
    }

    public void BackFromStickerScreen() {        
        // Rebuilds for the current nextChar without changing it.
        StartCoroutine("OnNext");
    }

    public void OnBtnPrev() {
        firstTimeGreen = false;
        if (!isTracingComplete) {
            StopCoroutine("startPointingAnim");
            StopCoroutine("startAnimationAfterComplete");
            stopanimation();
            // Goes back only from index 1 or higher. OnNext is started here from an enumerator
            // rather than by name.
            if (nextChar > 0 && nextChar < LetterListGame.Count)
            {
                isNextPressed = true;
                nextChar--;
                StartCoroutine(OnNext());
            }
        }
    }
    #endregion LetterMethod
    
    public void OnBaseOffBeizer()
    {
        // vctrItwnList starts empty each time because RenderiTweenPath appends one array per
        // stroke; its indexes must line up with lineC's.
        if (vctrItwnList != null)
        {
            vctrItwnList.Clear();
            vctrItwnList = null;
        }
        vctrItwnList = new List<Vector3[]>();

        DrawPath(Character);
    }

    #region itween
    // based on Itween 
    void DrawPath(List<List<Vector3>> CharacterLines)
    {
        // TotalLines is the number of entries in CharacterLines. Each stroke's points come from
        // RenderiTweenPath, which appends to lineC and vctrItwnList in stroke order.
        TotalLines = CharacterLines.Count;
        for (int i = 0; i < CharacterLines.Count; i++)
        {
            RenderiTweenPath(LetterChar, i);
        }
        
        // SetDots needs vctrItwnList to be complete and currentLine to point at the first stroke
        // to trace.
        SetDots();
        for(int i = 0; i < TotalLines; i++)
        {
            // One mask piece candidate per pair of neighbouring subdivided points.
            // createShapeLetter keeps every shapeStep-th one.
            for (int j = 0; j < lineC[i].Count - 1; j++)
            {
                createShapeLetter(i, lineC[i][j], lineC[i][j + 1]);
            }
            // Restarting lineIndex for each stroke makes piece names begin at l_<stroke>_0, which
            // matches createLine's canvasIndex.
            lineIndex = 0;
        }
        // The build is done: the next HandFromBtwn waits an extra second, later piece rebuilds
        // skip the first-build shift, and the hint starts on the current stroke.
        firstTimeGreen = true;
        loadFirstTime = false;
        TraceArrow(currentLine);        
    }

    void RenderiTweenPath(string character, int lineId)
    {
        string path = string.Empty;
        List<Vector3> lstPoints = new List<Vector3>();
        string selectCase = string.Empty;
        // Path names are the upper-case letter plus the 1-based stroke number, or L_ plus the
        // lower-case letter and the number. The second stroke of B gives B2 or L_b2.
        if (!isSmallLetter)
        {
            selectCase = "UpperCase";
            path = LetterChar.ToUpper() + string.Empty + (lineId + 1);
        }
        else
        {
            selectCase = "LowerCase";
            path = "L_" + LetterChar.ToLower() + string.Empty + (lineId + 1);
        }

        Vector3[] pathPoints;
        if (!isFromXML)
        {
            // iTweenPath.GetPath's array replaces the one just allocated, so later in-place writes
            // reach the array it returned.
            pathPoints = new Vector3[iTweenPath.GetPath(path).Length];
            pathPoints = iTweenPath.GetPath(path);
        }
        else {
            pathPoints = XMLParser.XMLInst.GetPoints(LetterChar, selectCase, lineId + 1);
        }
        // Keeps the raw points per stroke for the dots, the end target and the hand animations.
        vctrItwnList.Add(pathPoints);

        for (int i = 0; i < pathPoints.Count(); i++)
        {
            if (aspectRatio < 1.5f)
            {
                lstPoints.Add(pathPoints[i]);
            }
            else
            {
                lstPoints.Add(pathPoints[i]);
            }
        }

        List<Vector3> vctr = new List<Vector3>();
        // A path with fewer than two points is replaced by the points field.
        if(lstPoints.Count < 2) {
            lstPoints = points;
        }

        // Fills any gap wider than 0.5 on either axis by halving. The end is pulled in until the
        // midpoint lies within 0.5 of the start. That midpoint is kept and becomes the new start,
        // and the real point is added once the remaining span is at most 0.5. From (0,0) to (2,0)
        // this gives x = 0, 0.5, 0.875, 1.156, 1.578, 1.789, 2.
        for (int i = 0; i < lstPoints.Count; i++) {
            if (i > 0) {
                float xDis = Mathf.Abs(lstPoints[i].x - lstPoints[i - 1].x);
                float yDis = Mathf.Abs(lstPoints[i].y - lstPoints[i - 1].y);
                if (xDis > 0.5f || yDis > 0.5f) {
                    Vector3 endPoint1 = lstPoints[i];
                    Vector3 startPoint1 = lstPoints[i - 1];
                    do {
                        // The midpoint takes its z from the end point; only x and y are measured.
                        Vector3 middlePoint = new Vector3((endPoint1.x + startPoint1.x) / 2, (endPoint1.y + startPoint1.y) / 2, endPoint1.z);
                        float halfSpan = Mathf.Sqrt(Mathf.Pow(middlePoint.x - startPoint1.x, 2) + Mathf.Pow(middlePoint.y - startPoint1.y, 2));
                        if (halfSpan > 0.5f) {
                            endPoint1 = middlePoint;
                        }else {
                            vctr.Add(middlePoint);
                            float span = Mathf.Sqrt(Mathf.Pow(endPoint1.x - startPoint1.x, 2) + Mathf.Pow(endPoint1.y - startPoint1.y, 2));
                            if (span > 0.5f) {
                                endPoint1 = lstPoints[i];
                                startPoint1 = middlePoint;
                            }else{
                                vctr.Add(lstPoints[i]);
                                break;
                            }
                        }
                    } while (true);
                }else {
                    // Gaps within 0.5 on both axes are kept as they are, so a diagonal step of up
                    // to about 0.71 can remain.
                    vctr.Add(lstPoints[i]);
                }
            }else {
                vctr.Add(lstPoints[i]);
            }
        }

        // Calls run in stroke order, so lineC[lineId] holds this stroke.
        lineC.Add(vctr);
    }
    #endregion itween

    void SetDots()
    {
        // Builds a LineP_j parent for every stroke not yet finished, j from currentLine + 1 to
        // TotalLines, reading vctrItwnList[j - 1]. BackToHome and traceLine destroy these parents
        // and call this again to restore the current stroke's dots.
        for (int j = (currentLine + 1); j <= TotalLines; j++)
        {
            GameObject DotsParent = new GameObject();
            DotsParent.name= "LineP_" + (j);
            DotsParent.transform.SetParent(this.transform); 

            Vector3[] dotsArray= vctrItwnList[j - 1];
            List<Vector3> vctr = new List<Vector3>();

            string DotPath = string.Empty;
            // With the model shown the Dot prefab is used, otherwise Dot1.
            if (Constants.IsShowModel)
            {
                DotPath = "UIPrefeb/Dot";
            }
            else
            {
                DotPath = "UIPrefeb/Dot1";
            }

            int count = dotsArray.Length;
            // Copies the points with z set to 0, so z written into vctrItwnList by the hand
            // animations does not reach the dots.
            Vector3[] dtArry = new Vector3[count];
            for (int i = 0; i < count; i++)
            {
                dtArry[i] = new Vector3(dotsArray[i].x, dotsArray[i].y, 0);
            }

            // One dot for each raw point except the last, named d_<stroke>_<index>; the last point
            // gets the end target instead.
            for (int i = 0; i < dtArry.Length - 1; i++)
            {
                GameObject dot = (GameObject)Instantiate(Resources.Load(DotPath));
                dot.name = "d_" + (j) + "_" + (i);
                dot.transform.SetParent(DotsParent.transform);
                // Wide letters on narrow screens scale dot positions by 0.85 to match their 0.85
                // sprite scale.
                if (aspectRatio < 1.5f)
                {
                    if (LetterChar == "W" || LetterChar == "M" || (LetterChar == "A" && isSmallLetter) || (LetterChar == "M" && isSmallLetter) || (LetterChar == "W" && isSmallLetter))
                    {
                        dot.transform.localPosition = dtArry[i];
                        dot.transform.localPosition = new Vector3(dtArry[i].x * 0.85f, dtArry[i].y * 0.85f, 0);
                    }
                    else
                    {
                        dot.transform.localPosition = dtArry[i];
                    }
                }
                else {
                    dot.transform.localPosition = dtArry[i];
                }

                vctr.Add(dtArry[i]);
            }

            Debug.Log("Regenarate White Dots///");

            // Only the first unfinished stroke's dots are visible; later parents stay inactive
            // until their stroke comes up.
            if (j > (currentLine + 1))
            {
                DotsParent.SetActive(false);
            }

            // Needs at least two raw points, because the last two set the end target's direction.
            Vector3 endPoint = dotsArray[((dotsArray).Count() - 1)];
            Vector3 beforeEndPoint = dotsArray[((dotsArray).Count() - 2)];

            // The end target is spawned through StackManager, sized 1×1 and scaled 0.7 by 0.6
            // under the dot parent.
            GameObject endTarget = StackManager.SpawnObjectFromResource("UIPrefeb", "target_End", true);
            endTarget.transform.SetParent(DotsParent.transform);
            endTarget.GetComponent<RectTransform>().sizeDelta = new Vector2(1, 1);
            endTarget.transform.localScale = new Vector3(0.7f, 0.6f, 1);
            if (aspectRatio < 1.5f)
            {
                if (LetterChar == "M" || LetterChar == "W" || (LetterChar == "A" && isSmallLetter) || (LetterChar == "M" && isSmallLetter) || (LetterChar == "W" && isSmallLetter))
                {
                    // Wide letters on narrow screens scale the target's position by 0.83. The
                    // target takes the stored point as it is, including its z.
                    endTarget.transform.localPosition = dotsArray[dtArry.Length - 1] * 0.83f;
                }
                else
                {
                    endTarget.transform.localPosition = dotsArray[dtArry.Length - 1];
                }
            }
            else {
                endTarget.transform.localPosition = dotsArray[dtArry.Length - 1];
            }

            // Turns the target to face the last segment. For a segment that points straight up,
            // atan2 gives 90 degrees and the z rotation becomes 180.
            Vector3 dirct = endPoint - beforeEndPoint;
            float endAngle = Mathf.Atan2(dirct.y, dirct.x) * Mathf.Rad2Deg;
            endTarget.transform.eulerAngles = new Vector3(0, 0, 90 + endAngle);
        }
    }

    Vector3 GetDestinationFromPosition(Vector3 pos, float angle, float distance) {
        // The angle runs clockwise from +y, since sine gives x and cosine gives y. Example: angle
        // 90 and distance 2 move (1, 1) to (3, 1).
        float d2r = angle * Mathf.Deg2Rad;
        float x = Mathf.Sin(d2r) * distance;
        float y = Mathf.Cos(d2r) * distance;
        return pos + new Vector3(x, y, 0);
    }

    void RenderBezier(List<Vector3> points, int lineId)
    {
        // Builds one black line renderer named C1 under mainObj for a Bézier stroke. Its points
        // are subdivided with the same halving rule as RenderiTweenPath into LineList, while the
        // renderer gets the undivided, scaled points.
        GameObject GO = new GameObject();
        line = GO.AddComponent<LineRenderer>();
        line.material = new Material(Shader.Find("Mobile/Particles/Additive"));
        line.SetVertexCount(0);
        line.SetWidth(0.6f, 0.6f);
        line.SetColors(Color.black, Color.black);
        line.useWorldSpace = true;
        pointsList = new List<Vector3>();
        GO.name = "C1";
        GO.transform.SetParent(mainObj.transform);
        BezierPath BP = new BezierPath();
        BP.SetControlPoints(points);
        // The drawing points come from BezierPath.GetDrawingPoints2 for these control points.
        List<Vector3> drawingPoints = BP.GetDrawingPoints2();
        List<Vector3> vctr = new List<Vector3>();
        if (drawingPoints.Count < 2) {
            drawingPoints = points;
        }
        for (int i = 0; i < drawingPoints.Count; i++) {
            // Each point is scaled by referancePoint in place before the gap test, so gaps are
            // measured after scaling. When the fallback applies, this scales the caller's list
            // too.
            drawingPoints[i] = drawingPoints[i] * referancePoint;
            if (i > 0) {
                float xDis = Mathf.Abs(drawingPoints[i].x - drawingPoints[i - 1].x);
                float yDis = Mathf.Abs(drawingPoints[i].y - drawingPoints[i - 1].y);
                if (xDis > 0.5f || yDis > 0.5f) {
                    Vector3 endPoint1 = drawingPoints[i];
                    Vector3 startPoint1 = drawingPoints[i - 1];
                    do {
                        Vector3 middlePoint = new Vector3((endPoint1.x + startPoint1.x) / 2, (endPoint1.y + startPoint1.y) / 2, endPoint1.z);
                        float halfSpan = Mathf.Sqrt(Mathf.Pow(middlePoint.x - startPoint1.x, 2) + Mathf.Pow(middlePoint.y - startPoint1.y, 2));
                        if (halfSpan > 0.5f) {
                            endPoint1 = middlePoint;
                        }else {
                            vctr.Add(middlePoint);
                            float span = Mathf.Sqrt(Mathf.Pow(endPoint1.x - startPoint1.x, 2) + Mathf.Pow(endPoint1.y - startPoint1.y, 2));
                            if (span > 0.5f) {
                                endPoint1 = drawingPoints[i];
                                startPoint1 = middlePoint;
                            }else {
                                vctr.Add(drawingPoints[i]);
                                break;
                            }
                        }
                    } while (true);
                }else {
                    vctr.Add(drawingPoints[i]);
                }
            }else{
                vctr.Add(drawingPoints[i]);
            }
        }
        LineList.Add(vctr);
        SetLinePoints(drawingPoints, line);
    }

    void SetLinePoints(List<Vector3> drawingPoints, LineRenderer line)
    {
        // The vertex count is set first so that every index passed to SetPosition is valid.
        line.SetVertexCount(drawingPoints.Count);
        for (int i = 0; i < drawingPoints.Count; i++)
            line.SetPosition(i, drawingPoints[i]);
    }

    // Trace Line 
    public void TraceArrow(int LineCount) {
        // Shows the hand and starts its hint along stroke LineCount's raw path. Clearing
        // LineCompleted means a later release does not treat that stroke as finished again.
        LineCompleted = false;
        HandObj.SetActive(true);
        // The new array is immediately replaced by the stored one, so the z of -6.2 below is
        // written into vctrItwnList itself.
        Vector3[] pathPoints = new Vector3[vctrItwnList[LineCount].Count()];
        pathPoints = vctrItwnList[LineCount];
        for (int i = 0; i < pathPoints.Count(); i++)
        {
            pathPoints[i] = new Vector3(pathPoints[i].x, pathPoints[i].y, -6.2f);
        }

        // Wide letters get a copy scaled by 0.87. The copy is followed only on screens narrower
        // than 1.5; elsewhere the raw path is used.
        itweenArray1 = new Vector3[pathPoints.Length];
        for (int i = 0; i < pathPoints.Length; i++) {
            if ((LetterChar == "M" || LetterChar == "W" || (LetterChar == "A" && isSmallLetter) || (LetterChar  == "M" &&  isSmallLetter) ||  (LetterChar == "W" && isSmallLetter)))
            {
                itweenArray1[i] = new Vector3(pathPoints[i].x * 0.87f, pathPoints[i].y * 0.87f, -6.2f);
            }
            else {
                itweenArray1[i] = new Vector3(pathPoints[i].x, pathPoints[i].y, -6.2f);
            }
        }


        HandObj.transform.localPosition = new Vector3(pathPoints[0].x, pathPoints[0].y, -6.2f);
        // The hand starts at the first point. iTween moves it along the path in 2 seconds after a
        // 0.1 second delay, with linear easing and a loop type of loop.
        if (aspectRatio < 1.5f)
        {
            HandObj.transform.localPosition = new Vector3(itweenArray1[0].x, itweenArray1[0].y, -6.2f);
            iTween.MoveTo(HandObj, iTween.Hash("path", itweenArray1, "time", 2, "delay", 0.1f, "LoopType", iTween.LoopType.loop, "easeType", iTween.EaseType.linear));
        }
        else {
            HandObj.transform.localPosition = new Vector3(pathPoints[0].x, pathPoints[0].y, -6.2f);
            iTween.MoveTo(HandObj, iTween.Hash("path", pathPoints, "time", 2, "delay", 0.1f, "LoopType", iTween.LoopType.loop, "easeType", iTween.EaseType.linear));
        }
    }

    IEnumerator HandFromBtwn() {
        // One frame first, so a dot parent that BackToHome has just destroyed and rebuilt under
        // the same name is gone before the lookup.
        yield return null;
        // Needs LineP_(currentLine + 1), the current stroke's dot parent, to exist.
        Transform BetwnDot = transform.FindChild("LineP_" + (currentLine + 1));
        // Writes z -6.1 into the stored array in place, like TraceArrow does.
        Vector3[] pathPoints = new Vector3[vctrItwnList[(currentLine + 1) - 1].Count()];
        pathPoints = vctrItwnList[(currentLine + 1) - 1];
        for (int i = 0; i < pathPoints.Count(); i++)
        {
                pathPoints[i] = new Vector3(pathPoints[i].x, pathPoints[i].y, -6.1f);
        }

        Transform dotsParent = BetwnDot.transform;
        // If dots remain, waits half a second and counts them again, because chkDotExistNew may
        // remove them meanwhile. When none are left the hand is hidden instead.
        if (dotsParent.childCount > 0) {
            yield return new WaitForSeconds(0.5f);
            if (dotsParent.childCount <= 0) {
                StopHandAnimation();
                yield break;
            }
                HandObj.SetActive(true);
                // The hand jumps to the first remaining dot before the passes start.
                float stX = dotsParent.childCount > 0 ? dotsParent.GetChild(0).localPosition.x : HandObj.transform.localPosition.x;
                float stY = dotsParent.childCount > 0 ? dotsParent.GetChild(0).localPosition.y : HandObj.transform.localPosition.y;
                Vector3 PointStart = new Vector3(stX, stY, 0);
                HandObj.transform.localPosition = new Vector3(PointStart.x, PointStart.y, -6.1f);

                // Two passes. Each pass moves the hand toward every following dot in turn: wait
                // one second, glide for one second. Example: 4 remaining children give 3 moves per
                // pass. When firstTimeGreen is set, one extra second comes first and the flag is
                // cleared.
                for (int i = 0; i < 2; i++) {
                    if (firstTimeGreen)
                    {
                        yield return new WaitForSeconds(1);
                        firstTimeGreen = false;
                    }
                    for (int j = 0; j < System.Math.Truncate((double)(dotsParent.childCount - 1)); j++) {
                        Vector3 PointEnd = new Vector3(dotsParent.GetChild(j).localPosition.x, dotsParent.GetChild(j).localPosition.y, -6.1f);
                        PointStart = new Vector3(dotsParent.GetChild(j + 1).localPosition.x, dotsParent.GetChild(j + 1).localPosition.y, -6.1f);
                        float distance = Vector3.Distance(PointEnd, PointStart);
                        float speed = 200;
                        float mytime = distance / speed;
                        if (dotsParent.childCount == 0)
                            break;

                        if (dotsParent.childCount > 1)
                        {
                            yield return new WaitForSeconds(1);
                            if (dotsParent.childCount - 1 >= j)
                            {
                                iTween.MoveTo(HandObj, iTween.Hash("position", PointStart, "time", 1f, "easetype", "linear"));
                                yield return new WaitForSeconds(1f);
                            }
                            else {
                                break;
                            }
                        }
                    }
                    // One second of pause after each pass.
                    yield return new WaitForSeconds(1);
                }
        }
        else {
            StopHandAnimation();
        }
    }

    void SetEndTargetInBtwn() {
        // Ends the current stroke at once: it stops the hint, turns the end target into an SWD_
        // piece when the model is off, reveals the stroke's pieces, destroys its dots, advances
        // currentLine, plays a cheer, then sets up the next stroke or the win the way a release
        // does.
        StopHandAnimation();
        Transform dotsParent = transform.FindChild("LineP_" + (currentLine + 1));
        // The end piece is only made when the model is off, and only while this stroke's end
        // target still exists.
        if (dotsParent.FindChild("target_End") != null && !Constants.IsShowModel)
        {
            GameObject ItWan = (GameObject)Instantiate(Resources.Load("MaskImage"));
            ItWan.name = "SWD_" + currentLine + "_" + SWD_count;
            ItWan.transform.SetParent(transform.FindChild("LetterPanel").transform);
            ItWan.transform.localScale = new Vector3(1, 1, 1);
            ItWan.GetComponent<RectTransform>().sizeDelta = new Vector2(2f, 2f);
            Vector3 trgpos = dotsParent.FindChild("target_End").localPosition;
            Destroy(dotsParent.FindChild("target_End").gameObject);

            // Lower-case W pieces move 0.7 left, against the panel's 0.7 shift for that letter.
            if (LetterChar == "W" && isSmallLetter)
            {
                ItWan.transform.localPosition = new Vector3(trgpos.x - 0.7f, trgpos.y, 0);
            }
            else
            {
                ItWan.transform.localPosition = new Vector3(trgpos.x, trgpos.y, 0);
                // Size and rotation overrides by case, stroke and letter. The table is the same as
                // SetEndTarget's, keyed here by currentLine instead of currentLine - 1.
                if (!isSmallLetter)
                {
                    if (currentLine == 0)
                    {
                        if (LetterChar == "B" || LetterChar == "D" || LetterChar == "E" || LetterChar == "F" || LetterChar == "G" || LetterChar == "H" || LetterChar == "I" || LetterChar == "K" || LetterChar == "L" || LetterChar == "N" || LetterChar == "P" || LetterChar == "R" || LetterChar == "T" || LetterChar == "V" || LetterChar == "Y")
                        {
                            ItWan.GetComponent<RectTransform>().sizeDelta = new Vector2(1.1f, 2f);
                            if (LetterChar == "I")
                            {
                                ItWan.GetComponent<RectTransform>().sizeDelta = new Vector2(2f, 2f);
                                ItWan.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -1.81f);
                            }
                            else if (LetterChar == "Y")
                            {
                                ItWan.GetComponent<RectTransform>().sizeDelta = new Vector2(1.1f, 0.5f);
                            }
                        }
                        else if (LetterChar == "A")
                        {
                            ItWan.GetComponent<RectTransform>().sizeDelta = new Vector2(1.1f, 2f);
                        }
                        else if (LetterChar == "Z")
                        {
                            ItWan.GetComponent<RectTransform>().sizeDelta = new Vector2(2, 1.1f);
                        }
                    }
                    else if (currentLine == 1)
                    {
                        if (LetterChar == "A")
                        {
                            ItWan.GetComponent<RectTransform>().sizeDelta = new Vector2(1.1f, 2f);
                        }
                        else if (LetterChar == "B")
                        {
                            ItWan.GetComponent<RectTransform>().sizeDelta = new Vector2(1, 1f);
                        }
                        else if (LetterChar == "H")
                        {
                            ItWan.GetComponent<RectTransform>().sizeDelta = new Vector2(1.1f, 2f);
                        }
                        else if (LetterChar == "I")
                        {
                            ItWan.GetComponent<RectTransform>().sizeDelta = new Vector2(3.5f, 2f);
                        }
                        else if (LetterChar == "N")
                        {
                            ItWan.GetComponent<RectTransform>().sizeDelta = new Vector2(1.1f, 2f);
                            ItWan.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 30);
                        }
                        else if (LetterChar == "Y")
                        {
                            ItWan.GetComponent<RectTransform>().sizeDelta = new Vector2(1f, 1f);
                        }
                        else if (LetterChar == "Z")
                        {
                            // For Z, the piece's shape depends on how many SWD_ pieces this stroke
                            // already has, switching at 8.
                            if (SWD_count >= 8)
                            {
                                ItWan.GetComponent<RectTransform>().sizeDelta = new Vector2(1.1f, 2f);
                                ItWan.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, -36);
                            }
                            else
                            {
                                ItWan.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 30);
                                ItWan.GetComponent<RectTransform>().anchoredPosition = new Vector2(-2.6f, -2.8f);
                            }
                        }
                    }
                    else if (currentLine == 2)
                    {
                        if (LetterChar == "H")
                        {
                            ItWan.GetComponent<RectTransform>().sizeDelta = new Vector2(2.5f, 2f);
                        }
                    }
                }
                else
                {
                    if (currentLine == 0)
                    {
                        if (LetterChar == "A" || LetterChar == "B" || LetterChar == "D" || LetterChar == "F" || LetterChar == "G" || LetterChar == "H" || LetterChar == "K" || LetterChar == "M" || LetterChar == "N" || LetterChar == "P" || LetterChar == "Q" || LetterChar == "R" || LetterChar == "T" || LetterChar == "V" || LetterChar == "Y")
                        {
                            ItWan.GetComponent<RectTransform>().sizeDelta = new Vector2(1.1f, 2f);
                            if (LetterChar == "A")
                            {
                                ItWan.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, -40);
                            }
                            else if (LetterChar == "D")
                            {
                                ItWan.GetComponent<RectTransform>().anchoredPosition = new Vector2(1.21f, -2.6f);
                                ItWan.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, -40);
                            }
                            else if (LetterChar == "G")
                            {
                                ItWan.GetComponent<RectTransform>().anchoredPosition = new Vector2(0.86f, -1);
                                ItWan.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, -48);
                            }
                            else if (LetterChar == "Q")
                            {
                                ItWan.GetComponent<RectTransform>().anchoredPosition = new Vector2(1f, -0.77f);
                                ItWan.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, -40);
                            }
                            else if (LetterChar == "V")
                            {
                                ItWan.GetComponent<RectTransform>().sizeDelta = new Vector2(1.3f, 2f);
                            }
                            else if (LetterChar == "Y")
                            {
                                ItWan.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 15);
                            }
                        }
                        else if (LetterChar == "E")
                        {
                            ItWan.GetComponent<RectTransform>().sizeDelta = new Vector2(2f, 1.1f);
                            Vector2 anchored = ItWan.GetComponent<RectTransform>().anchoredPosition;
                            ItWan.GetComponent<RectTransform>().anchoredPosition = new Vector2(anchored.x, anchored.y - 0.04f);
                        }
                        else if (LetterChar == "U")
                        {
                            ItWan.GetComponent<RectTransform>().sizeDelta = new Vector2(2f, 1.1f);
                            ItWan.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 60);
                            ItWan.GetComponent<RectTransform>().anchoredPosition = new Vector2(1.6f, -1.8f);
                        }
                        else if (LetterChar == "Z")
                        {
                            ItWan.GetComponent<RectTransform>().sizeDelta = new Vector2(2, 1.3f);
                        }
                    }
                    else if (currentLine == 1)
                    {
                        if (LetterChar == "B")
                        {
                            ItWan.GetComponent<RectTransform>().sizeDelta = new Vector2(2, 3f);
                        }
                        else if (LetterChar == "K")
                        {
                            ItWan.GetComponent<RectTransform>().anchoredPosition = new Vector2(-0.5f, -0.65f);
                            ItWan.GetComponent<RectTransform>().sizeDelta = new Vector2(1.1f, 4f);
                            ItWan.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, -48);
                        }
                        else if (LetterChar == "Z")
                        {
                            ItWan.GetComponent<RectTransform>().sizeDelta = new Vector2(1.3f, 2);
                            ItWan.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, -30);
                        }
                    }
                }

            }
            // Counts the piece so that a reset can find SWD_<stroke>_0 up to this count.
            SWD_count++;
        }

        Transform letterPanel = transform.FindChild("LetterPanel");
        // Mask pieces exist only at even indices, because shapeStep is 2 in createShapeLetter.
        for (int i = 0; i < lineC[currentLine].Count; i = i + 2)
        {
            // Reveals every mask piece of this stroke; hidden pieces that were never traced show
            // now as well.
            string shapeName = "l_" + currentLine + "_" + i;
            if (letterPanel.FindChild(shapeName))
            { 
                letterPanel.FindChild(shapeName).gameObject.SetActive(true);
            }

        }
        // Destroy is deferred to the end of the frame, so the lookups below of LineP_currentLine,
        // after the increment, still find this parent.
        Destroy((dotsParent.gameObject));
        currentLine++;
        canvasIndex = 0;
        LetterIndex = 0;
        isMousePressed = false;
        LineCompleted = true;
        SWD_count = 0;

        // Random.Range(0, 2) gives 0 or 1: FC0 or FC1 after the last stroke, HC0 or HC1 while
        // strokes remain.
        int cheerPick = UnityEngine.Random.Range(0, 2);
        if (cheerPick == 0)
        {
            if (currentLine == TotalLines)
            {
                if (Constants.SOUND_STATUS == 0)
                {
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
        else if (cheerPick == 1)
        {
            if (currentLine == TotalLines)
            {
                if (Constants.SOUND_STATUS == 0)
                {
                    AudioPlayer.PlayOneShotAudio(thisSource, FC1);
                }
            }
            else
            {
                if (Constants.SOUND_STATUS == 0)
                {
                    AudioPlayer.PlayOneShotAudio(thisSource, HC1);
                }
            }
        }
            
        // With strokes left, the guides move on: the hint follows the new stroke, the finished
        // stroke gets its end piece and cleanup, and the next stroke's dots are shown.
        if (currentLine < TotalLines)
        {
            //Trace Arrow
            if (LineCompleted)
            {
                if (Constants.IsAllowStopBtwn)
                { 
                    lastPointIndex = 0;
                }
                TraceArrow(currentLine);
                if (!Constants.IsShowModel)
                {
                    SetEndTarget();
                }
                else
                {
                    Destroy((transform.FindChild("LineP_" + currentLine).gameObject));
                }
                Destroy((transform.FindChild("LineP_" + currentLine).gameObject));
               
                // LineP_(currentLine + 1) is the new stroke's dot parent, which SetDots built
                // inactive.
                transform.FindChild("LineP_" + (currentLine + 1)).gameObject.SetActive(true);

                // With the model shown, the finished stroke's remaining pieces are destroyed.
                if (Constants.IsShowModel)
                {
                    for (int i = 0; i < lineC[currentLine - 1].Count; i = i + 2)
                    {
                        string shapeName = "l_" + (currentLine - 1) + "_" + i;
                        if (transform.FindChild("LetterPanel/" + shapeName))
                        {
                            Destroy((transform.FindChild("LetterPanel/" + shapeName).gameObject));
                        }
                    }
                }

                if (transform.FindChild("LetterPanel/Trace"))
                {
                    Destroy((transform.FindChild("LetterPanel/Trace").gameObject));
                }

                // traceState is 0 before a stroke is touched, 1 while it is being traced and 2 once
                // the letter is finished.
                if (traceState == 1)
                {
                    // Resets traceState to 0 for the new stroke.
                    traceState = 0;
                }
            }
        }
        else
        {
            //Tracing Completed
            if (traceState == 1)
            {
                // After the last stroke, only a stroke that was being traced (traceState 1) ends
                // the letter. Setting 2 below keeps the win sequence from running twice.
                if (!Constants.IsShowModel)
                {
                    SetEndTarget();
                }
                else
                {
                    Destroy((transform.FindChild("LineP_" + currentLine).gameObject));
                }

                if (Constants.IsShowModel)
                {
                    for (int i = 0; i < lineC[currentLine - 1].Count; i = i + 2)
                    {
                        string shapeName = "l_" + (currentLine - 1) + "_" + i;
                        if (transform.FindChild("LetterPanel/" + shapeName))
                        {
                            Destroy((transform.FindChild("LetterPanel/" + shapeName).gameObject));
                        }
                    }
                }
                else {
                    // Without the model, every child of the panel is moved to z 0.
                    Transform panel = GameObject.Find("LetterPanel").transform;
                    foreach (Transform piece in panel)
                    {
                        Vector3 pos = piece.localPosition;
                        piece.localPosition = new Vector3(pos.x, pos.y, 0);
                    }
                }



                if (transform.FindChild("LetterPanel/Trace"))
                {
                    Destroy((transform.FindChild("LetterPanel/Trace").gameObject));
                }


                traceState = 2;
                if (Constants.SOUND_STATUS == 0)
                {
                    GetComponent<AudioSource>().PlayOneShot(clip_fant);
                }

                // CaptureScreen runs before the win effects are spawned.
                CaptureScreen();

                isTracingComplete = true;
                // Two particle effects are parented here: winstar at z -6 and win at (0, 7, -8).
                // OnDisable and OnNext look them up by their clone names to destroy them.
                GameObject FireGo = (GameObject)Instantiate(Resources.Load("Particles/prefab/tracing/winstar"));
                FireGo.transform.SetParent(this.transform);
                FireGo.transform.localPosition = new Vector3(0, 0, -6f);
                if (Constants.SOUND_STATUS == 0)
                {
                    GetComponent<AudioSource>().PlayOneShot(clip_completeStar);
                }

                FireGo = (GameObject)Instantiate(Resources.Load("Particles/prefab/tracing/win"));
                FireGo.transform.SetParent(this.transform);
                FireGo.transform.localPosition = new Vector3(0, 7, -8f);
                Image ltr_shape = transform.FindChild("LetterPanel").GetComponent<Image>();
                ltr_shape.enabled = true;
                ltr_shape.color = new Color32(255, 255, 255, 255);
                // animationDone starts TracingComplete 1.5 seconds later.
                Invoke("animationDone", 1.5f);
            }
        }
    }

    void enableHand() {
        HandObj.SetActive(true);
    }
    void StopHandAnimation() {
        // Acts only on an active hand, so every path can call it repeatedly without effect.
        if (HandObj.activeSelf == true) {
            iTween.Stop(HandObj);
            HandObj.SetActive(false);
        }
    }

    void playAudio() {
        if (Constants.SOUND_STATUS == 0)
        {
            AudioPlayer.PlayOneShotAudio(thisSource, clip_fant);
        }
    }
    public static Vector3[] MakeSmoothCurve(Vector3[] arrayToCurve, float smoothness) {
        List<Vector3> points;
        List<Vector3> curvedPoints;
        int pointsLength = 0;
        int curvedLength = 0;

        // Samples the Bézier curve that uses all input points as control points, by de Casteljau's
        // method. A smoothness below 1 counts as 1.
        if (smoothness < 1.0f) {
            smoothness = 1.0f;
        }

        pointsLength = arrayToCurve.Length;

        // Produces curvedLength + 1 samples, with t spaced evenly from 0 to 1. Example: 3 points
        // and smoothness 2 give curvedLength 5, so 6 samples at t = 0, 0.2, 0.4, 0.6, 0.8, 1. A
        // single point yields one sample equal to itself.
        curvedLength = (pointsLength * Mathf.RoundToInt(smoothness)) - 1;
        curvedPoints = new List<Vector3>(curvedLength);

        float t = 0.0f;
        for (int pointInTimeOnCurve = 0; pointInTimeOnCurve < curvedLength + 1; pointInTimeOnCurve++) {
            t = Mathf.InverseLerp(0, curvedLength, pointInTimeOnCurve);

            // A fresh copy for each sample, since the reduction below overwrites it.
            points = new List<Vector3>(arrayToCurve);

            // Each pass replaces point i with the blend of points i and i + 1 at t, with one point
            // fewer each pass, until points[0] holds the point on the curve.
            for (int j = pointsLength - 1; j > 0; j--) {
                for (int i = 0; i < j; i++) {
                    points[i] = (1 - t) * points[i] + t * points[i + 1];
                }
            }

            curvedPoints.Add(points[0]);
        }

        return (curvedPoints.ToArray());
    }

    #region GenerateReport
    void CaptureScreen()
    {

        // Runs only when Constants.GenerateReport is 0. The mode is Tracing, unless game mode 2
        // has the teaching flag on for this case and the letter is checked for that case. A letter
        // missing from lstLetterInfo counts as unchecked, because FirstOrDefault returns false.
        if (Constants.GenerateReport == 0)
        {
            string mode = "Tracing";
            if (Constants.GameMode == 2)
            {
                if (!isSmallLetter && Constants.isTeachOnABC)
                {
                    bool isChecked = XMLParser.XMLInst.lstLetterInfo.Where(t => t.Name == LetterChar).Select(t => t.IsUChecked).FirstOrDefault();
                    if (isChecked)
                    {
                        mode = "Teaching";
                    }
                }
                else if (isSmallLetter && Constants.isTeachOnabc)
                {
                    bool isChecked = XMLParser.XMLInst.lstLetterInfo.Where(t => t.Name == LetterChar).Select(t => t.IsLChecked).FirstOrDefault();
                    if (isChecked)
                    {
                        mode = "Teaching";
                    }
                }
            }

            if (isSmallLetter)
            {
                // This lower-cases LetterChar itself, not a copy, and only when reporting is on.
                // Checks later in the win sequence accept either case for that reason.
                LetterChar = LetterChar.ToLower();
            }
            // Saves a screenshot labelled with the mode and the letter name.
            CaptureScreenshots.SaveScreenShot(mode, LetterChar);
        }
    }
    #endregion

    /// <summary>
    /// Touch handling. Began claims the stroke when the touch is within ±1 unit of the expected
    /// point. Moved draws. Ended, or cancelled by the system, either advances to the next stroke
    /// or sends the marker back and resets the unfinished stroke.
    /// </summary>
    void Update () {

        // All touch handling stops while isNextPressed is set, until PutLetterSound clears it.
        if (!isNextPressed) {
            if (Input.touchCount > 0)
            {
                foreach (Touch touch in Input.touches)
                {
                    // Only a Began touch can start a stroke, and only while no finger owns one.
                    // Example: with the expected point at (2, 3), a touch at (2.8, 2.1) lies
                    // inside the ±1 box and claims the stroke; one at (3.2, 3) does not.
                    if (touch.phase == TouchPhase.Began && finger_ID == -1)
                    {
                        // Converts the screen position to world and drops z, so it can be compared
                        // with the stroke points.
                        mousePos = Camera.main.ScreenToWorldPoint(touch.position);
                        mousePos.z = 0;
                        // Normally a stroke must start at its first point. With IsAllowStopBtwn
                        // on, it resumes at LetterIndex, the next point not yet reached.
                        if (!Constants.IsAllowStopBtwn)
                        {
                            if (lineC != null && currentLine < TotalLines && lineC[currentLine] != null && lineC[currentLine].Count > 0)
                            {
                                float xMin = lineC[currentLine][0].x - 1f;
                                float xMax = lineC[currentLine][0].x + 1f;
                                float yMin = lineC[currentLine][0].y - 1f;
                                float yMax = lineC[currentLine][0].y + 1f;
                                if (isInRange(mousePos.x, xMin, xMax) && isInRange(mousePos.y, yMin, yMax))
                                {
                                    // Claiming the stroke stops the hand hint and its coroutine.
                                    StopCoroutine("HandFromBtwn");
                                    StopHandAnimation();
                                    finger_ID = touch.fingerId;
                                    isMousePressed = true;
                                }
                            }
                        }
                        else if (currentLine < TotalLines)
                        {
                            float xMin = lineC[currentLine][LetterIndex].x - 1f;
                            float xMax = lineC[currentLine][LetterIndex].x + 1f;
                            float yMin = lineC[currentLine][LetterIndex].y - 1f;
                            float yMax = lineC[currentLine][LetterIndex].y + 1f;
                            if (isInRange(mousePos.x, xMin, xMax) && isInRange(mousePos.y, yMin, yMax))
                            {
                                StopCoroutine("HandFromBtwn");
                                StopHandAnimation();
                                finger_ID = touch.fingerId;
                                isMousePressed = true;
                            }
                        }
                    }
                    else if ((touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) && finger_ID == touch.fingerId )
                    {
                        // A release or cancel by the owning finger frees it and stops the hint,
                        // whatever follows below.
                        finger_ID = -1;
                        StopCoroutine("HandFromBtwn");
                        StopHandAnimation();
                        isMousePressed = false;
                        isMouseRelease = true;
                        if (!Constants.IsAllowStopBtwn)
                        {
                            // In normal mode a new attempt starts over at point 0, so the gap test
                            // measures from there.
                            lastPointIndex =0;
                        }
                        if (currentLine < TotalLines)
                        {
                            //Trace Arrow
                            if (LineCompleted)
                            {
                                if (Constants.IsAllowStopBtwn)
                                {
                                    lastPointIndex = 0;
                                }
                                TraceArrow(currentLine);
                                if (!Constants.IsShowModel)
                                {
                                    SetEndTarget();
                                }
                                else
                                {
                                    Destroy((transform.FindChild("LineP_" + currentLine).gameObject));
                                }
                                transform.FindChild("LineP_" + (currentLine + 1)).gameObject.SetActive(true);
                                if (Constants.IsShowModel)
                                {
                                    for (int i = 0; i < lineC[currentLine - 1].Count; i = i + 2)
                                    {
                                        string shapeName = "l_" + (currentLine - 1) + "_" + i;
                                        if (transform.FindChild("LetterPanel/" + shapeName))
                                        {
                                            Destroy((transform.FindChild("LetterPanel/" + shapeName).gameObject));
                                        }

                                    }
                                }
                                if (transform.FindChild("LetterPanel/Trace"))
                                {
                                    Destroy((transform.FindChild("LetterPanel/Trace").gameObject));
                                }
                                if (traceState == 1)
                                {
                                    traceState = 0;
                                }
                            }
                            else { 
                              // An unfinished stroke in normal mode sends the marker back with
                              // traceLine. If only the end target is left in its dot parent, the
                              // stroke is kept and only the hint restarts. With IsAllowStopBtwn
                              // the progress is kept and only the hint restarts.
                              if (!Constants.IsAllowStopBtwn)
                              {
                                if (transform.FindChild("LineP_" + (currentLine + 1)))
                                {
                                    Transform dotsParent = transform.FindChild("LineP_" + (currentLine + 1));
                                    if (dotsParent.childCount <= 1)
                                    {
                                        if (dotsParent.childCount != 0)
                                        {
                                            if (dotsParent.GetChild(0).name != "target_End")
                                            {
                                                // Skipped while a return is already running, or when
                                                // every point is already in pointsList.
                                                if (pointsList.Count < lineC[currentLine].Count && !isBackHome)
                                                {
                                                    traceLine(true);
                                                }
                                            }
                                            else
                                            {
                                                StartCoroutine("HandFromBtwn");
                                                if (transform.FindChild("LetterPanel/Trace"))
                                                {
                                                    Destroy((transform.FindChild("LetterPanel/Trace").gameObject));
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (pointsList.Count < lineC[currentLine].Count && !isBackHome)
                                            {
                                                traceLine(true);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (pointsList.Count < lineC[currentLine].Count && !isBackHome)
                                        {
                                            traceLine(true);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                StartCoroutine("HandFromBtwn");
                                if (transform.FindChild("LetterPanel/Trace"))
                                {
                                    Destroy((transform.FindChild("LetterPanel/Trace").gameObject));
                                }
                            }
                          }
                        }
                        else
                        {
                            //Tracing Completed
                            //traceState is used to check that current Line count is completed or not.
                            if (traceState == 1)
                            {
                                // The last stroke was traced to its end: the same win sequence as
                                // in SetEndTargetInBtwn runs here, and the hand is also stopped at
                                // the end.
                                if (!Constants.IsShowModel)
                                {
                                    SetEndTarget();
                                }
                                else
                                {
                                    Destroy((transform.FindChild("LineP_" + currentLine).gameObject));
                                }
                                if (Constants.IsShowModel)
                                {
                                    for (int i = 0; i < lineC[currentLine - 1].Count; i = i + 2)
                                    {
                                        string shapeName = "l_" + (currentLine - 1) + "_" + i;
                                        if (transform.FindChild("LetterPanel/" + shapeName))
                                        {
                                            Destroy((transform.FindChild("LetterPanel/" + shapeName).gameObject));
                                        }
                                    }
                                }
                                else {
                                    Transform panel = GameObject.Find("LetterPanel").transform;
                                    foreach (Transform piece in panel)
                                    {
                                        Vector3 pos = piece.localPosition;
                                        piece.localPosition = new Vector3(pos.x, pos.y, 0);
                                    }
                                }

                                if (transform.FindChild("LetterPanel/Trace"))
                                {
                                    Destroy((transform.FindChild("LetterPanel/Trace").gameObject));
                                }


                                traceState = 2;
                                if (Constants.SOUND_STATUS == 0)
                                {
                                    AudioPlayer.PlayOneShotAudio(thisSource,clip_fant);
                                }

                                CaptureScreen();

                                isTracingComplete = true;
                                GameObject FireGo = (GameObject)Instantiate(Resources.Load("Particles/prefab/tracing/winstar"));
                                FireGo.transform.SetParent(this.transform);
                                FireGo.transform.localPosition = new Vector3(0, 0, -6f);
                                if (Constants.SOUND_STATUS == 0)
                                {
                                    AudioPlayer.PlayOneShotAudio(thisSource,clip_completeStar);
                                }

                                FireGo = (GameObject)Instantiate(Resources.Load("Particles/prefab/tracing/win"));
                                FireGo.transform.SetParent(this.transform);
                                FireGo.transform.localPosition = new Vector3(0, 7, -8f);
                                Image ltr_shape = transform.FindChild("LetterPanel").GetComponent<Image>();
                                ltr_shape.enabled = true;
                                ltr_shape.color = new Color32(255, 255, 255, 255);
                                Invoke("animationDone", 1.5f);
                                StopHandAnimation();
                            }
                        }
                    }
                    else if (isMousePressed && !isBackHome && Constants.isTouchAvailable && finger_ID == touch.fingerId) {
                        // Any other phase of the owning finger, Moved or Stationary, draws while
                        // no return is running and touch is enabled. drawLine matches any nearby
                        // point of the stroke; DrawLineContinue matches only the next expected
                        // one.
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
    }

    void animationDone() {
        StartCoroutine("TracingComplete");
    }

    IEnumerator TracingComplete()
    {
        // Without the model, the full letter sprite and pattern were hidden until now; they are
        // shown once every piece is revealed.
        if (!Constants.IsShowModel)
        {
            transform.FindChild("LetterPanel/MainBG").GetComponent<Image>().enabled = true;
            transform.FindChild("LetterParent/W").gameObject.SetActive(true);
        }
        Mvobj.SetActive(false);
        // Shrinks the Done object to zero.
        iTween.ScaleTo(GameObject.Find("Done"), iTween.Hash(
            "x", 0,
            "y", 0,
            "z", 0,
            "easytype", iTween.EaseType.easeInCirc));

        // Anchors LetterPanel at bottom centre with a pivot y of -0.06 and parents it under
        // LetterParent/W, so it moves with the Animator added below. EnableClick undoes this.
        var panelL = transform.FindChild("LetterPanel");
        panelL.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0);
        panelL.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0);
        panelL.GetComponent<RectTransform>().pivot = new Vector2(0.5f, -0.06f);
        panelL.localPosition = new Vector3(0, 0, 0);
        panelL.SetParent(transform.FindChild("LetterParent/W"));
        panelL.localPosition = new Vector3(0, -0.35f, 0);
        // Wide letters on narrow screens use x 0.67 instead of 0.675; y is 0.675 everywhere.
        if (aspectRatio < 1.5f)
        {
            if (LetterChar == "M" || LetterChar == "W" || ((LetterChar == "a" || LetterChar == "A") && isSmallLetter) || (LetterChar == "m" && isSmallLetter) || (LetterChar == "w" && isSmallLetter))
            {
                panelL.localScale = new Vector3(0.67f, 0.675f, 0f);
            }
            else
            {
                panelL.localScale = new Vector3(0.675f, 0.675f, 0f);
            }
        }
        else {
            panelL.localScale = new Vector3(0.675f, 0.675f, 0f);
        }

        // Adds a new Animator to LetterParent for the dance. OnNext and stopanimation destroy it,
        // so each win adds exactly one.
        if (aspectRatio < 1.5f)
        {
            if (LetterChar == "M" || LetterChar == "W" || ((LetterChar == "a" || LetterChar == "A") && isSmallLetter) || (LetterChar == "m" && isSmallLetter) || (LetterChar == "w" && isSmallLetter))
            {
                transform.FindChild("LetterParent").gameObject.AddComponent<Animator>().runtimeAnimatorController = EndLetterController1;
            }
            else
            {
                transform.FindChild("LetterParent").gameObject.AddComponent<Animator>().runtimeAnimatorController = EndLetterController;
            }
        }
        else
        {
            transform.FindChild("LetterParent").gameObject.AddComponent<Animator>().runtimeAnimatorController = EndLetterController;
        }
        // Starts the repeating dance, stops the idle cycle and runs the lion's Flute coroutine on
        // its LionAnimModel.
        StartCoroutine("ManageLetterDance");
        StopCoroutine("startPointingAnim");
        if (lion != null) {
            lion.StartCoroutine("Flute");
        }
        // After one second the lion's cheer loop starts and the Next panel, mirrored by x scale
        // -1, slides to y -4.77 over 0.8 seconds. After 0.9 more seconds Next and Prev are
        // accepted again and the button starts pulsing.
        yield return new WaitForSeconds(1);
        StartCoroutine("startAnimationAfterComplete");

        GameObject nextBtn = GameObject.Find("GamePlayUI/panel_Next");
        if (nextBtn != null) {
            nextBtn.transform.localScale = new Vector3(-1, 1, 1);
            iTween.MoveTo(nextBtn, iTween.Hash("y", -4.77f, "time", 0.8f));
        }
        yield return new WaitForSeconds(0.9f);
        isTracingComplete = false;
        GameObject btn = GameObject.Find("GamePlayUI/panel_Next/btnNext");
        if (nextBtn != null) {
            StartCoroutine("nextAnim", btn);
        }
    }

    IEnumerator nextAnim(GameObject nxt) {
        // Four chained scale tweens set by delay: up to 1.25, back to 1, up to 1.15, back to 1,
        // over 1.15 seconds. The coroutine restarts itself by name every 4 seconds, so
        // StopCoroutine("nextAnim") ends the cycle.
        iTween.ScaleTo(nxt, iTween.Hash(
            "x", 1.25f,
            "y", 1.25f,
            "time", 0.25f,
            "easeType", iTween.EaseType.linear));
        iTween.ScaleTo(nxt, iTween.Hash(
            "x", 1f,
            "y", 1f,
            "delay", 0.25f,
            "time", 0.25f,
            "easeType", iTween.EaseType.linear));
        iTween.ScaleTo(nxt, iTween.Hash(
            "x", 1.15f,
            "y", 1.15f,
            "delay", 0.5f,
            "time", 0.35f,
            "easeType", iTween.EaseType.linear));
        iTween.ScaleTo(nxt, iTween.Hash(
            "x", 1f,
            "y", 1f,
            "delay", 0.85f,
            "time", 0.3f,
            "easeType", iTween.EaseType.linear));
        yield return new WaitForSeconds(4f);
        StartCoroutine("nextAnim", nxt);
    }

    IEnumerator ManageLetterDance()
    {
        
        // One cycle: play clip_rotate, let the Animator run 6.54 seconds, disable it and reset
        // LetterParent/W's position, scale and rotation, pause 5 seconds, then enable it and start
        // again. OnDisable, OnNext and OnBtnClose end it with StopCoroutine by name.
        if (Constants.SOUND_STATUS == 0) {
            AudioPlayer.PlayOneShotAudio(thisSource,clip_rotate);
        }
        yield return new WaitForSeconds(6.540f);
        // Needs the Animator added by TracingComplete; it must still exist when this line runs.
        transform.FindChild("LetterParent").GetComponent<Animator>().enabled = false;
        
        // Wide letters on narrow screens rest at y -2.3 and scale 0.85; all others rest at y -2.6
        // and scale 1.
        if (aspectRatio < 1.5)
        {
            if (LetterChar == "M" || LetterChar == "W" || ((LetterChar == "a" || LetterChar == "A") && isSmallLetter) || (LetterChar == "m" && isSmallLetter) || (LetterChar == "w" && isSmallLetter))
            {
                transform.FindChild("LetterParent/W").localPosition = new Vector3(0, -2.3f, 0);
            }
            else
            {
                transform.FindChild("LetterParent/W").localPosition = new Vector3(0, -2.6f, 0f);
            }
        }
        else
        {
            transform.FindChild("LetterParent/W").localPosition = new Vector3(0, -2.6f, 0);
        }

        if (aspectRatio < 1.5f)
        {
            Debug.Log("IssamllLatter====="+isSmallLetter+"LetterChar==="+LetterChar);
            if (LetterChar == "M" || LetterChar == "W" || ((LetterChar == "a" || LetterChar == "A") && isSmallLetter) || (LetterChar == "m" && isSmallLetter) || (LetterChar == "w" && isSmallLetter))
            {
                Debug.Log("scale not change...");
                transform.FindChild("LetterParent/W").localScale = new Vector3(0.85f, 0.85f, 0f);
            }
            else
            {
                Debug.Log("scale one...");
                transform.FindChild("LetterParent/W").localScale = Vector3.one;
            }
        }
        else
        {
            transform.FindChild("LetterParent/W").localScale = Vector3.one;
        }

        
        transform.FindChild("LetterParent/W").localEulerAngles = Vector3.zero;
        yield return new WaitForSeconds(5f);
        transform.FindChild("LetterParent").GetComponent<Animator>().enabled = true;
        StartCoroutine("ManageLetterDance");
    }

    void EnableClick() {
        // Removes an Animator on LetterParent/W, if there is one.
        Destroy(transform.FindChild("LetterParent/W").GetComponent<Animator>());
        // Moves LetterPanel back from under LetterParent/W and restores centre anchors, pivot and
        // zero rotation, undoing what TracingComplete set up.
        if (transform.FindChild("LetterParent/W/LetterPanel"))
        {
            transform.FindChild("LetterParent/W/LetterPanel").SetParent(this.transform);
        }       
        var panelL = transform.FindChild("LetterPanel");
        panelL.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
        panelL.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
        panelL.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
        panelL.localPosition = new Vector3(0, 0.05f, 0f);           
        transform.FindChild("LetterPanel").localRotation = Quaternion.Euler(0, 0, 0);
        transform.FindChild("LetterParent/W").localRotation = Quaternion.Euler(0, 0, 0);
    }

    /// <summary>
    /// Drawing mode for when Constants.IsAllowStopBtwn is on. It accepts only the stroke's next
    /// point, LetterIndex, so progress survives lifting the finger. Its line width is 0.5.
    /// </summary>
    void DrawLineContinue(Vector2 touchPosition) {
        // One line renderer per stroke, created on the first move of that stroke. lineObjects is
        // indexed by stroke number.
        if (lineObjects.Count <= currentLine)
        {
            GameObject goLine = new GameObject();
            LineRenderer strokeLine = goLine.AddComponent<LineRenderer>();
            Material ColorMat = new Material(MeetShader);
            ColorMat.mainTexture = Squaretexture;
            ColorMat.name = "n" + currentLine;
            if (isSingleLinerender)
            {
                // In single-line mode the texture repeats once per four points, using integer
                // division: 10 points give 2 repeats, 3 points give 0.
                ColorMat.SetTextureScale("_MainTex", new Vector2(lineC[currentLine].Count / 4, 1));
            }
            else
            {
                ColorMat.SetTextureScale("_MainTex", new Vector2(1, 1));

            }
            strokeLine.material = ColorMat;
            strokeLine.SetVertexCount(0);
            strokeLine.SetWidth(0.5f, 0.5f);
            if (basedOn != BasedOn.Bezier)
            {
                strokeLine.SetColors(Color.blue, Color.blue);
            }
            strokeLine.useWorldSpace = true;
            lineDraw.Add(strokeLine);
            pointsList = new List<Vector3>();
            goLine.name = "g" + currentLine;
            goLine.transform.SetParent(mainObj.transform);
            lineObjects.Add(goLine);
        }

        if (isMousePressed)
        {
            if (currentLine < TotalLines)
            {
                mousePos = Camera.main.ScreenToWorldPoint(touchPosition);
                mousePos.z = 0;
                //Find a point in next line
                for (int i = 0; i < lineC[currentLine].Count; i++)
                {
                    // The loop counter is not used in the test. Each pass checks LetterIndex,
                    // which grows with every accepted point, so one move can accept several
                    // consecutive points that all lie within ±1 of the touch.
                    float xMin = lineC[currentLine][LetterIndex].x - 1f;
                    float xMax = lineC[currentLine][LetterIndex].x + 1f;
                    float yMin = lineC[currentLine][LetterIndex].y - 1f;
                    float yMax = lineC[currentLine][LetterIndex].y + 1f;
                    if (isInRange(mousePos.x, xMin, xMax) && isInRange(mousePos.y, yMin, yMax))
                    {
                        Vector3 v = lineC[currentLine][LetterIndex];
                        if (!pointsList.Contains(v)) {
                            pointsList.Add(v);
                            // PointListCnt decides completion. With an even point count it copies
                            // the accepted count: 10 points end at 9 accepted, since 9 >= 10 - 1.
                            // With an odd count it stays put until size - 2 are accepted, then
                            // becomes the size: 11 points end at 9.
                            if ((lineC[currentLine].Count % 2) == 1)
                            {
                                if (pointsList.Count == lineC[currentLine].Count - 2)
                                {
                                    PointListCnt = pointsList.Count + 2;
                                }
                            }
                            else
                            {
                                PointListCnt = pointsList.Count;
                            }
                             
                            // Compares LetterIndex with the index stored after the previous
                            // accepted point. A gap larger than 1 drops the stroke and clears its
                            // points.
                            if (Mathf.Abs(lastPointIndex - LetterIndex) > 1 ) {
                                isLineDestroy = true;
                                isMouseRelease = true;
                                isMousePressed = false;
                                traceState = 0;
                                if (pointsList != null) {
                                    pointsList.Clear();    
                                }
                            }
                            else {
                                if (lineDraw != null)
                                {
                                    if (traceState == 0)
                                    {
                                        traceState = 1;
                                    }
                                    // Plays the letter's _PH sound on the first accepted point of
                                    // stroke 0 when PhnLetterDisp and SOUND_STATUS are both 0.
                                    if (currentLine == 0 && pointsList.Count == 1 && Constants.PhnLetterDisp == 0 && Constants.SOUND_STATUS == 0)
                                    {
                                        AudioPlayer.PlayOneShotAudio(thisSource, clip_Letter1);
                                    }
                                    if (isSingleLinerender)
                                    {
                                        // Single-line mode adds the point as a new vertex instead
                                        // of revealing a piece.
                                        lineDraw[currentLine].SetVertexCount(pointsList.Count);
                                        lineDraw[currentLine].SetPosition(pointsList.Count - 1, pointsList[pointsList.Count - 1]);

                                    }
                                    else
                                    {
                                        if (pointsList.Count > 0)
                                        {
                                            // LetterIndex moves to the next expected point before
                                            // createLine reveals the piece for this step.
                                            LetterIndex++;
                                            if (pointsList.Count == 1)
                                            {
                                                createLine(mousePos, LetterIndex);
                                            }
                                            else
                                            {
                                                createLine(mousePos, LetterIndex);
                                                // On the last stroke, an exact match ends the letter
                                                // here and places the marker at the touch first. An
                                                // 11-point final stroke matches once PointListCnt
                                                // jumps to 11.
                                                if (currentLine == TotalLines - 1 && PointListCnt == lineC[currentLine].Count)
                                                {
                                                    isMousePressed = false;
                                                    StopHandAnimation();
                                                        if (!Mvobj.activeSelf)
                                                        {
                                                            Mvobj.SetActive(true);
                                                        }
                                                        Mvobj.transform.localPosition = new Vector3(mousePos.x, mousePos.y, Mvobj.transform.localPosition.z);
                                                    if (PointListCnt == lineC[currentLine].Count && currentLine <= TotalLines)
                                                    {
                                                        currentLine++;
                                                        canvasIndex = 0;

                                                        LetterIndex = 0;
                                                        PointListCnt = 0;
                                                        if (!isSmallLetter)
                                                        {
                                                            if (LetterChar == "D" && currentLine > 0)
                                                            {
                                                                shapeStep = 2;
                                                            }
                                                        }

                                                        isMousePressed = false;

                                                        LineCompleted = true;
                                                        SWD_count = 0;
                                                        int rCounter = UnityEngine.Random.Range(0, 2);
                                                        if (rCounter == 0)
                                                        {
                                                            if (currentLine == TotalLines)
                                                            {
                                                                if (Constants.SOUND_STATUS == 0)
                                                                {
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
                                                        else if (rCounter == 1)
                                                        {
                                                            if (currentLine == TotalLines)
                                                            {
                                                                if (Constants.SOUND_STATUS == 0)
                                                                {
                                                                    AudioPlayer.PlayOneShotAudio(thisSource, FC1);
                                                                }
                                                            }
                                                            else
                                                            {
                                                                if (Constants.SOUND_STATUS == 0)
                                                                {
                                                                    AudioPlayer.PlayOneShotAudio(thisSource, HC1);
                                                                }
                                                            }
                                                        }
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // Each accepted point hides the hint and moves the marker to
                                    // the touch, keeping the marker's z.
                                    StopHandAnimation();
                                    if (!Mvobj.activeSelf)
                                    {
                                        Mvobj.SetActive(true);
                                    }
                                        Mvobj.transform.localPosition = new Vector3(mousePos.x, mousePos.y, Mvobj.transform.localPosition.z);
                                    
                                }


                                    // General completion test: PointListCnt of at least size - 1,
                                    // as worked out above.
                                    if (PointListCnt >= (lineC[currentLine].Count - 1) && currentLine <= TotalLines)
                                    {
                                        currentLine++;
                                        canvasIndex = 0;
                                        LetterIndex = 0;
                                        PointListCnt = 0;
                                        if (!isSmallLetter)
                                        {
                                            if (LetterChar == "D" && currentLine > 0)
                                            {
                                                shapeStep = 2;
                                            }
                                        }

                                        isMousePressed = false;

                                        LineCompleted = true;
                                        SWD_count = 0;
                                        int rCounter = UnityEngine.Random.Range(0, 2);
                                        if (rCounter == 0)
                                        {
                                            if (currentLine == TotalLines)
                                            {
                                                if (Constants.SOUND_STATUS == 0)
                                                {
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
                                        else if (rCounter == 1)
                                        {
                                            if (currentLine == TotalLines)
                                            {
                                                if (Constants.SOUND_STATUS == 0)
                                                {
                                                    AudioPlayer.PlayOneShotAudio(thisSource, FC1);
                                                }
                                            }
                                            else
                                            {
                                                if (Constants.SOUND_STATUS == 0)
                                                {
                                                    AudioPlayer.PlayOneShotAudio(thisSource, HC1);
                                                }
                                            }
                                        }
                                        break;
                                    }
                              }
                            // Stored after each accepted point for the gap test.
                            lastPointIndex = LetterIndex;
                            if (!isLineDestroy) {
                                // True for O in either case and for Q in upper case only, since &&
                                // binds tighter than ||. On stroke 0, once LetterIndex reaches the
                                // stroke's size, the first point is appended again and the stroke
                                // ends.
                                if (LetterChar == "O" || LetterChar == "Q" && !isSmallLetter)
                                {
                                    if (LetterIndex == (lineC[currentLine].Count)  && currentLine == 0)
                                    {
                                        pointsList.Add(lineC[currentLine][0]);
                                        if (isSingleLinerender)
                                        {
                                            lineDraw[currentLine].SetVertexCount(pointsList.Count);
                                            lineDraw[currentLine].SetPosition(pointsList.Count - 1, pointsList[pointsList.Count - 1]);
                                        }
                                        else
                                        {
                                            if (pointsList.Count > 1)
                                            {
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
                                        int rCounter = UnityEngine.Random.Range(0, 2);
                                        if (rCounter == 0)
                                        {
                                            if (currentLine == TotalLines)
                                            {
                                                if (Constants.SOUND_STATUS == 0)
                                                {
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
                                        else if (rCounter == 1)
                                        {
                                            if (currentLine == TotalLines)
                                            {
                                                if (Constants.SOUND_STATUS == 0)
                                                {
                                                    AudioPlayer.PlayOneShotAudio(thisSource, FC1);
                                                }
                                            }
                                            else
                                            {
                                                if (Constants.SOUND_STATUS == 0)
                                                {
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
        }
        else if (isMouseRelease)
        {
            // Clears the flag once the finger is no longer pressing.
            isMouseRelease = false;
        }
    }

    /// <summary>
    /// Square pattern sprite, loaded in Start and swapped into some mask pieces.
    /// </summary>
    Sprite sqr;
    int traceState;
    /// <summary>
    /// Next expected point for DrawLineContinue. Update also centres the start box on it when
    /// IsAllowStopBtwn is on.
    /// </summary>
    int LetterIndex;
    /// <summary>
    /// Completion counter for DrawLineContinue, derived from pointsList's count and reset when a
    /// stroke ends.
    /// </summary>
    int PointListCnt;
    /// <summary>
    /// Pattern index chosen in ManagePattern.
    /// </summary>
    int ColorElement;
    /// <summary>
    /// Standard drawing mode: a touch may match any point of the current stroke within ±1 unit, and
    /// each new point must sit next to the previously accepted one. The line width is 0.75.
    /// </summary>
    void drawLine(Vector2 touchPosition) {
        // Creates the stroke's line object on the first move of each stroke; a lineObjects count
        // no higher than currentLine means this stroke has none yet.
        if (lineObjects.Count <= currentLine) {
            GameObject goLine = new GameObject();
            LineRenderer strokeLine = goLine.AddComponent<LineRenderer>();
            Material ColorMat = new Material(MeetShader);
            ColorMat.mainTexture = Squaretexture;
            ColorMat.name = "n" + currentLine;
            if (isSingleLinerender)
            {
                ColorMat.SetTextureScale("_MainTex", new Vector2(lineC[currentLine].Count / 4, 1));
            }
            else
            {
                ColorMat.SetTextureScale("_MainTex", new Vector2(1, 1));

            }
            strokeLine.material = ColorMat;
            strokeLine.SetVertexCount(0);
            strokeLine.SetWidth(0.75f, 0.75f);
            if (basedOn != BasedOn.Bezier)
            {
                strokeLine.SetColors(Color.blue, Color.blue);
            }
            strokeLine.useWorldSpace = true;
            lineDraw.Add(strokeLine);
            pointsList = new List<Vector3>();
            goLine.name = "g" + currentLine;
            goLine.transform.SetParent(mainObj.transform);
            lineObjects.Add(goLine);
        }

        if (isMousePressed) {
            if (currentLine < TotalLines) {
                mousePos = Camera.main.ScreenToWorldPoint(touchPosition);
                mousePos.z = 0;
                //Find a point in next line
                for (int i = 0; i < lineC[currentLine].Count; i++) {
                    // Tests every point, so one move can accept several neighbours. Example: the
                    // touch covers points 3, 4 and 5, and 3 is already accepted. Point 4 is added
                    // with a gap of 1, then point 5 with a gap of 1 from 4.
                    float xMin = lineC[currentLine][i].x - 1f;
                    float xMax = lineC[currentLine][i].x + 1f;
                    float yMin = lineC[currentLine][i].y - 1f;
                    float yMax = lineC[currentLine][i].y + 1f;
                    if (isInRange(mousePos.x, xMin, xMax) && isInRange(mousePos.y, yMin, yMax)) {
                        Vector3 v = lineC[currentLine][i];
                        if (!pointsList.Contains(v))
                        {
                            pointsList.Add(v);

                            // A gap of more than one index is a skipped point. Example: the last
                            // point was 3 and the touch reaches 5 first. The stroke is dropped and
                            // its points cleared, and the release then resets it through
                            // traceLine's reset branch.
                            if (Mathf.Abs(lastPointIndex - i) > 1 )
                            {
                                isLineDestroy = true;
                                isMouseRelease = true;
                                isMousePressed = false;
                                traceState = 0;
                                if (pointsList != null)
                                {
                                    pointsList.Clear();
                                }
                            }
                            else
                            {
                                if (lineDraw != null)
                                {
                                    if (traceState == 0)
                                    {
                                        traceState = 1;
                                    }
                                    if (isSingleLinerender)
                                    {
                                        lineDraw[currentLine].SetVertexCount(pointsList.Count);
                                        lineDraw[currentLine].SetPosition(pointsList.Count - 1, pointsList[pointsList.Count - 1]);
                                    }
                                    else
                                    {
                                        // The first point only starts the stroke; pieces appear
                                        // from the second accepted point on.
                                        if (pointsList.Count > 1)
                                        {
                                            createLine(mousePos, LetterIndex);
                                        }
                                    }
                                    // Each accepted point hides the hint and moves the marker to
                                    // the touch, keeping the marker's z.
                                    StopHandAnimation();
                                    if (!Mvobj.activeSelf)
                                    {
                                        Mvobj.SetActive(true);
                                    }
                                    Mvobj.transform.localPosition = new Vector3(mousePos.x, mousePos.y, Mvobj.transform.localPosition.z);
                                }
                                // The stroke is complete only when every one of its points has
                                // been accepted.
                                if (pointsList.Count == lineC[currentLine].Count && currentLine < TotalLines)
                                {
                                    currentLine++;
                                    canvasIndex = 0;
                                    LetterIndex = 0;
                                    PointListCnt = 0;
                                    if (!isSmallLetter)
                                    {
                                        if (LetterChar == "D" && currentLine > 0)
                                        {
                                            shapeStep = 2;
                                        }
                                    }

                                    isMousePressed = false;

                                    LineCompleted = true;
                                    SWD_count = 0;
                                    int rCounter = UnityEngine.Random.Range(0, 2);
                                    if (rCounter == 0)
                                    {
                                        if (currentLine == TotalLines)
                                        {
                                            if (Constants.SOUND_STATUS == 0)
                                            {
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
                                    else if (rCounter == 1)
                                    {
                                        if (currentLine == TotalLines)
                                        {
                                            if (Constants.SOUND_STATUS == 0)
                                            {
                                                AudioPlayer.PlayOneShotAudio(thisSource, FC1);
                                            }
                                        }
                                        else
                                        {
                                            if (Constants.SOUND_STATUS == 0)
                                            {
                                                AudioPlayer.PlayOneShotAudio(thisSource, HC1);
                                            }
                                        }
                                    }
                                    break;
                                }
                            }
                            // Stored after each matched point so that the next match is tested
                            // against it.
                            lastPointIndex = i;
                            if (!isLineDestroy)
                            {
                                // True for O in either case and for upper-case Q. On stroke 0,
                                // reaching the second-to-last point appends the first point and
                                // ends the stroke early. The cheer is picked before currentLine
                                // advances, so currentLine equals 0 and an HC clip plays.
                                if (LetterChar == "O" || LetterChar == "Q" && !isSmallLetter)
                                {
                                    if (i == (lineC[currentLine].Count - 2) && currentLine == 0)
                                    {
                                        pointsList.Add(lineC[currentLine][0]);
                                        if (isSingleLinerender)
                                        {
                                            lineDraw[currentLine].SetVertexCount(pointsList.Count);
                                            lineDraw[currentLine].SetPosition(pointsList.Count - 1, pointsList[pointsList.Count - 1]);
                                        }
                                        else
                                        {
                                            if (pointsList.Count > 1)
                                            {
                                                createLine(mousePos, LetterIndex);
                                            }
                                        }
                                        int rCounter = UnityEngine.Random.Range(0, 2);
                                        if (rCounter == 0)
                                        {
                                            if (currentLine == TotalLines)
                                            {
                                                if (Constants.SOUND_STATUS == 0)
                                                {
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
                                        else if (rCounter == 1)
                                        {
                                            if (currentLine == TotalLines)
                                            {
                                                if (Constants.SOUND_STATUS == 0)
                                                {
                                                    AudioPlayer.PlayOneShotAudio(thisSource, FC1);
                                                }
                                            }
                                            else
                                            {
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
        }
        else if (isMouseRelease)
        {
            // After a dropped stroke, lineObjects and lineDraw are set to null. The next touch goes
            // through OnNext or a fresh list before drawing again.
            lineObjects = null;
            // Also drops the references to the per-stroke line renderers.
            lineDraw = null;
            if (pointsList != null)
            {
                pointsList.Clear();

            }
            isMouseRelease = false;
        }
    }

    float FindAngle(Vector3 StartPoint, Vector3 Endpoint) {
        // Degrees counter-clockwise from +x, between -180 and 180. Example: from (0,0) to (1,1)
        // gives 45, to (-1,0) gives 180.
        Vector3 dirct = Endpoint - StartPoint;
        return Mathf.Atan2(dirct.y, dirct.x) * Mathf.Rad2Deg;
    }
    void PlayTracingAudio() {
        if (Constants.SOUND_STATUS == 0)
        {
            // Plays trace1 to trace10 in turn, indexed by TraceAudioCnt, and wraps to the first
            // after the tenth.
            if (TraceAudioCnt == 0)
            {
                AudioPlayer.PlayOneShotAudio(thisSource,trace1);
            }
            else if (TraceAudioCnt == 1)
            {
                AudioPlayer.PlayOneShotAudio(thisSource,trace2);
            }
            else if (TraceAudioCnt == 2)
            {
                AudioPlayer.PlayOneShotAudio(thisSource,trace3);
            }
            else if (TraceAudioCnt == 3)
            {
                AudioPlayer.PlayOneShotAudio(thisSource,trace4);
            }
            else if (TraceAudioCnt == 4)
            {
                AudioPlayer.PlayOneShotAudio(thisSource,trace5);
            }
            else if (TraceAudioCnt == 5)
            {
                AudioPlayer.PlayOneShotAudio(thisSource,trace6);
            }
            else if (TraceAudioCnt == 6)
            {
                AudioPlayer.PlayOneShotAudio(thisSource,trace7);
            }
            else if (TraceAudioCnt == 7)
            {
                AudioPlayer.PlayOneShotAudio(thisSource,trace8);
            }
            else if (TraceAudioCnt == 8)
            {
                AudioPlayer.PlayOneShotAudio(thisSource,trace9);
            }
            else if (TraceAudioCnt == 9)
            {
                AudioPlayer.PlayOneShotAudio(thisSource,trace10);
            }
            TraceAudioCnt++;
            if (TraceAudioCnt > 9)
            {
                TraceAudioCnt = 0;
            }
            // Near the end of a stroke traceLast plays as well: with 20 points it plays from
            // canvasIndex 17 on, since 17 + 3 reaches 20.
            if (lineC[currentLine].Count <= canvasIndex + 3)
            {
                AudioPlayer.PlayOneShotAudio(thisSource,traceLast);
            }
        }
    }

    /// <summary>
    /// Reveals the mask piece for the current canvasIndex. Only indices divisible by shapeStep
    /// have pieces (2 gives 0, 2, 4, …), and canvasIndex advances on every call.
    /// </summary>
    void createLine(Vector3 mousePos, int index) {
        if (canvasIndex % shapeStep == 0)
        {
            L_Name = "l_" + currentLine + "_" + canvasIndex;
            // A missing piece, whether destroyed or never made, is skipped; canvasIndex still
            // advances.
            if (transform.FindChild("LetterPanel/" + L_Name))
            {
                Vector3 pos = transform.FindChild("LetterPanel/" + L_Name).localPosition;
                // With the model shown, the traced piece is destroyed. Otherwise it is shown at z
                // 0 and adjusted by ShowModelSet.
                if (Constants.IsShowModel)
                {
                    Destroy(transform.FindChild("LetterPanel/" + L_Name).gameObject);
                }
                else
                {
                    Transform piece = transform.FindChild("LetterPanel/" + L_Name);
                    piece.gameObject.SetActive(true);
                    piece.localPosition = new Vector3(piece.localPosition.x, piece.localPosition.y, 0);
                    ShowModelSet(piece, canvasIndex);
                }

                // Each revealed piece plays one of the cycling tracing sounds.
                PlayTracingAudio();
                // A single Trace particle follows the latest piece at z -3. It is spawned once per
                // stroke and moved afterwards; the resets and stroke changes destroy it.
                if (transform.FindChild("LetterPanel/Trace") == null)
                {
                    GameObject trace = StackManager.SpawnObjectFromResource("Particles", "tracing", true);
                    trace.name = "Trace";
                    trace.transform.SetParent(transform.FindChild("LetterPanel"));
                    trace.transform.localScale = Vector3.one;
                    trace.transform.localPosition = new Vector3(pos.x, pos.y, -3);
                }
                else
                {
                    GameObject trace = transform.FindChild("LetterPanel/Trace").gameObject;
                    trace.transform.localPosition = new Vector3(pos.x, pos.y, -3);
                }


                // Clears the dots that the revealed piece covers, passing the piece's position
                // within the panel.
                chkDotExistNew(pos);
            }
            
        }
            canvasIndex++;
    }

    void ShowModelSet(Transform trans, int Index_id) {
        // Called only when the model is off, for pieces being revealed. It resizes, rotates,
        // re-sprites or moves specific pieces by case, stroke and piece index, so any change to
        // shapeStep or to the subdivision changes which pieces these indices hit.
        Vector2 pos = trans.GetComponent<RectTransform>().anchoredPosition;
        if (!isSmallLetter)
        {
            if (currentLine == 0)
            {
                if (LetterChar == "D")
                {
                    if (Index_id == 0 || Index_id == 2 || Index_id == 24 || Index_id == 26)
                    {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(1.45f, 2f);
                        trans.GetComponent<Image>().sprite = sqr;
                        if (Index_id == 26)
                        {
                            trans.GetComponent<RectTransform>().anchoredPosition = new Vector2(-2.4f, pos.y);
                        }
                    }
                }
                else if (LetterChar == "F" || LetterChar == "E" || LetterChar == "B")
                {
                    // Indices 10 to 18 fall in the range (9, 18]; only the even ones have pieces.
                    if (Index_id == 0 || Index_id == 2 || Index_id == 24 || Index_id == 26 || (Index_id <= 18 && Index_id > 9))
                    {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(1.5f, 2f);
                        trans.rotation = Quaternion.Euler(0, 0, 0);
                        trans.GetComponent<Image>().sprite = sqr;
                    }
                }
                else if (LetterChar == "G")
                {
                    if (Index_id == 56)
                    {
                        trans.localScale = new Vector3(0.75f, 0.75f, 0f);
                    }
                }
                else if (LetterChar == "H")
                {
                    if (Index_id <= 18 && Index_id > 9)
                    {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(1.4f, 2f);
                        trans.rotation = Quaternion.Euler(0, 0, 0);
                    }
                }
                else if (LetterChar == "I")
                {
                    if (Index_id == 0 || Index_id == 22)
                    {
                        trans.localScale = new Vector3(0.45f, 0.3f, 0);
                    }
                    else if (Index_id == 20)
                    {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(2f, 2f);
                        trans.rotation = Quaternion.Euler(0, 0, 0);
                        trans.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -2.1f);
                    }
                }
                else if (LetterChar == "K")
                {
                    if (Index_id <= 20 && Index_id > 9)
                    {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(1.42f, 2f);
                        trans.rotation = Quaternion.Euler(0, 0, 0);
                    }
                }
                else if (LetterChar == "L")
                {
                    if (Index_id <= 26 && Index_id > 20)
                    {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(1.4f, 1f);
                        trans.GetComponent<Image>().sprite = sqr;
                    }
                    else if (Index_id == 20)
                    {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(4f, 2f);
                    }
                }
                else if (LetterChar == "P" || LetterChar == "R")
                {
                    if (Index_id == 0 || Index_id == 2 || (Index_id <= 18 && Index_id > 9))
                    {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(1.5f, 2f);
                        trans.rotation = Quaternion.Euler(0, 0, 0);
                    }
                }
                else if (LetterChar == "Q")
                {
                    if (Index_id <= 54 && Index_id > 44)
                    {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(1.5f, 1.55f);
                        trans.rotation = Quaternion.Euler(0, 0, 0);
                    }
                }
                else if (LetterChar == "T")
                {
                    if (Index_id == 0)
                    {
                        // A scale of zero hides the piece while leaving it active.
                        trans.localScale = Vector3.zero;
                    }
                    else if(Index_id == 2)
                    {
                        trans.GetComponent<Image>().sprite = sqr;
                    }
                }
                else if (LetterChar == "X")
                {
                    if (Index_id <= 18 && Index_id > 8)
                    {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(2.5f, 1.45f);
                    }
                }
                else if (LetterChar == "Y")
                {
                    if (Index_id == 12 || Index_id == 14)
                    {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(2, 1.34f);
                        trans.rotation = Quaternion.Euler(0, 0, 304);
                        trans.GetComponent<Image>().sprite = sqr;
                    }
                }
                else if (LetterChar == "Z")
                {
                    trans.GetComponent<RectTransform>().sizeDelta = new Vector2(2.5f, 1.45f);
                }
            }
            else if (currentLine == 1)
            {
                if (LetterChar == "B")
                {
                    if (Index_id == 2)
                    {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(3.5f, 2f);
                    }
                    else if (Index_id == 20)
                    {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(2.5f, 1.5f);
                        trans.rotation = Quaternion.Euler(0, 0, 0);
                    }
                }
                else if (LetterChar == "D" || LetterChar == "E")
                {
                    if (Index_id == 0)
                    {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(3.6f, 2f);
                    }
                }
                else if (LetterChar == "G")
                {
                    if (Index_id == 0)
                    {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(2.5f, 3.5f);
                    }
                }
                else if (LetterChar == "H")
                {
                    if (Index_id <= 18 && Index_id > 9)
                    {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(1.4f, 2f);
                        trans.rotation = Quaternion.Euler(0, 0, 0);
                    }
                }
                else if (LetterChar == "K")
                {
                    if (Index_id == 14 || Index_id == 16)
                    {
                        // A zero sizeDelta hides these two pieces without deactivating them.
                        trans.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
                    }
                    else if (Index_id == 12)
                    {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(4.5f, 1.95f);
                        trans.rotation = Quaternion.Euler(0, 0, 50);
                        trans.GetComponent<RectTransform>().anchoredPosition = new Vector2(-0.55f, 0.8f);
                    }
                }
                else if (LetterChar == "P")
                {
                    if (Index_id == 2 || Index_id == 34)
                    {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(3.5f, 2f);
                    }
                }
                else if (LetterChar == "Q")
                {
                    trans.GetComponent<RectTransform>().sizeDelta = new Vector2(2.5f, 3f);
                }
                else if (LetterChar == "R")
                {
                    if (Index_id == 2)
                    {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(3.5f, 2f);
                    }
                    else if (Index_id == 24 || Index_id == 26)
                    {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(0f, 0f);
                    }
                    else if (Index_id <= 34 && Index_id > 28)
                    {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(2.5f, 1.75f);
                        trans.rotation = Quaternion.Euler(0, 0, 0);
                    }
                }
                else if (LetterChar == "Y")
                {
                    if (Index_id == 14 || Index_id == 16)
                    {
                        trans.rotation = Quaternion.Euler(0, 0, 0);
                        if (Index_id == 16)
                        {
                            trans.localScale = new Vector3(0.75f, 0.81f, 1f);
                        }
                    }
                }
                else if (LetterChar == "Z")
                {
                    trans.GetComponent<RectTransform>().sizeDelta = new Vector2(2.5f, 1.45f);
                }
            }
            else if (currentLine == 2)
            {
                if (LetterChar == "B")
                {
                    if (Index_id == 14)
                    {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(2.5f, 3.5f);
                    }
                    else if (Index_id == 36)
                    {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(3.5f, 2f);
                    }
                }
                else if (LetterChar == "F")
                {
                    if (Index_id == 0)
                    {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(3.5f, 2f);
                    }
                }
                else if (LetterChar == "H")
                {
                    if (Index_id == 2)
                    {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(3.5f, 2f);
                    }
                }
                else if (LetterChar == "R" || LetterChar == "Y")
                {
                    if (Index_id == 2)
                    {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(2.5f, 2.5f);
                    }
                }
            }
            else if (currentLine == 3)
            {
                if (LetterChar == "E")
                {
                    if (Index_id == 0)
                    {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(4.5f, 2f);
                    }
                }
            }
        }
        else
        {
            if (currentLine == 0)
            {
                if (LetterChar == "A")
                {
                    if (Index_id == 0)
                    {
                        // Lower-case A moves its first, second and last pieces to fixed anchored
                        // positions and hides pieces 46 and 48 by scaling them to zero.
                        trans.GetComponent<RectTransform>().anchoredPosition = new Vector2(2.2f, 1.9f);
                        
                    }
                    else if (Index_id == 2)
                    {
                        trans.GetComponent<RectTransform>().anchoredPosition = new Vector2(1.53f, pos.y);
                        
                    }
                    else if (Index_id == 50)
                    {
                        trans.GetComponent<RectTransform>().anchoredPosition = new Vector2(2.1f, -1.9f);
                    }
                    else if (Index_id == 46 || Index_id == 48)
                    {
                        trans.localScale = Vector3.zero;
                    }
                }
                else if (LetterChar == "B" || LetterChar == "H" || LetterChar == "K" || LetterChar == "P")
                {
                    trans.GetComponent<RectTransform>().sizeDelta = new Vector2(2.5f, 1.5f);
                }
                else if (LetterChar == "D")
                {
                    if (Index_id == 0 || Index_id == 36)
                    {
                        trans.localScale = Vector3.zero;
                    }
                    else if (Index_id == 2)
                    {
                        trans.GetComponent<RectTransform>().anchoredPosition = new Vector2(1.2f,0.5f);
                        trans.rotation = Quaternion.Euler(0, 0, 300);
                    }
                    else if (Index_id == 38)
                    {
                        trans.GetComponent<RectTransform>().anchoredPosition = new Vector2(1.0f, -2.44f);
                        trans.rotation = Quaternion.Euler(0, 0, 235);
                    }
                }
                else if (LetterChar == "E")
                {
                    if (Index_id == 0 || Index_id == 14 || Index_id == 16  )
                    {
                        if (Index_id == 0)
                        {
                            trans.GetComponent<RectTransform>().sizeDelta = new Vector2(1.75f, 1.5f);
                            trans.GetComponent<RectTransform>().anchoredPosition = new Vector2(-1.5f, -0.03f);
                        }
                        else {
                            trans.GetComponent<RectTransform>().sizeDelta = new Vector2(2.5f, 1.7f);
                        }
                    }
                }
                else if (LetterChar == "F")
                {
                    if (Index_id >= 6 && Index_id <= 16)
                    {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(2.5f, 1.3f);
                    }
                }
                else if (LetterChar == "G")
                {
                    if (Index_id == 0)
                    {
                        trans.localScale = Vector3.zero;
                    }
                    else if (Index_id == 2)
                    {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(3f, 1.6f);
                        trans.GetComponent<RectTransform>().anchoredPosition = new Vector2(1.12f, 2.52f);
                        trans.rotation = Quaternion.Euler(0, 0, 300);
                    }
                    else if (Index_id == 32)
                    {
                        trans.GetComponent<RectTransform>().anchoredPosition = new Vector2(0.8f, -0.8f);
                        trans.rotation = Quaternion.Euler(0, 0, 225);
                    }
                }
                else if (LetterChar == "Q")
                {
                    if (Index_id == 0)
                    {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(2f, 1f);
                        trans.GetComponent<RectTransform>().anchoredPosition = new Vector2(0.8f, 2.79f);
                        trans.rotation = Quaternion.Euler(0, 0, 315);
                    }
                    else if (Index_id == 32)
                    {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(2f, 1f);
                        trans.GetComponent<RectTransform>().anchoredPosition = new Vector2(0.8f, -0.8f);
                        trans.rotation = Quaternion.Euler(0, 0, 45);
                    }
                }
                else if (LetterChar == "S")
                {
                    trans.GetComponent<RectTransform>().sizeDelta = new Vector2(2.5f, 2.5f);
                }
                else if (LetterChar == "T")
                {
                    if (Index_id >= 2 && Index_id <= 8)
                    {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(1.5f, 2f);
                    }
                }
                else if (LetterChar == "U")
                {
                    if (Index_id == 36 || Index_id == 38)
                    {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(2.5f, 1.5f);
                        if (Index_id == 36)
                        {
                            trans.rotation = Quaternion.Euler(0, 0, 45);
                        }
                        else if (Index_id == 38)
                        {
                            trans.rotation = Quaternion.Euler(0, 0, 55);
                            trans.GetComponent<RectTransform>().anchoredPosition = new Vector2(1.40f, -1.9f);
                        }
                    }
                }
                else if (LetterChar == "X")
                {
                    if (Index_id >= 8 && Index_id <= 14)
                    {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(1.75f, 2.5f);
                        trans.rotation = Quaternion.Euler(0, 0, 35);
                    }
                    else if (Index_id == 6)
                    {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(2.3f, 2f);
                        trans.GetComponent<RectTransform>().anchoredPosition = new Vector2(-0.83f, 1.28f);
                    }
                }
                else if (LetterChar == "Y")
                {
                    if (Index_id == 10)
                    {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(2, 2f);
                    }
                    else if (Index_id == 12)
                    {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(1.7f, 2f);
                    }
                    else if (Index_id == 14)
                    {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 0);
                    }
                }
            }
            else if (currentLine == 1)
            {
                if (LetterChar == "B")
                {
                    if (Index_id == 0)
                    {
                        trans.GetComponent<RectTransform>().anchoredPosition = new Vector2(-1f, 0.35f);
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(2.5f,3f);
                    }
                    else if (Index_id == 34)
                    {
                        trans.GetComponent<RectTransform>().anchoredPosition = new Vector2(-1.3f, -2.25f);
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(3.5f, 2.5f);
                    }
                }
                else if (LetterChar == "H" )
                {
                    if (Index_id == 0 || Index_id == 2)
                    {
                        trans.localScale = new Vector3(0.75f, 0.75f, 1);
                    }
                }
                else if (LetterChar == "K")
                {
                    if (Index_id == 8 || Index_id == 10)
                    {
                        trans.GetComponent<RectTransform>().anchoredPosition = new Vector2(pos.x, -0.33f);
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(1.5f, 4f);
                        trans.rotation = Quaternion.Euler(0, 0, 315);
                    }
                }
                else if (LetterChar == "P")
                {
                    if (Index_id == 0 || Index_id == 32)
                    {
                        trans.GetComponent<RectTransform>().anchoredPosition = new Vector2(-1.2f, pos.y);
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(2.5f, 3f);
                        trans.rotation = Quaternion.Euler(0, 0, 0);
                        trans.transform.localScale = new Vector3(0.75f, 1f, 1);
                    }
                }
                else if (LetterChar == "X")
                {
                    if (Index_id == 14)
                    {
                        trans.GetComponent<RectTransform>().sizeDelta = new Vector2(5, 5);
                    }
                }
            }
            else if (currentLine == 2)
            {
                if (LetterChar == "K")
                {
                    if (Index_id == 0)
                    {
                        trans.localScale = new Vector3(0.75f, 0.75f, 1);
                    }
                }
            }
        }
    }

    public void chkDotExistNew(Vector3 pos)
    {
        // Lower-case M and W panels sit 1 and 0.7 to the right, so the piece position is moved by
        // the same amount before it is compared with dots.
        if (LetterChar == "M" || LetterChar == "W")
        {
            if (isSmallLetter)
            {
                if (LetterChar == "W")
                {
                    pos.x = pos.x + 0.7f;
                }
                else {
                    pos.x = pos.x + 1f;
                }
            }
        }
        float xMin; float xMax; float yMin; float yMax;
        // The match box has a half-size of 0.85 for M on narrow screens and 0.55 otherwise.
        // Example: a piece at (1, 2) matches dots with x in [0.45, 1.55] and y in [1.45, 2.55].
        if (aspectRatio < 1.5)
        {
            if (LetterChar == "m" || LetterChar == "M")
            {
                xMin = pos.x - 0.85f;
                xMax = pos.x + 0.85f;
                yMin = pos.y - 0.85f;
                yMax = pos.y + 0.85f;
            }
            else {
                xMin = pos.x - 0.55f;
                xMax = pos.x + 0.55f;
                yMin = pos.y - 0.55f;
                yMax = pos.y + 0.55f;
            }
        }
        else {
            xMin = pos.x - 0.55f;
            xMax = pos.x + 0.55f;
            yMin = pos.y - 0.55f;
            yMax = pos.y + 0.55f;
        }
        
        if (transform.FindChild("LineP_" + (currentLine + 1)))
        {
            Transform dotsParent = transform.FindChild("LineP_" + (currentLine + 1));
            
            // When a dot matches, it and every earlier dot of the stroke are destroyed, so skipped
            // dots disappear too; target_End is kept when the model is off. Destroy waits for the
            // end of the frame, so indices and childCount stay stable inside this loop.
            for (int i = 0; i < dotsParent.childCount; i++)
            {
                if (isInRange(dotsParent.GetChild(i).localPosition.x, xMin, xMax))
                {
                    if (isInRange(dotsParent.GetChild(i).localPosition.y, yMin, yMax))
                    {
                        if (Constants.IsShowModel)
                        {
                            Destroy(dotsParent.GetChild(i).gameObject);
                        }
                        else
                        {
                            if (dotsParent.GetChild(i).name != "target_End")
                            {
                                Destroy(dotsParent.GetChild(i).gameObject);
                            }
                        }
                        if (i < dotsParent.childCount)
                        {
                            if (!Constants.IsShowModel)
                            {
                                if (dotsParent.GetChild(i).name != "target_End")
                                {
                                    // The following dot is hidden by scaling it to zero.
                                    dotsParent.GetChild(i + 1).transform.localScale = Vector3.zero;
                                }
                            }
                        }

                        for (int k = 0; k <= i; k++)
                        {
                            if (Constants.IsShowModel)
                            {
                                Destroy(dotsParent.GetChild(k).gameObject);
                            }
                            else
                            {
                                if (dotsParent.GetChild(k).name != "target_End")
                                {
                                    Destroy(dotsParent.GetChild(k).gameObject);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    void SetEndTarget() {
        // Runs after currentLine++, so it finishes stroke currentLine - 1, whose dot parent is
        // LineP_currentLine. Destroy is deferred, so this lookup still works if the parent was
        // destroyed earlier in the same frame.
        Transform dotsParent = transform.FindChild("LineP_" + currentLine);
        if (dotsParent.FindChild("target_End") != null)
        {
            GameObject ItWan = (GameObject)Instantiate(Resources.Load("MaskImage"));
            // Named after the finished stroke, matching the names that BackToHome and traceLine
            // search for.
            ItWan.name = "SWD_" + (currentLine - 1) + "_" + SWD_count;
            ItWan.transform.SetParent(transform.FindChild("LetterPanel").transform);
            ItWan.transform.localScale = new Vector3(1, 1, 1);
            ItWan.GetComponent<RectTransform>().sizeDelta = new Vector2(2f, 2f);
            Vector3 trgpos = dotsParent.FindChild("target_End").localPosition;
            Destroy(dotsParent.FindChild("target_End").gameObject);

            if (LetterChar == "W" && isSmallLetter)
            {
                ItWan.transform.localPosition = new Vector3(trgpos.x - 0.7f, trgpos.y, 0);
            }
            else
            {
                ItWan.transform.localPosition = new Vector3(trgpos.x, trgpos.y, 0);
                if (!isSmallLetter)
                {
                    if (currentLine - 1 == 0)
                    {
                        if (LetterChar == "B" || LetterChar == "D" || LetterChar == "E" || LetterChar == "F" || LetterChar == "G" || LetterChar == "H" || LetterChar == "I" || LetterChar == "K" || LetterChar == "L" || LetterChar == "N" || LetterChar == "P" || LetterChar == "R" || LetterChar == "T" || LetterChar == "V" || LetterChar == "Y")
                        {
                            ItWan.GetComponent<RectTransform>().sizeDelta = new Vector2(1.1f, 2f);
                            if (LetterChar == "I")
                            {
                                ItWan.GetComponent<RectTransform>().sizeDelta = new Vector2(2f, 2f);
                                ItWan.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -1.81f);
                            }
                            else if (LetterChar == "Y")
                            {
                                ItWan.GetComponent<RectTransform>().sizeDelta = new Vector2(1.1f, 0.5f);
                            }
                        }
                        else if (LetterChar == "A")
                        {
                            ItWan.GetComponent<RectTransform>().sizeDelta = new Vector2(1.1f, 2f);
                        }
                        else if (LetterChar == "Z")
                        {
                            ItWan.GetComponent<RectTransform>().sizeDelta = new Vector2(2, 1.1f);
                        }
                    }
                    else if (currentLine - 1 == 1)
                    {
                        if (LetterChar == "A")
                        {
                            ItWan.GetComponent<RectTransform>().sizeDelta = new Vector2(1.1f, 2f);
                        }
                        else if (LetterChar == "B")
                        {
                            ItWan.GetComponent<RectTransform>().sizeDelta = new Vector2(1, 1f);
                        }
                        else if (LetterChar == "H")
                        {
                            ItWan.GetComponent<RectTransform>().sizeDelta = new Vector2(1.1f, 2f);
                        }
                        else if (LetterChar == "I")
                        {
                            ItWan.GetComponent<RectTransform>().sizeDelta = new Vector2(3.5f, 2f);
                        }
                        else if (LetterChar == "N")
                        {
                            ItWan.GetComponent<RectTransform>().sizeDelta = new Vector2(1.1f, 2f);
                            ItWan.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 30);
                        }
                        else if (LetterChar == "Y")
                        {
                            ItWan.GetComponent<RectTransform>().sizeDelta = new Vector2(1f, 1f);
                        }
                        else if (LetterChar == "Z")
                        {
                            if (SWD_count >= 8)
                            {
                                ItWan.GetComponent<RectTransform>().sizeDelta = new Vector2(1.1f, 2f);
                                ItWan.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, -36);
                            }
                            else
                            {
                                ItWan.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 30);
                                ItWan.GetComponent<RectTransform>().anchoredPosition = new Vector2(-2.6f, -2.8f);
                            }
                        }
                    }
                    else if (currentLine - 1 == 2)
                    {
                        if (LetterChar == "H")
                        {
                            ItWan.GetComponent<RectTransform>().sizeDelta = new Vector2(2.5f, 2f);
                        }
                    }
                }
                else
                {
                    if (currentLine - 1 == 0)
                    {
                        if (LetterChar == "A" || LetterChar == "B" || LetterChar == "D" || LetterChar == "F" || LetterChar == "G" || LetterChar == "H" || LetterChar == "K" || LetterChar == "M" || LetterChar == "N" || LetterChar == "P" || LetterChar == "Q" || LetterChar == "R" || LetterChar == "T" || LetterChar == "V" || LetterChar == "Y")
                        {
                            ItWan.GetComponent<RectTransform>().sizeDelta = new Vector2(1.1f, 2f);
                            if (LetterChar == "A")
                            {
                                ItWan.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, -40);
                            }
                            else if (LetterChar == "D")
                            {
                                ItWan.GetComponent<RectTransform>().anchoredPosition = new Vector2(1.21f, -2.6f);
                                ItWan.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, -40);
                            }
                            else if (LetterChar == "G")
                            {
                                ItWan.GetComponent<RectTransform>().anchoredPosition = new Vector2(0.86f, -1);
                                ItWan.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, -48);
                            }
                            else if (LetterChar == "Q")
                            {
                                ItWan.GetComponent<RectTransform>().anchoredPosition = new Vector2(1f, -0.77f);
                                ItWan.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, -40);
                            }
                            else if (LetterChar == "V")
                            {
                                ItWan.GetComponent<RectTransform>().sizeDelta = new Vector2(1.3f, 2f);
                            }
                            else if (LetterChar == "Y")
                            {
                                ItWan.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 15);
                            }
                        }
                        else if (LetterChar == "E")
                        {
                            ItWan.GetComponent<RectTransform>().sizeDelta = new Vector2(2f, 1.1f);
                            Vector2 anchored = ItWan.GetComponent<RectTransform>().anchoredPosition;
                            ItWan.GetComponent<RectTransform>().anchoredPosition = new Vector2(anchored.x, anchored.y - 0.04f);
                        }
                        else if (LetterChar == "U")
                        {
                            ItWan.GetComponent<RectTransform>().sizeDelta = new Vector2(2f, 1.1f);
                            ItWan.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 60);
                            ItWan.GetComponent<RectTransform>().anchoredPosition = new Vector2(1.6f, -1.8f);
                        }
                        else if (LetterChar == "Z")
                        {
                            ItWan.GetComponent<RectTransform>().sizeDelta = new Vector2(2, 1.3f);
                        }
                    }
                    else if (currentLine - 1 == 1)
                    {
                        if (LetterChar == "B")
                        {
                            ItWan.GetComponent<RectTransform>().sizeDelta = new Vector2(2, 3f);
                        }
                        else if (LetterChar == "K")
                        {
                            ItWan.GetComponent<RectTransform>().anchoredPosition = new Vector2(-0.5f, -0.65f);
                            ItWan.GetComponent<RectTransform>().sizeDelta = new Vector2(1.1f, 4f);
                            ItWan.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, -48);
                        }
                        else if (LetterChar == "Z")
                        {
                            ItWan.GetComponent<RectTransform>().sizeDelta = new Vector2(1.3f, 2);
                            ItWan.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, -30);
                        }
                    }
                }

            }
            SWD_count++;
        }

        Transform letterPanel = transform.FindChild("LetterPanel");
        // Reveals all the finished stroke's pieces at even indices, the only ones that exist with
        // a shapeStep of 2.
        for (int i = 0; i < lineC[currentLine - 1].Count; i = i + 2)
        {
            string shapeName = "l_" + (currentLine - 1) + "_" + i;
            if (letterPanel.FindChild(shapeName))
            { 
                letterPanel.FindChild(shapeName).gameObject.SetActive(true);
            }

        }



        // Removes the finished stroke's dot parent, including any dots that were never reached.
        Destroy((transform.FindChild("LineP_" + currentLine).gameObject));
    }

    /// <summary>
    /// Makes one mask piece between two subdivided points when lineIndex is a multiple of
    /// shapeStep, named l_&lt;stroke&gt;_&lt;lineIndex&gt; to match createLine. It is rotated
    /// along the segment, with per-letter overrides, and hidden until traced when no model is
    /// shown.
    /// </summary>
    void createShapeLetter(int linecount, Vector3 startpoint, Vector3 endpoint) {
        if (lineIndex % shapeStep == 0)
        {

            GameObject ItWan = (GameObject)Instantiate(Resources.Load("MaskImage"));
            ItWan.transform.SetParent(transform.FindChild("LetterPanel"));
            ItWan.name = "l_" + linecount + "_" + (lineIndex);
            // Base scale by letter and case. referancePoint multiplies it at the end: 0.5 with a
            // referancePoint of 1.5 becomes 0.75.
            if (LetterChar == "M" || LetterChar == "W" || (LetterChar == "A" && isSmallLetter) || (LetterChar == "M" && isSmallLetter) || (LetterChar == "W" && isSmallLetter))
            {
                if (isSmallLetter)
                {
                    ItWan.transform.localScale = new Vector3(0.5f, 0.55f, 1f);
                }
                else {
                    ItWan.transform.localScale = new Vector3(0.5f, 0.38f, 1f);
                }
            }
            else if (LetterChar == "N" || LetterChar == "V")
            {
                if (!isSmallLetter)
                {
                    ItWan.transform.localScale = new Vector3(0.5f, 0.37f, 1);
                }
                else
                {
                    ItWan.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                }
            }
            else if (LetterChar == "D" && isSmallLetter)
            {
                if (linecount == 1)
                {
                    ItWan.transform.localScale = new Vector3(0.3f, 0.5f, 1);
                    if (lineIndex == 26)
                    {
                        ItWan.transform.localScale = new Vector3(0.35f, 0.6f, 1);
                    }
                }
                else if (linecount == 0)
                {
                    ItWan.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    if (lineIndex == 36)
                    {
                        ItWan.transform.localScale = new Vector3(0.5f, 0.7f, 1);
                    }
                }
            }
            else if (LetterChar == "G" && isSmallLetter)
            {
                if (linecount == 1)
                {
                    ItWan.transform.rotation = Quaternion.Euler(0, 0, 270);
                    ItWan.transform.localScale = new Vector3(0.5f, 0.35f, 1);
                }
                else if (linecount == 0)
                {
                    if (lineIndex == 0)
                    {
                        ItWan.transform.rotation = Quaternion.Euler(0, 0, 270);
                        ItWan.transform.localScale = new Vector3(0.6f, 0.6f, 1);
                    }
                    else if (lineIndex == 32)
                    {
                        ItWan.transform.rotation = Quaternion.Euler(0, 0, 245);
                        ItWan.transform.localScale = new Vector3(0.85f, 0.5f, 1);
                    }
                    else
                    {
                        ItWan.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    }
                }
            }
            else if (LetterChar == "A")
            {
                if (!isSmallLetter)
                {
                    if (linecount == 2)
                    {
                        ItWan.GetComponent<Image>().sprite = sqr;
                        if (lineIndex == 0)
                        {
                            ItWan.transform.localScale = new Vector3(0.42f, 0.55f, 1);
                            ItWan.transform.eulerAngles = new Vector3(0, 0, -17.5f);
                        }
                        else if (lineIndex == 2)
                        {
                            ItWan.transform.localScale = new Vector3(0.38f, 0.55f, 1);
                            ItWan.transform.eulerAngles = new Vector3(0, 0, 20);
                        }
                    }
                    else {
                        ItWan.transform.localScale = new Vector3(0.45f, 0.45f, 1);
                    }
                }
                else if (isSmallLetter)
                {
                    if (lineIndex == 0 && linecount == 0)
                    {
                        ItWan.transform.localScale = new Vector3(0.6f, 0.6f, 1);
                    }
                    else if (lineIndex == 50 && linecount == 0)
                    {
                        ItWan.transform.localScale = new Vector3(0.7f, 0.7f, 1);
                    }
                    else
                    {
                        ItWan.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    }
                }
            }
            else
            {
                ItWan.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            }

            // Converts the start point from world to screen, then to a local point in Maincanvas,
            // then back to world, and places the piece there. The end point is used only for the
            // rotation, which is measured between screen positions.
            Canvas canvas = GameObject.Find("Maincanvas").GetComponent<Canvas>();
            startpoint = Camera.main.WorldToScreenPoint(startpoint);
            startpoint = new Vector3(startpoint.x, startpoint.y, 0);
            endpoint = Camera.main.WorldToScreenPoint(endpoint);
            endpoint = new Vector3(endpoint.x, endpoint.y, 0);

            UnityEngine.Vector2 anchoredPos;

            RectTransformUtility.ScreenPointToLocalPointInRectangle(GameObject.Find("Maincanvas").transform as RectTransform, startpoint, canvas.worldCamera, out anchoredPos);

            Vector3 Spoint = GameObject.Find("Maincanvas").transform.TransformPoint(anchoredPos);

            // Lower-case M and W pieces move left by 1 and 0.7 on the first build only. Start and
            // OnNext move the panel right by the same amounts after DrawPath.
            if (LetterChar == "M" || LetterChar == "W")
            {
                if (isSmallLetter && loadFirstTime)
                {
                    if (LetterChar == "M")
                    {
                        ItWan.transform.position = new Vector3(Spoint.x - 1, Spoint.y, Spoint.z);
                    }
                    else
                    {
                        ItWan.transform.position = new Vector3(Spoint.x - 0.7f, Spoint.y, Spoint.z);
                    }
                }
                else
                {
                    ItWan.transform.position = Spoint;
                }
            }
            else
            {
                ItWan.transform.position = Spoint;
            }
            float endAngle = FindAngle(startpoint, endpoint);
            // Per-letter overrides follow, keyed by stroke and piece index. The final else and
            // many of the branches rotate the piece along its segment; branches that set no
            // rotation keep the prefab's own.
            if (linecount == 1 && LetterChar == "K")
            {
                if (isSmallLetter)
                {
                    // These cases match only exact referancePoint values of 1 or 1.5.
                    if ((referancePoint == 1.5f && (lineIndex == 10 || lineIndex == 8)) || (referancePoint == 1 && lineIndex == 6))
                    {
                        ItWan.transform.rotation = Quaternion.Euler(0, 0, 0);
                        ItWan.transform.localScale = new Vector3(0.35f, 0.35f, 1);
                        ItWan.transform.position = new Vector3(-0.15f * referancePoint, -0.8f * referancePoint, 0);
                        if (lineIndex == 10)
                        {
                            ItWan.GetComponent<Image>().sprite = sqr;
                            ItWan.transform.localScale = new Vector3(0.35f, 0.5f, 1);
                            ItWan.transform.position = new Vector3(-0.58f, -1.2f, 0);
                        }
                        else
                        {
                            ItWan.transform.position = new Vector3(-0.4f, -0.63f, 0);
                        }
                    }
                }
                if (!isSmallLetter)
                {
                    if (referancePoint == 1 && lineIndex == 8)
                    {
                        ItWan.transform.rotation = Quaternion.Euler(0, 0, 0);
                        ItWan.transform.localScale = new Vector3(0.55f, 0.55f, 1);
                        ItWan.transform.position = new Vector3(-0.35f, -0.18f, 0);
                    }
                    else if (referancePoint == 1.5f && lineIndex == 12)
                    {
                        ItWan.transform.localScale = new Vector3(0.45f, 0.55f, 1);
                    }
                    else if (referancePoint == 1.5f && lineIndex == 14)
                    {
                        ItWan.transform.rotation = Quaternion.Euler(0, 0, 0);
                        ItWan.transform.localScale = new Vector3(0.35f, 0.5f, 1);
                        ItWan.transform.position = new Vector3(-1, -0.3f, 0);
                    }
                    else if (lineIndex == 16)
                    {
                        ItWan.GetComponent<Image>().sprite = sqr;
                        ItWan.transform.position = new Vector3(-0.85f, -0.48f, 0);
                        ItWan.transform.rotation = Quaternion.Euler(0, 0, 90);
                    }
                    else
                    {
                        ItWan.transform.rotation = Quaternion.Euler(0, 0, endAngle);
                    }
                }
            }
            else
            {
                // On stroke 2 of K, pieces 0 and 2 are hidden by scaling them to zero.
                if ((lineIndex == 0 || lineIndex == 2) && (linecount == 2 && LetterChar == "K"))
                {
                    ItWan.transform.localScale = Vector3.zero;
                    ItWan.transform.rotation = Quaternion.Euler(0, 0, endAngle + 20);
                }
                else if (lineIndex == 4 && linecount == 2 && LetterChar == "K")
                {
                    if (isSmallLetter)
                    {
                        ItWan.GetComponent<Image>().sprite = sqr;
                        ItWan.transform.localScale = new Vector3(0.56f, 0.5f, 1);
                        ItWan.transform.rotation = Quaternion.Euler(0, 0, -50);
                        ItWan.transform.position = new Vector3(0.65f, -1.69f, 0);
                    }
                    else {
                        ItWan.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                        ItWan.transform.position = new Vector3(0.5f, -0.19f, 0);
                        ItWan.GetComponent<Image>().sprite = sqr;
                        ItWan.transform.rotation = Quaternion.Euler(0, 0, 45);
                    }
                }
                else if (lineIndex == 26 && (linecount == 0 && (LetterChar == "K" || LetterChar == "L")))
                {
                    ItWan.transform.rotation = Quaternion.Euler(0, 0, endAngle);
                    ItWan.transform.localScale = new Vector3(0.6f, 0.6f, 1);
                }
                else if (LetterChar == "A" && !isSmallLetter)
                {
                    if (!isSmallLetter)
                    {
                        if (linecount == 2)
                        {
                            if (lineIndex == 0)
                            {
                                Vector3 vctr = ItWan.transform.position;
                                ItWan.transform.position = new Vector3(-0.63f, vctr.y, vctr.z);
                            }
                            else if (lineIndex == 2)
                            {
                                Vector3 vctr = ItWan.transform.position;
                                ItWan.transform.position = new Vector3(0.6f, vctr.y, vctr.z);
                            }
                        }
                        else
                        {
                            ItWan.transform.rotation = Quaternion.Euler(0, 0, endAngle);
                        }
                    }
                }
                else if (LetterChar == "B")
                {
                    if (!isSmallLetter && referancePoint == 1 && lineIndex == 4 && linecount == 2)
                    {
                        ItWan.transform.rotation = Quaternion.Euler(0, 0, 0);
                        ItWan.transform.localScale = new Vector3(0.45f, 0.6f, 1);
                        Vector3 vctr = ItWan.transform.position;
                        ItWan.transform.position = new Vector3(vctr.x, -0.45f, vctr.z);
                    }
                    else if ((!isSmallLetter && lineIndex == 0 && linecount == 1) || (lineIndex == 0 && linecount == 2) || (lineIndex == 38 && linecount == 2))
                    {
                        ItWan.transform.rotation = Quaternion.Euler(0, 0, 0);
                        ItWan.transform.localScale = new Vector3(0, 0.5f, 1);
                    }
                    else if ((!isSmallLetter && lineIndex == 2 && linecount == 1) || (lineIndex == 2 && linecount == 2) || (lineIndex == 36 && linecount == 2))
                    {
                        ItWan.transform.rotation = Quaternion.Euler(0, 0, 0);
                        ItWan.transform.localScale = new Vector3(0.3f, 0.5f, 1);
                        ItWan.GetComponent<Image>().sprite = sqr;
                    }
                    else if ((!isSmallLetter && lineIndex == 12 && linecount == 2) || (lineIndex == 8 && linecount == 2) || (lineIndex == 32 && linecount == 1))
                    {
                        ItWan.transform.localScale = new Vector3(0, 0, 1);
                    }
                    else if (isSmallLetter && linecount == 1)
                    {
                        if (lineIndex == 0)
                        {
                            ItWan.GetComponent<Image>().sprite = sqr;
                            ItWan.transform.localScale = new Vector3(0.5f, 0.42f, 1);
                            ItWan.transform.rotation = Quaternion.Euler(0, 0, 10);
                            Vector3 vctr = ItWan.transform.position;
                            ItWan.transform.position = new Vector3(-0.37f, 0.75f, vctr.z);
                        }
                        else if (lineIndex == 2)
                        {
                            ItWan.transform.rotation = Quaternion.Euler(0, 0, 0);
                        }
                        else if (lineIndex == 32)
                        {
                            ItWan.transform.rotation = Quaternion.Euler(0, 0, 0);
                            Vector3 vctr = ItWan.transform.position;
                            ItWan.transform.position = new Vector3(-0.29f * referancePoint, -1.8f * referancePoint, vctr.z);
                        }
                        else if (lineIndex == 34)
                        {
                            ItWan.GetComponent<Image>().sprite = sqr;
                            ItWan.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                            ItWan.transform.rotation = Quaternion.Euler(0, 0, -10);
                            Vector3 vctr = ItWan.transform.position;
                            ItWan.transform.position = new Vector3(-0.35f, -2.8f, vctr.z);
                        }
                        else
                        {
                            ItWan.transform.rotation = Quaternion.Euler(0, 0, endAngle);
                        }
                    }
                    else
                    {
                        ItWan.transform.rotation = Quaternion.Euler(0, 0, endAngle);
                    }
                }
                else if (LetterChar == "P" && !isSmallLetter)
                {
                    if (linecount == 1)
                    {
                        if ((referancePoint == 1 && (lineIndex == 0 || lineIndex == 16)) || (referancePoint == 1.5f && lineIndex == 0))
                        {
                            ItWan.transform.rotation = Quaternion.Euler(0, 0, 0);
                            ItWan.transform.localScale = new Vector3(0f, 0f, 0);
                        }
                        else if (lineIndex == 2 || lineIndex == 34)
                        {
                            ItWan.GetComponent<Image>().sprite = sqr;
                            ItWan.transform.localScale = new Vector3(0.38f, 0.5f, 1);
                            Vector3 vctr = ItWan.transform.position;
                            ItWan.transform.position = new Vector3(-0.9f, vctr.y, vctr.z);
                        }
                    }
                    else
                    {
                        ItWan.transform.rotation = Quaternion.Euler(0, 0, endAngle);
                    }
                }
                else if (LetterChar == "R" && !isSmallLetter)
                {
                    if (linecount == 1)
                    {
                        if (lineIndex == 0)
                        {
                            ItWan.transform.rotation = Quaternion.Euler(0, 0, 0);
                            ItWan.transform.localScale = new Vector3(0, 0, 0);
                        }
                        else if (lineIndex == 2 || lineIndex == 34)
                        {
                            ItWan.GetComponent<Image>().sprite = sqr;
                            ItWan.transform.localScale = new Vector3(0.38f, 0.5f, 1);
                            Vector3 vctr = ItWan.transform.position;
                            ItWan.transform.position = new Vector3(-0.9f, vctr.y, vctr.z);
                        }
                        else
                        {
                            ItWan.transform.rotation = Quaternion.Euler(0, 0, endAngle);
                        }
                    }
                    else if (linecount == 2)
                    {
                        if (lineIndex == 0)
                        {
                            ItWan.transform.rotation = Quaternion.Euler(0, 0, 0);
                            ItWan.transform.localScale = new Vector3(0, 0, 0);
                        }
                        else if (lineIndex == 2)
                        {
                            ItWan.GetComponent<Image>().sprite = sqr;
                            ItWan.transform.localScale = new Vector3(0.38f, 0.4f, 0f);
                            ItWan.transform.rotation = Quaternion.Euler(0, 0, 281);
                            Vector3 pos = ItWan.transform.position;
                            ItWan.transform.position = new Vector3(0.93f, -1.16f, pos.z);
                        }
                        else
                        {
                            ItWan.transform.rotation = Quaternion.Euler(0, 0, endAngle);
                        }
                    }
                    else
                    {
                        ItWan.transform.rotation = Quaternion.Euler(0, 0, endAngle);
                    }
                }
                else if (LetterChar == "D")
                {
                    if (!isSmallLetter && linecount == 1 && referancePoint == 1.5f)
                    {
                        if (lineIndex == 0 || lineIndex == 2 || lineIndex == 46 || lineIndex == 44)
                        {
                            ItWan.GetComponent<Image>().sprite = sqr;
                            if (lineIndex == 0 || lineIndex == 46)
                            {
                                ItWan.transform.localScale = new Vector3(0f, 0.5f, 1);
                            }

                            if (lineIndex == 2)
                            {
                                ItWan.transform.localScale = new Vector3(0.45f, 0.5f, 1);
                            }

                            if (lineIndex == 44)
                            {
                                Vector3 pos = ItWan.transform.position;
                                ItWan.transform.position = new Vector3(-1f, pos.y, pos.z);
                                ItWan.transform.localScale = new Vector3(0.46f, 0.5f, 1);
                            }
                        }
                    }
                    if ((!isSmallLetter && linecount == 0) && lineIndex == 26)
                    {
                        ItWan.transform.localScale = new Vector3(0.5f, 0.6f, 1);
                    }
                    else if (isSmallLetter)
                    {
                        if (linecount == 0 && lineIndex == 38)
                        {
                            Vector3 pos = ItWan.transform.position;
                            ItWan.transform.position = new Vector3(1.1f, -2.48f, pos.z);
                        }
                        else if (linecount == 1 && lineIndex == 26)
                        {
                            Vector3 pos = ItWan.transform.position;
                            ItWan.transform.position = new Vector3(1.93f, pos.y, pos.z);
                        }
                    }
                }
                else if (LetterChar == "E")
                {
                    if ((!isSmallLetter && lineIndex == 0 && linecount == 1) || (lineIndex == 0 && linecount == 2) || (lineIndex == 0 && linecount == 3))
                    {
                        ItWan.transform.rotation = Quaternion.Euler(0, 0, 0);
                        Vector3 vctr = ItWan.transform.position;
                        ItWan.transform.position = new Vector3(-0.8f, vctr.y, vctr.z);
                        ItWan.GetComponent<Image>().sprite = sqr;
                        ItWan.transform.localScale = new Vector3(0.15f, 0.5f, 1f);
                    }
                    else if ((!isSmallLetter && lineIndex == 2 && linecount == 1) || (lineIndex == 2 && linecount == 2) || (lineIndex == 2 && linecount == 3))
                    {
                        ItWan.transform.rotation = Quaternion.Euler(0, 0, 0);
                        ItWan.transform.localScale = new Vector3(0.3f, 0.5f, 1);
                    }
                    else if (isSmallLetter)
                    {
                        if (linecount == 1 && (lineIndex == 0 || lineIndex == 2))
                        {
                            ItWan.GetComponent<Image>().sprite = sqr;
                            ItWan.transform.rotation = Quaternion.Euler(0, 0, 0);
                            if (lineIndex == 0)
                            {
                                ItWan.transform.localScale = new Vector3(0.4f, 0.1f, 1);
                            }
                            else if (lineIndex == 2)
                            {
                                Vector3 vctr = ItWan.transform.position;
                                ItWan.transform.position = new Vector3(vctr.x, 1.5f, vctr.z);
                            }
                        }
                        else if (linecount == 0 && lineIndex == 16)
                        {
                            ItWan.transform.localScale = new Vector3(0.6f, 0.6f, 1);
                        }
                        else
                        {
                            ItWan.transform.rotation = Quaternion.Euler(0, 0, endAngle);
                        }
                    }
                    else
                    {
                        ItWan.transform.rotation = Quaternion.Euler(0, 0, endAngle);
                    }

                }
                else if (LetterChar == "F")
                {
                    if ((!isSmallLetter && lineIndex == 0 && linecount == 1) || (lineIndex == 0 && linecount == 2))
                    {
                        ItWan.transform.rotation = Quaternion.Euler(0, 0, 0);
                        if (Constants.IsShowModel)
                        {
                            ItWan.transform.localScale = Vector3.zero;
                        }
                        else
                        {
                            ItWan.transform.localScale = new Vector3(0.5f, 0.5f, 0);
                        }
                    }
                    else if ((!isSmallLetter && lineIndex == 2 && linecount == 1) || (lineIndex == 2 && linecount == 2))
                    {
                        ItWan.transform.rotation = Quaternion.Euler(0, 0, 0);
                        ItWan.transform.localScale = new Vector3(0.3f, 0.5f, 1);
                        ItWan.GetComponent<Image>().sprite = sqr;
                        if (linecount == 2)
                        {
                            ItWan.transform.localScale = new Vector3(0.45f, 0.5f, 1f);
                        }
                    }
                    else if (isSmallLetter && linecount == 1)
                    {
                        ItWan.transform.localScale = new Vector3(0.4f, 0.4f, 1);
                    }
                    else
                    {
                        ItWan.transform.rotation = Quaternion.Euler(0, 0, endAngle);
                    }
                }
                else if (LetterChar == "G")
                {
                    if (!isSmallLetter && linecount == 1)
                    {
                        if (lineIndex == 0 || lineIndex == 2)
                        {
                            ItWan.transform.localScale = new Vector3(0.5f, 0.4f, 1);
                        }
                    }
                    else if (!isSmallLetter && linecount == 0 && lineIndex == 56)
                    {
                        ItWan.transform.localScale = new Vector3(0.5f, 0.7f, 1);
                    }
                }
                else if (LetterChar == "H")
                {
                    if (isSmallLetter)
                    {
                        if ((lineIndex == 0 && linecount == 1) || (lineIndex == 2 && linecount == 1))
                        {
                            ItWan.transform.localScale = new Vector3(0f, 0f, 1f);
                        }
                        if (lineIndex == 4 && linecount == 1)
                        {
                            ItWan.GetComponent<Image>().sprite = sqr;
                            ItWan.transform.rotation = Quaternion.Euler(0, 0, 6);
                            ItWan.transform.localScale = new Vector3(0.46f, 0.6f, 1);
                            Vector3 vctr = ItWan.transform.position;
                            ItWan.transform.position = new Vector3(vctr.x, 0.55f * referancePoint, vctr.z);
                        }
                        else
                        {
                            ItWan.transform.rotation = Quaternion.Euler(0, 0, endAngle);
                        }
                    }
                    else
                    {
                        if ((lineIndex == 0 || lineIndex == 14) && (linecount == 2))
                        {
                            ItWan.transform.localScale = new Vector3(0f, 0f, 1f);
                        }
                        else if ((lineIndex == 2 || lineIndex == 12) && (linecount == 2))
                        {
                            ItWan.GetComponent<Image>().sprite = sqr;
                            if (lineIndex == 2)
                            {
                                ItWan.transform.localScale = new Vector3(0.32f, 0.5f, 1f);
                            }
                            if (lineIndex == 12)
                            {
                                ItWan.transform.localScale = new Vector3(0.42f, 0.5f, 1f);
                            }
                        }
                        else
                        {
                            ItWan.transform.rotation = Quaternion.Euler(0, 0, endAngle);
                        }
                    }
                }
                else if (LetterChar == "I" && !isSmallLetter)
                {
                    if (linecount > 0 && (lineIndex >= 4 && lineIndex <= 14))
                    {
                        ItWan.GetComponent<Image>().sprite = sqr;
                        ItWan.transform.localScale = new Vector3(0.5f, 0.4f, 1);
                    }
                }
                else if (LetterChar == "L" && !isSmallLetter)
                {
                    if (linecount == 1 && lineIndex <= 4)
                    {
                        ItWan.GetComponent<Image>().sprite = sqr;
                        ItWan.transform.localScale = new Vector3(0.5f, 0.36f, 1);
                    }
                }
                else if (LetterChar == "M" && isSmallLetter)
                {
                    if ((linecount == 1 || linecount == 2) && lineIndex == 0)
                    {
                        ItWan.GetComponent<Image>().sprite = sqr;
                        ItWan.transform.localScale = new Vector3(0.18f, 0.7f, 1);
                        if (linecount == 1)
                        {
                            ItWan.transform.rotation = Quaternion.Euler(0, 0, 6);
                        }
                        else if (linecount == 2)
                        {
                            ItWan.transform.rotation = Quaternion.Euler(0, 0, 30);
                        }
                    }
                    else
                    {
                        ItWan.transform.rotation = Quaternion.Euler(0, 0, endAngle);
                    }
                }
                else if (LetterChar == "N" && isSmallLetter)
                {
                    if (linecount == 1 && lineIndex == 0)
                    {
                        ItWan.GetComponent<Image>().sprite = sqr;
                        ItWan.transform.rotation = Quaternion.Euler(0, 0, 277);
                        ItWan.transform.localScale = new Vector3(0.5f, 0.18f, 1);
                    }
                    else if (linecount == 1 && lineIndex == 2)
                    {
                        ItWan.transform.localScale = new Vector3(0.4f, 0.5f, 1);
                    }
                    else
                    {
                        ItWan.transform.rotation = Quaternion.Euler(0, 0, endAngle);
                    }
                }
                else if (LetterChar == "O" && isSmallLetter)
                {
                    if (linecount == 0 && lineIndex == 58)
                    {
                        ItWan.transform.rotation = Quaternion.Euler(0, 0, 332);
                        ItWan.transform.localScale = new Vector3(0.6f, 0.6f, 1);
                    }
                }
                else if (LetterChar == "P" && isSmallLetter && Constants.IsShowModel)
                {
                    if (linecount == 1 && (lineIndex == 0 || lineIndex == 32))
                    {
                        ItWan.GetComponent<Image>().sprite = sqr;
                        if (lineIndex == 0)
                        {
                            Vector3 pos = ItWan.transform.position;
                            ItWan.transform.position = new Vector3(-0.94f, 2.67f, pos.z);
                            ItWan.transform.rotation = Quaternion.Euler(0, 0, 277);
                            ItWan.transform.localScale = new Vector3(0.5f, 0.24f, 1f);
                        }
                        else if (lineIndex == 32)
                        {
                            Vector3 pos = ItWan.transform.position;
                            ItWan.transform.position = new Vector3(-0.77f, -0.89f, pos.z);
                            ItWan.transform.rotation = Quaternion.Euler(0, 0, 263);
                            ItWan.transform.localScale = new Vector3(0.5f, 0.34f, 1f);
                        }
                    }
                    else
                    {
                        ItWan.transform.rotation = Quaternion.Euler(0, 0, endAngle);
                    }
                }
                else if (LetterChar == "Q" && !isSmallLetter)
                {
                    if (linecount == 1)
                    {
                        ItWan.GetComponent<Image>().sprite = sqr;
                        ItWan.transform.rotation = Quaternion.Euler(0, 0, -50);
                        ItWan.transform.localScale = new Vector3(0.5f, 0.34f, 1);
                    }
                }
                else if (LetterChar == "Q" && isSmallLetter)
                {
                    if (linecount == 0 && (lineIndex == 0 || lineIndex == 32))
                    {
                        ItWan.transform.localScale = new Vector3(1f, 1f, 1f);
                    }
                    else if (linecount == 0 && (lineIndex == 2 || lineIndex == 30))
                    {
                        ItWan.transform.rotation = Quaternion.Euler(0, 0, 0);
                        ItWan.transform.localScale = new Vector3(0.5f, 1f, 1f);
                    }
                    else if (linecount == 1)
                    {
                        ItWan.transform.rotation = Quaternion.Euler(0, 0, endAngle);
                        ItWan.GetComponent<RectTransform>().sizeDelta = new Vector2(2.5f, 1.6f);
                    }
                    else
                    {
                        ItWan.transform.rotation = Quaternion.Euler(0, 0, endAngle);
                    }
                }
                else if (LetterChar == "R" && isSmallLetter)
                {
                    if (linecount == 1 && lineIndex == 0)
                    {
                        ItWan.transform.rotation = Quaternion.Euler(0, 0, 332);
                        ItWan.transform.localScale = new Vector3(0, 0, 1f);
                    }
                    else if (linecount == 1 && lineIndex == 2)
                    {
                        ItWan.GetComponent<Image>().sprite = sqr;
                        ItWan.transform.rotation = Quaternion.Euler(0, 0, 0);
                        ItWan.transform.localScale = new Vector3(0.35f, 1f, 1f);
                    }
                    else {
                        ItWan.transform.rotation = Quaternion.Euler(0, 0, endAngle);
                    }
                }
                else if (LetterChar == "T")
                {
                    if (isSmallLetter)
                    {
                        if (linecount == 1)
                        {
                            ItWan.transform.localScale = new Vector3(0.4f, 0.4f, 0f);
                        }
                    }
                    else
                    {
                        if (linecount == 0)
                        {
                            if (lineIndex == 22)
                            {
                                ItWan.GetComponent<RectTransform>().sizeDelta = new Vector2(2.5f, 2.5f);
                            }
                        }
                        else if (linecount == 1)
                        {
                            if (lineIndex >= 4 && lineIndex <= 14)
                            {
                                ItWan.GetComponent<Image>().sprite = sqr;
                                Vector3 pos = ItWan.transform.position;
                                ItWan.transform.position = new Vector3(pos.x, 3.23f, pos.z);
                                ItWan.transform.localScale = new Vector3(0.5f, 0.35f, 0);
                            }
                        }
                    }

                }
                else if (LetterChar == "Y")
                {
                    if (!isSmallLetter)
                    {
                        if (linecount == 0)
                        {
                            if (lineIndex == 14)
                            {
                                ItWan.transform.localScale = new Vector3(0.5f, 0.6f, 0f);
                            }
                        }
                        else if (linecount == 1)
                        {
                            if (lineIndex == 12 || lineIndex == 14 || lineIndex == 16)
                            {
                                ItWan.GetComponent<Image>().sprite = sqr;
                                if (lineIndex == 14 || lineIndex == 16)
                                {
                                    ItWan.transform.rotation = Quaternion.Euler(0, 0, 243);
                                    if (lineIndex == 16)
                                    {
                                        Vector3 vector = ItWan.transform.position;
                                        ItWan.transform.position = new Vector3(0.315f, vector.y, vector.z);
                                        ItWan.transform.localScale = new Vector3(0.5f, 0.4f, 0);
                                    }
                                    else
                                    {
                                        ItWan.transform.localScale = new Vector3(0.5f, 0.2f, 0);
                                    }
                                }
                                else
                                {
                                    ItWan.transform.localScale = new Vector3(0.38f, 0.5f, 0);
                                }
                            }
                        }
                        else if (linecount == 2)
                        {
                            if (lineIndex == 0)
                            {
                                if (Constants.IsShowModel)
                                {
                                    ItWan.transform.localScale = Vector3.zero;
                                }
                                else
                                {
                                    ItWan.transform.localScale = new Vector3(0.5f, 0.5f, 0f);
                                }
                            }
                            else if (lineIndex == 2)
                            {
                                ItWan.GetComponent<Image>().sprite = sqr;
                                ItWan.transform.localScale = new Vector3(0.5f, 0.44f, 0f);
                            }
                            else if (lineIndex == 10)
                            {
                                ItWan.transform.rotation = Quaternion.Euler(0, 0, endAngle);
                                ItWan.transform.localScale = new Vector3(0.6f, 0.5f, 0f);
                            }
                        }
                    }
                    else {
                        if (linecount == 0 && lineIndex == 14)
                        {
                            ItWan.GetComponent<RectTransform>().sizeDelta = new Vector2(2.5f, 2.5f);
                        }

                        if (linecount == 1 && (lineIndex >= 12 && lineIndex < 22))
                        {
                            ItWan.GetComponent<Image>().sprite = sqr;
                            ItWan.GetComponent<RectTransform>().sizeDelta = new Vector2(1.35f, 2f);
                            ItWan.transform.rotation = Quaternion.Euler(0, 0, 340);
                        }
                    }
                }
                else if (LetterChar == "X" && isSmallLetter)
                {
                    if (linecount == 1)
                    {
                        ItWan.transform.localScale = new Vector3(0.4f, 0.4f, 0);
                    }
                }
                else if (LetterChar == "U" && isSmallLetter && linecount == 0)
                {
                    if (lineIndex == 38)
                    {
                        ItWan.transform.rotation = Quaternion.Euler(0, 0, 232);
                        ItWan.transform.localScale = new Vector3(0.65f, 0.65f, 0);
                    }
                }
                else
                {
                    ItWan.transform.rotation = Quaternion.Euler(0, 0, endAngle);
                }
            }

            // Multiplies the final x and y scale by referancePoint; z is unchanged.
            ItWan.transform.localScale = new Vector3(ItWan.transform.localScale.x * referancePoint, ItWan.transform.localScale.y * referancePoint, ItWan.transform.localScale.z);

            // firstTimeGreen is false while Start, Next and Prev build a letter and true during
            // rebuilds after a return. So this 0.85 position scaling only affects pieces rebuilt
            // later, for wide letters on narrow screens.
            if ((aspectRatio < 1.5f) && firstTimeGreen)
            {
                if (LetterChar == "M" || LetterChar == "W" || (LetterChar == "A" && isSmallLetter) || (LetterChar == "M" && isSmallLetter) || (LetterChar == "W" && isSmallLetter))
                {
                    Debug.Log("In GreenScale;;;;");
                    ItWan.transform.localPosition = new Vector3((float)(ItWan.transform.localPosition.x * 0.85), (float)(ItWan.transform.localPosition.y * 0.85), ItWan.transform.localPosition.z);
                }
            }

            // With the model off, pieces start hidden and createLine reveals them.
            if (!Constants.IsShowModel)
            {
                ItWan.SetActive(false);
            }
        }
        // Advances on every call, even when no piece is made, so names stay in step with segment
        // indices.
        lineIndex++;
    }

    void traceLine(bool isUp) {
        // isBackHome blocks drawing and further returns until SetBackHome runs.
        isBackHome = true;
        if (isLineDestroy == false)
        {
            // Reverses the accepted points, so the marker travels from the last traced point back
            // to the start of the stroke at z -6.1.
            Vector3[] array = new Vector3[pointsList.Count];
            int k = 0;
            for (int j = pointsList.Count - 1; j >= 0; j--)
            {
                array[k] = new Vector3(pointsList[j].x, pointsList[j].y, -6.1f);
                k++;
            }
            Mvobj.SetActive(true);
            if (pointsList.Count > 1 && array.Count() > 0)
            {
                firstTimeGreen = true;
                // PutOnPath snaps the marker to the start of the path. MoveTo then plays the
                // return in one second and calls BackToHome(isUp) on this object when it finishes.
                iTween.PutOnPath(Mvobj.gameObject, array, 0);
                iTween.MoveTo(Mvobj, iTween.Hash("path", array, "time", 1f, "LoopType", iTween.LoopType.none, "oncomplete", "BackToHome", "oncompletetarget", this.gameObject, "oncompleteparams", isUp));
            }
            else {
                // With one point or none there is nothing to animate, so the stroke resets at
                // once.
                firstTimeGreen = true;
                BackToHome(true);
            }
        }
        else
        {
            // Reset branch after a skipped point, with no animation. It rebuilds the dots, removes
            // this stroke's SWD_ pieces, undoes the revealed pieces and puts the marker on the
            // stroke's first point.
            for (int i = currentLine; i < TotalLines; i++)
            {
                if (transform.FindChild("LineP_" + (i + 1)))
                {
                    Destroy(transform.FindChild("LineP_" + (i + 1)).gameObject);
                }
            }

            // Rebuilds exactly the parents destroyed above, with only the current stroke's parent
            // active.
            SetDots();

            GameObject LetterPanel = transform.FindChild("LetterPanel").gameObject;

            if (!Constants.IsShowModel)
            {
                for (int i = 0; i < SWD_count; i++)
                {
                    if (LetterPanel.transform.FindChild("SWD_" + currentLine + "_" + i))
                    {
                        Destroy(LetterPanel.transform.FindChild("SWD_" + currentLine + "_" + i).gameObject);
                    }
                }
                SWD_count = 0;
                for (int lnIndex = 0; lnIndex < canvasIndex; lnIndex++)
                {
                    string shapeName = "l_" + currentLine + "_" + lnIndex;
                    if (LetterPanel.transform.Find(shapeName))
                    {
                        LetterPanel.transform.FindChild(shapeName).gameObject.SetActive(false);
                    }
                }
                if (LetterPanel.transform.FindChild("Trace"))
                {
                    Destroy(LetterPanel.transform.FindChild("Trace").gameObject);
                }
            }
            else{
                for (int lnIndex = 0; lnIndex < canvasIndex; lnIndex++)
                {
                    string shapeName = "l_" + currentLine + "_" + lnIndex;
                    GameObject LetterPParent = transform.FindChild("LetterPanel").gameObject;
                    if (LetterPParent.transform.Find(shapeName) == null)
                    {
                        // When the model is shown, traced pieces were destroyed, so they are
                        // recreated. This needs lineC[currentLine] to hold at least lnIndex +
                        // shapeStep + 1 points.
                        createShapeLetter(currentLine, lineC[currentLine][lnIndex], lineC[currentLine][lnIndex + shapeStep]);
                    }

                    if (LetterPParent.transform.FindChild("Trace_" + shapeName) )
                    {
                        Destroy(LetterPParent.transform.FindChild("Trace_" + shapeName).gameObject);
                    }

                    if (LetterPParent.transform.FindChild("Trace"))
                    {
                        LetterPParent.transform.FindChild("Trace").gameObject.AddComponent<TraceParticleDestroy>();
                    }
                }
                
                if (LetterPanel.transform.FindChild("Trace"))
                {
                    Destroy(LetterPanel.transform.FindChild("Trace").gameObject);
                }

            }

            // Counters restart so the next attempt reveals pieces from 0 again.
            lineIndex = 0;
            canvasIndex = 0;
            Invoke("SetBackHome", 0.2f);

            Mvobj.transform.localPosition = new Vector3(lineC[currentLine][0].x, lineC[currentLine][0].y, -6.1f);
            // The flag was read at the top of this method; clearing it makes the next return take
            // the animated branch.
            isLineDestroy = false;
        }
    }

    void BackToHome(bool isDone) {
        // Restores the current stroke after the return animation. The dots are rebuilt and this
        // stroke's SWD_ pieces removed. Revealed pieces are hidden again with the model off, or
        // rebuilt with it on. Then the counters reset and the hint restarts.
        firstTimeGreen = true;
        // Destroys the dot parents from the current stroke on; SetDots then rebuilds exactly
        // these, with only the current one active.
        for (int i = currentLine; i < TotalLines; i++)
        {
            if (transform.FindChild("LineP_" + (i + 1)))
            {
                Destroy(transform.FindChild("LineP_" + (i + 1)).gameObject);
            }
        }

        SetDots();

        GameObject LetterPanel = transform.FindChild("LetterPanel").gameObject;

        if (!Constants.IsShowModel)
        {
            for (int i = 0; i < SWD_count; i++)
            {
                if (LetterPanel.transform.FindChild("SWD_" + currentLine + "_" + i))
                {
                    Destroy(LetterPanel.transform.FindChild("SWD_" + currentLine + "_" + i).gameObject);
                }
            }
            SWD_count = 0;

            for (int lnIndex = 0; lnIndex < canvasIndex; lnIndex++)
            {
                string shapeName = "l_" + currentLine + "_" + lnIndex;
                if (LetterPanel.transform.Find(shapeName))
                {
                    LetterPanel.transform.FindChild(shapeName).gameObject.SetActive(false);
                }
            }
            if (LetterPanel.transform.FindChild("Trace"))
            {
                Destroy(LetterPanel.transform.FindChild("Trace").gameObject);
            }
        }
        // isDone false would only mark a release. Every caller here passes true, through
        // traceLine's isUp.
        if (!isDone)
        {
            isMouseRelease = true;
            isMousePressed = false;
        }
        else
        {
            Mvobj.transform.localPosition = new Vector3(lineC[currentLine][0].x, lineC[currentLine][0].y, -6.1f);
            if (Constants.IsShowModel)
            {
                for (int lnIndex = 0; lnIndex < canvasIndex; lnIndex++)
                {
                    string shapeName = "l_" + currentLine + "_" + lnIndex;
                    GameObject LetterPParent = transform.FindChild("LetterPanel").gameObject;
                    // lineIndex is 0 here and advances on every call. While every index below
                    // canvasIndex is missing, it stays equal to lnIndex, so rebuilt pieces get
                    // their old names; odd indices make no piece.
                    if (LetterPParent.transform.Find(shapeName) == null)
                    {
                        createShapeLetter(currentLine, lineC[currentLine][lnIndex], lineC[currentLine][lnIndex + shapeStep]);
                    }

                    if (LetterPParent.transform.FindChild("Trace_" + shapeName))
                    {
                        Destroy(LetterPParent.transform.FindChild("Trace_" + shapeName).gameObject);
                    }

                    if (LetterPParent.transform.FindChild("Trace"))
                    {
                        LetterPParent.transform.FindChild("Trace").gameObject.AddComponent<TraceParticleDestroy>();
                    }
                }
                if (LetterPanel.transform.FindChild("Trace"))
                {
                    Destroy(LetterPanel.transform.FindChild("Trace").gameObject);
                }
            }
            // Counters restart and the traced points are cleared, so the next attempt starts from
            // piece 0.
            lineIndex = 0;
            canvasIndex = 0;
            traceState = 0;
            if(pointsList != null)
            {
                pointsList.Clear();
            }
        }

        // isBackHome clears 0.2 seconds later. The hint restarts after one frame, once the old dot
        // parents are gone.
        Invoke("SetBackHome", 0.2f);
        StartCoroutine("HandFromBtwn");
    }
    protected IEnumerator startPointingAnim()
    {
        // Idle loop for the lion: wait 3 seconds and fire one of three idle triggers, then wait 4
        // to 6 seconds (the integer Random.Range excludes 7). After that the lion points, jumps or
        // dances, with 2 more seconds after a dance.
        Animator Lion_Anim = Lion.GetComponent<Animator>();
        while (true)
        {
            if (pointingTimer) {
                yield return new WaitForSeconds(3f);
                int idle_cnt = UnityEngine.Random.Range(0, 3);
                if (idle_cnt == 0)
                {
                    Lion_Anim.SetTrigger("idle_tail");
                }
                else if (idle_cnt == 1)
                {
                    Lion_Anim.SetTrigger("eye_blink");
                }
                else if (idle_cnt == 2)
                {
                    Lion_Anim.SetTrigger("idle");
                }

                yield return new WaitForSeconds(UnityEngine.Random.Range(4, 7));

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
                    yield return new WaitForSeconds(2);
                }
            }
        }
    }

    protected IEnumerator startAnimationAfterComplete() 
    {
        // After a win the lion points, jumps or dances at random every 3 seconds, until it is
        // stopped by name.
        while (true)
        {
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

    void SetBackHome()
    {
        // Lets drawing and returns resume after a reset.
        isBackHome = false;
    }
    bool isInRange(int num, int min, int max)
    {
        if (num >= min && num <= max)
            return true;
        else
            return false;
    }

    bool isInRange(float num, float min, float max)
    {
        // Inclusive at both ends: 3 lies in [1, 3], and so does 1.
        if (num >= min && num <= max) {
            return true;
        } else {
            return false;
        }
    }

    float FindDistance(Vector3 point1, Vector3 point2)
    {
        return Vector3.Distance(point1, point2);
    }
}
