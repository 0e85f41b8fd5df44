/*
 * Runs the main menu: a train of up to four mode carriages, with the lion engine in front, rolls
 * along a looping track over an animated background. Start finds every child object by path, lays
 * out the carriages enabled in Constants, and sets the transition delays from how many carriages
 * are shown. OnEnable starts the intro movie, and 0.1 s later the background and the track scroll.
 * Buttons that change screen set StackManager.IsLeafAnimation and run a one-second leaf transition
 * that hides the lion partway through. Coroutines are started by name, so OnDisable can stop the
 * track loop using that name.
 */
using UnityEngine;
using System;
using System.Collections;

public class Mainscreen : MonoBehaviour {

	private bool isBGWithRender = false;
	
	/// <summary>
	/// Start reassigns this from the Train-Root child, so any Inspector value is overwritten.
	/// </summary>
	public Transform TrainRoot;
	GameObject TrackParent;
	GameObject Track1;
	GameObject Track2;

	GameObject rope;
	GameObject whistleTop;
	GameObject whistleSmoke;
	GameObject TrainEngine1;
	GameObject TrainEngine2;
	GameObject TrainEngine3;
	GameObject TrainEngine4;
	GameObject WheelEngine1;
	GameObject WheelEngine2;
	GameObject WheelEngine3;
	GameObject WheelEngine4;
	GameObject Train;
	GameObject LionEngine;
	GameObject TrainWheel;
	GameObject MainBack;
	GameObject btnSticker;
	LionAnimModel LionTrain;

	/// <summary>
	/// These defaults match the zero-or-four carriage case; ManageModes recomputes all three
	/// values.
	/// </summary>
	int visibleModeCnt = 4;
	float hideDelay = 0.4f;
	float visibleDelay = 0.6f;

	void Start () {
		TrainRoot = gameObject.transform.FindChild ("Train-Root");
		LionTrain = (TrainRoot.FindChild ("Train/engine/LionEngine")).GetComponent<LionAnimModel> ();
		LionEngine = (TrainRoot.FindChild ("Train/engine/LionEngine")).gameObject;
		LionEngine.SetActive (false);
		StackManager.Push (gameObject);
		TrackParent = (TrainRoot.FindChild("TrackP")).gameObject;
		Track1 = (TrainRoot.FindChild("TrackP/Track1")).gameObject;
		Track2 = (TrainRoot.FindChild("TrackP/Track2")).gameObject;
		Train = (TrainRoot.FindChild ("Train")).gameObject;
		TrainEngine1 = (Train.transform.FindChild ("engine1")).gameObject;
		TrainEngine2 = (Train.transform.FindChild ("engine2")).gameObject;
		TrainEngine3 = (Train.transform.FindChild ("engine3")).gameObject;
		TrainEngine4 = (Train.transform.FindChild ("engine4")).gameObject;
		TrainWheel = (TrainRoot.transform.FindChild ("TrainWheel")).gameObject;
		WheelEngine1 = (TrainWheel.transform.FindChild ("engine1")).gameObject;
		WheelEngine2 = (TrainWheel.transform.FindChild ("engine2")).gameObject;
		WheelEngine3 = (TrainWheel.transform.FindChild ("engine3")).gameObject;
		WheelEngine4 = (TrainWheel.transform.FindChild ("engine4")).gameObject;
		btnSticker = (transform.FindChild("btnSticker")).gameObject;
		// This must run before visibleDelay is read below, because it resets that delay from the
		// number of carriages shown.
		ManageModes();
		// A reloaded sticker state hides the button. Otherwise the button is shown only when
		// stickers or toys exist, and it keeps its prefab state when both lists are empty.
		if (Constants.IsStickerReloaded) {
			btnSticker.SetActive(false);
		} else if ((XMLParser.XMLInst.StickerList.Count > 0) || (XMLParser.XMLInst.ToysList.Count > 0)){
			btnSticker.SetActive(true);
		}
		rope = (TrainRoot.FindChild("Train/rope")).gameObject;
		whistleTop = (TrainRoot.FindChild("Train/engine/whistleTop")).gameObject;
		whistleSmoke = (TrainRoot.FindChild("Train/engine/whistle_smoke")).gameObject;
		whistleSmoke.SetActive (false);
		StartCoroutine ("LionEngineAnim");

		// When the screen is reached through a leaf transition, the lion appears after
		// visibleDelay instead of immediately.
		if(StackManager.IsLeafAnimation){
		    Invoke("visibleDriver",visibleDelay);
		}else{
			LionEngine.SetActive(true);
		}

		if(Constants.isBackToMain){
			GameObject.Find("SoundObj").GetComponent<AudioSource>().volume = 1f;
		}
		
		(transform.FindChild("Train-Root/LionCamera")).GetComponent<Camera>().aspect =   Camera.main.aspect;
	}
		
	/// <summary>
	/// Shows the lion and grows it from zero width over 0.1 s.
	/// </summary>
	void visibleDriver(){				
		LionTrain.gameObject.SetActive(true);                                      
	 	iTween.ScaleFrom(LionEngine, iTween.Hash("x", 0,"time", .1f,"easeType", iTween.EaseType.linear));
		LionEngine.SetActive(true);
	}
			
	void Awake () {
	}
	

	/// <summary>
	/// Runs on every enable, and before Start on the first one. By the time the 0.1 s Invoke fires,
	/// Start has assigned the track fields that TrackAnimNew reads.
	/// </summary>
	void OnEnable () {
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
		StartCoroutine("startMovie");
		Invoke("StartBGTrain",0.1f);
	}

	/// <summary>
	/// The intro movie plays only on a fresh entry, not when returning to the main screen.
	/// isMovieRunning stays set across the playback call and is cleared one frame plus 0.02 s
	/// later.
	/// </summary>
	IEnumerator startMovie(){
		if(!Constants.isBackToMain){			
			Constants.isMovieRunning = true;
			Handheld.PlayFullScreenMovie("title-intro.mp4",
			                             Color.black,
			                             FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.Fill);
		}
		yield return new WaitForEndOfFrame();
		yield return new WaitForSeconds(.02f);
		Constants.isMovieRunning = false;
		
	}
	
	/// <summary>
	/// With isBGWithRender set, an existing MainBackAnim restarts, or a new one is spawned at scale
	/// 64. Otherwise the MainBack background, if present, restarts its animations. The track scroll
	/// starts in either case.
	/// </summary>
	void StartBGTrain(){
		if(isBGWithRender){
			if (GameObject.Find ("MainBackAnim") == null) {
				GameObject mainBackAnim = StackManager.SpawnUIObjectFromResource ("UIPrefeb", "MainBackAnim");
				mainBackAnim.transform.localScale = new Vector3(64f,64f,64f);
				mainBackAnim.transform.localPosition = new Vector3(0f,0f,680f);				
			}else{
				GameObject.Find ("MainBackAnim").GetComponent<ParallaxScroll>().StartAnim();
			}			
		}else{
			if(GameObject.Find("MainBack")){
				GameObject.Find("MainBack").GetComponent<BackGround>().StartAllAnim();	
			}
		}
		StartCoroutine("TrackAnimNew");
	}
	
	void PlayBG(){
		StackManager.Instance.PlayBGSound ();
	}
	
	/// <summary>
	/// Moves the track parent 3 units right per tick and leapfrogs the two track pieces. Each time
	/// x reaches currentScreen * 1200, currentScreen increments, and the piece for that number
	/// (Track1 when even, Track2 when odd) moves to -currentScreen * 1200. Example: at x 1200 with
	/// currentScreen 1, the counter becomes 2 and Track1 moves to -2400, which is 1200 units left
	/// of the parent's origin. The loop never ends by itself.
	/// </summary>
	IEnumerator TrackAnimNew() {
		
		if(TrackParent != null) {
			while(true) {
				Vector2 position = TrackParent.GetComponent<RectTransform>().anchoredPosition;
				if(position.x >= currentScreen*1200) {
					currentScreen ++;
					if(currentScreen % 2 == 0) {
						Track1.GetComponent<RectTransform>().anchoredPosition = new Vector2(-currentScreen*1200, -183);
					} else {
						Track2.GetComponent<RectTransform>().anchoredPosition = new Vector2(-currentScreen*1200, -183);
					}
				}
				TrackParent.GetComponent<RectTransform>().anchoredPosition = new Vector2(position.x = position.x+3.0f, position.y);
				yield return new WaitForSeconds(0.01f);
			}
		}
	}
	
	/// <summary>
	/// Stops the same background that StartBGTrain started, then stops the track loop by name and
	/// hides the lion.
	/// </summary>
	void OnDisable () {
		if(isBGWithRender){
			if (GameObject.Find ("MainBackAnim")) {
				GameObject.Find ("MainBackAnim").GetComponent<ParallaxScroll>().StopAllAnim();
			}
		}else{
			if (GameObject.Find ("MainBack")) {
				GameObject.Find ("MainBack").GetComponent<BackGround>().StopAllAnim();
			}
		}	
		StopCoroutine("TrackAnimNew");
		LionEngine.SetActive (false);
	}

	/// <summary>
	/// Counts how many 1200-unit lengths the track has scrolled. The value persists across disable
	/// and enable, as does the track position.
	/// </summary>
	int currentScreen = 1;
	
	/// <summary>
	/// Each Constants.IsHide flag that is true shows its carriage and its wheel set; a false flag
	/// hides both.
	/// </summary>
	void ManageModes(){
		if(Constants.IsHideABC){
			TrainEngine1.SetActive (true);
			WheelEngine1.SetActive (true);
		}else{
			TrainEngine1.SetActive (false);
			WheelEngine1.SetActive (false);
		}
		
		if(Constants.IsHideabc){
			TrainEngine2.SetActive (true);
			WheelEngine2.SetActive (true);
		}else{
			TrainEngine2.SetActive (false);
			WheelEngine2.SetActive (false);
		}
	
		if(Constants.IsHideLearn){
			TrainEngine3.SetActive (true);
			WheelEngine3.SetActive (true);
		}else{
			TrainEngine3.SetActive (false);
			WheelEngine3.SetActive (false);
		}
		
		if(Constants.IsHideMatch){
			TrainEngine4.SetActive (true);
			WheelEngine4.SetActive (true);
		}else{
			TrainEngine4.SetActive (false);
			WheelEngine4.SetActive (false);
		}
		
		// Active carriages whose names contain "engine" (except the engine itself) are packed left
		// to right from x 192 in steps of 170, in hierarchy order. Inactive carriages keep their
		// old positions.
		int childCount = 0;
		float dist = 170f;
		float startDist = 192f;
		foreach (Transform child in Train.transform)
        {
			if (child.name != "engine" && child.gameObject.activeSelf && child.name.Contains("engine"))
			{
				childCount ++;
				Vector3 cPos = child.localPosition;
				child.localPosition = new Vector3 (startDist, cPos.y, cPos.z);
				startDist += dist;
			}
        }
		
		// The wheel pass repeats the same layout, and its count is the one used below for centring
		// and delays.
		childCount = 0;
		startDist = 192f;
		foreach (Transform child in TrainWheel.transform)
        {
			if (child.gameObject.activeSelf && child.name.Contains("engine"))
			{
				childCount ++;
				Vector3 cPos = child.localPosition;
				child.localPosition = new Vector3 (startDist, cPos.y, cPos.z);
				startDist += dist;
			}
        }
		
		// With more than one carriage the train shifts left 75 per carriage; with one carriage it
		// shifts 175; with none it stays at 0. Example: three carriages sit at 192, 362 and 532,
		// and the train moves to x -225.
		Vector3 pPos = Train.transform.localPosition;
		if (childCount > 1) {
			Train.transform.localPosition = new Vector3 (0-(75 * childCount), pPos.y, pPos.z);
			TrainWheel.transform.localPosition = new Vector3 (0-(75 * childCount), pPos.y, pPos.z);
		} else {
			Train.transform.localPosition = new Vector3 (0-(175 * childCount), pPos.y, pPos.z);
			TrainWheel.transform.localPosition = new Vector3 (0-(175 * childCount), pPos.y, pPos.z);
		}
		
		// The two delays always add up to 1 s, so the new screen always opens 1 s after the press.
		// Fewer carriages only make the lion hide later. Zero or four carriages use the 0.4 / 0.6
		// default.
		visibleModeCnt = childCount;
		if(visibleModeCnt == 3){
			hideDelay = 0.5f;
			visibleDelay = 0.5f;
		}else if(visibleModeCnt == 2){
			hideDelay = 0.55f;
			visibleDelay = 0.45f;
		}else if (visibleModeCnt == 1){
		    hideDelay = 0.6f;
			visibleDelay = 0.4f;
		}else{
			hideDelay = 0.4f;
			visibleDelay = 0.6f;	
		}
	}
	

	/// <summary>
	/// Ignored while a leaf transition is running, as is the stickers button.
	/// </summary>
	public void OnSettingsButtonPressed () {
		if (!StackManager.IsLeafAnimation) {
			StackManager.Instance.PlayAudio ();
			StackManager.SpawnUIObjectFromResource ("UIPrefeb", "GrownUPScreen");
		}
	}
	
	public void OnMoreButtonPressed () {
		StackManager.Instance.PlayAudio();
		StackManager.Instance.OpenMoreApp ();
	}
	
	public void OnRateUSButtonPressed () {
		StackManager.Instance.PlayAudio();
		StackManager.Instance.OpenRateUS ();
	}
	
	public void OnStickersButtonPressed () {
		if (!StackManager.IsLeafAnimation) {
			StackManager.Instance.PlayAudio ();
			StackManager.SpawnObjectFromResource ("UIPrefeb", "StickerShowcase", true);
		}
	}

	/// <summary>
	/// Setting IsLeafAnimation blocks the other transition buttons, and nothing in this class
	/// clears it.
	/// </summary>
	public void OnLearnButtonPressed () {
		if (!StackManager.IsLeafAnimation) {
			StackManager.IsLeafAnimation = true;
			StartCoroutine ("ChangeScreen", "FindLetter");
		}
	}
	
	/// <summary>
	/// Spawns the leaves overlay and hides the lion after hideDelay. After visibleDelay it closes
	/// the current screen through StackManager and opens screenName. FindLetter is told it was
	/// opened from Main.
	/// </summary>
	IEnumerator ChangeScreen(string screenName){
		GameObject leaves = StackManager.SpawnUIObjectFromResource ("UIPrefeb", "Leaves");
		leaves.GetComponent<RectTransform>().localScale = new Vector3(64f,64f,64f);
		leaves.transform.localPosition= Vector3.zero;
		StackManager.Instance.PlayAudio();	
		yield return new WaitForSeconds(hideDelay);	 
		LionEngine.SetActive (false);				
		yield return new WaitForSeconds(visibleDelay);		
			StackManager.close();
		GameObject screen = StackManager.SpawnObjectFromResource ("UIPrefeb",screenName , true);
		if (screenName == "FindLetter"){
			screen.GetComponent<FindLetter>().Location = "Main";
		}
		
	} 

	public void OnMatchButtonPressed () {
		if (!StackManager.IsLeafAnimation) {
			StackManager.IsLeafAnimation = true;
			StartCoroutine ("ChangeScreen", "MatchLetter");
		}
	}
	
	/// <summary>
	/// Moves every descendant, but not the parent itself, to layer 5. Objects whose names contain
	/// MaskCube are instead scaled to zero, and their children are left untouched.
	/// </summary>
	void ChangeLayer(Transform parent){
		if(parent.childCount>0){		    
					foreach (Transform child in parent)
                            {
					   if( child.name.Contains("MaskCube")){
					       child.localScale = Vector3.zero;
					   }else{	   
						child.gameObject.layer = 5;
						ChangeLayer(child);	  
						}
					}	        
		}
	}
	
	/// <summary>
	/// Unlike ChangeLayer, this also changes the object itself and makes no MaskCube exception.
	/// </summary>
	void SetLayerRecursively(GameObject gameObject, int layer)
    {
	
        gameObject.layer = layer;
        foreach (Transform child in gameObject.transform)
        {
		SetLayerRecursively(child.gameObject,layer);
	}
    }
	
	/// <summary>
	/// On first launch the lion is hidden and the flag is cleared, so later calls change its layer
	/// instead.
	/// </summary>
	void HideLion(){
		if(Constants.isAppLaunchFirst){				
			Constants.isAppLaunchFirst = false;
			LionEngine.SetActive (false);
		}else{				
			ChangeLayer(LionEngine.transform);
		}
	}	
		
	/// <summary>
	/// Uses the same one-second timing as ChangeScreen, but opens LetterSelection without calling
	/// StackManager.close and passes the letter-case choice on.
	/// </summary>
	IEnumerator OpenTraceScreen(bool isSmallABC)
	{
		GameObject leaves = StackManager.SpawnUIObjectFromResource ("UIPrefeb", "Leaves");
		leaves.GetComponent<RectTransform>().localScale = new Vector3(64f,64f,64f);
		leaves.transform.localPosition= Vector3.zero;
		StackManager.Instance.PlayAudio();		
		yield return new WaitForSeconds(hideDelay);		
			LionEngine.SetActive (false);		
		yield return new WaitForSeconds(visibleDelay);
			GameObject LetterObj = StackManager.SpawnObjectFromResource ("UIPrefeb", "LetterSelection" , true);
			LetterObj.GetComponent<LetterSelect>().SetLetter(isSmallABC);
		
	}

	public void OnTraceButtonPressed (bool isSmallABC) {
		if (!StackManager.IsLeafAnimation) {
			StackManager.IsLeafAnimation = true;
			StartCoroutine ("OpenTraceScreen",isSmallABC);
		}
	}
	
	/// <summary>
	/// Opens TeachMode at once, with no leaf transition and no IsLeafAnimation check.
	/// </summary>
	public void OnTeachButtonPressed () {
		StackManager.Instance.PlayAudio ();
		StackManager.SpawnObjectFromResource ("UIPrefeb", "TeachMode", true);
	}
	
	/// <summary>
	/// Idle loop: after 3 s the smoke is hidden, and Range(0,2) picks 0 (whistle) or 1 (wave), each
	/// after 2 s more. The whistle pulls the rope down 0.4 and the whistle top up 0.15 at 0.4 s,
	/// returns both at 1 s, and shows smoke at 0.5 s. A cycle lasts 5.5 s or 5 s.
	/// </summary>
	IEnumerator LionEngineAnim(){		
		yield return new WaitForSeconds(3);
		whistleSmoke.SetActive (false);
		int rnd = UnityEngine.Random.Range(0,2);
		if(rnd == 0){
			yield return new WaitForSeconds(2);
			LionTrain.Train_Whistle();
			iTween.MoveBy(rope, iTween.Hash("y",-.4f,"delay",.4f, "time", .35f,"easeType", iTween.EaseType.linear));
			iTween.MoveBy(rope, iTween.Hash("y",.4f,"delay",1f, "time", .35f,"easeType", iTween.EaseType.linear));			
			iTween.MoveBy(whistleTop, iTween.Hash("y",.15f,"delay",.4f, "time", .35f,"easeType", iTween.EaseType.linear));
			iTween.MoveBy(whistleTop, iTween.Hash("y",-.15f,"delay",1f, "time", .35f,"easeType", iTween.EaseType.linear));
			yield return new WaitForSeconds(.5f);
			whistleSmoke.SetActive (true);
		}else{
		    yield return new WaitForSeconds(2);
			LionTrain.Train_HI();
		}
		// Restarts itself by name, so the loop runs until the object is disabled or StopCoroutine
		// is called with this name.
		StartCoroutine ("LionEngineAnim");
	}		
}
