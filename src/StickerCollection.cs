/*
 * Runs a reward screen that alternates, by the parity of the saved GiftCount, between a surprise
 * gift and a sticker board. In gift mode the box scales in, playTitle enables it and calls
 * OnGiftClick, and ToysFromGift opens it, picks a random toy, records it through XMLParser and
 * lets a tap on the toy close the screen. In sticker mode SetStickers fills eight Container slots
 * with shuffled stickers, and addStickersOnBoard rebuilds earlier placements from
 * XMLParser.XMLInst.lstStckrs. DownSticker, dragSticker and PutStickerOnBoard then let one tracked
 * finger drag a single sticker onto the board. Timed Invoke calls open input through
 * Constants.isTouchAvailable and isStickerPick, and OnDisable restores the surrounding scene.
 */
using System.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StickerCollection : MonoBehaviour {

	private GameObject GiftBox;
	private GameObject Toy;
	private GameObject btnSticker;

	/// <summary>
	/// Set once ToysFromGift starts, so OnGiftClick cannot open the box a second time.
	/// </summary>
	private bool isGiftCollected=false;

	/// <summary>
	/// Compared against "Gameplay", "Find" and "Match" to choose the sound timing, the object
	/// ManageMode looks up and the background mode in OnCloseButtonPressed.
	/// </summary>
	public string Location;
	public Sprite OpenGft;
	/// <summary>
	/// While true, dragging and dropping are ignored. It starts true, AllowDrag clears it once the
	/// board is laid out, and a successful drop sets it again, so each visit places at most one
	/// sticker.
	/// </summary>
	private bool isStickerPick=true;
	/// <summary>
	/// Name of the next Container slot SetStickers writes to; it counts 1 to 8 across the four
	/// sticker groups.
	/// </summary>
	private int stickerCount=1;
	private GameObject gameplay;
	private GameObject container;
	/// <summary>
	/// Id of the finger holding a sticker, or -1 when none is held; DownSticker sets it and
	/// PutStickerOnBoard resets it.
	/// </summary>
	private int finger_ID = -1;
	private Vector3 StckrObjPos = Vector3.one;
	/// <summary>
	/// Home local position of each Container slot, indexed by slot name minus one; a sticker
	/// dropped outside the board goes back here.
	/// </summary>
	List<Vector3> Posstickers = new  List<Vector3>();
	/// <summary>
	/// Next left and right x positions used by animationDone; each moves 1.6 further out after use.
	/// </summary>
	float xPosL=-0.8f, xPosR=2.5f;
	int placedCount;

	GameObject hand;
	GameObject helpSticker;
	GameObject helpHand;
	/// <summary>
	/// Sticker keys in the form "group_index", shuffled so that entry i-1 belongs to Container slot
	/// i.
	/// </summary>
	List<string> lstStickers;
	/// <summary>
	/// Number of reward screens shown so far, loaded from PlayerPrefs in Start; its parity chooses
	/// the mode.
	/// </summary>
	public int GiftCount;
	bool isSurprisingGift = false;
	bool isToyClick = false;

	public RuntimeAnimatorController gftAnim;
	public RuntimeAnimatorController GiftStand;
	public RuntimeAnimatorController ToyAnim;
	public RuntimeAnimatorController CommonAnim;

	public AudioClip clip_giftOpen;
	public AudioClip clip_giftFall;
	public AudioClip clip_giftRotate;
	public AudioClip clip_rays;
	public AudioClip clip_stickerDrag;
	public AudioClip clip_stickerDrop;
	public AudioClip clip_GiftAppear0;
	public AudioClip clip_GiftAppear1;
	public AudioClip clip_StickerTitle;
	public AudioClip clip_GiftShaking;
	LionAnimModel lion;
	AudioSource thisSource;

	// Use this for initialization
	void Start () {
		thisSource = GetComponent <AudioSource>  ();
		StackManager.isbackButtonAvailable = false;
		Constants.isTouchAvailable = false;
		lion = transform.FindChild ("Lion").GetComponent <LionAnimModel> ();
		isToyClick = false;
		// Even count shows the sticker board and odd shows the gift; the count is then saved plus
		// one, so the modes alternate. Example: a stored 4 gives the board and saves 5, so the
		// next visit shows the gift.
		GiftCount = PlayerPrefs.GetInt ("GiftCount", GiftCount);
		if (GiftCount % 2 == 0) {
			isSurprisingGift = false;
		} else {
			isSurprisingGift = true;
		}
		GiftCount = GiftCount + 1;
		PlayerPrefs.SetInt ("GiftCount", GiftCount);
		// Pushed onto StackManager's stack; OnCloseButtonPressed later leaves through
		// StackManager.close.
		StackManager.Push (this.gameObject);
		GiftBox = transform.FindChild ("Gift").gameObject;
		container = transform.FindChild ("Container").gameObject;
		hand = transform.FindChild ("Selection/Balloon/Hand").gameObject;
		btnSticker = transform.FindChild ("btnSticker").gameObject;
		btnSticker.SetActive (false);
		helpHand = transform.FindChild ("Container/HandAnimSticker").gameObject;

        if (!isSurprisingGift) {
			transform.FindChild ("GiftRays").gameObject.SetActive (false);
			Destroy (transform.FindChild ("Selection").gameObject);
			GiftBox.SetActive (false);
			hand.SetActive (false);
			container.SetActive (true);
		} else {
			// The particle object is renamed "star" so DisableGiftBox, EnableGiftBox and
			// ToysFromGift can find it by that name.
			GameObject giftStars = (GameObject)Instantiate (Resources.Load ("Particles/prefab/gift/gift stars")); 
            giftStars.name = "star";
			giftStars.transform.SetParent (this.transform);
			giftStars.transform.localPosition = new Vector3 (0,-75f,0);
			giftStars.transform.localScale = Vector3.one;
			container.SetActive (false);
            
			iTween.ScaleFrom (GiftBox, iTween.Hash("x", 0, "y", 0f, "time", 0.5f, "easeType", iTween.EaseType.linear, "oncomplete", "GiftArrived", "oncompletetarget", this.gameObject));
			// Keeps the box visible for the scale-in but hides rays, stars, hand and selection
			// until playTitle enables them.
			DisableGiftBox ();

		}
        Invoke ("ScaleStickerContainer", 0.1f);

        // All three locations use the same timing: shaking at 0.75 s for a gift, then playTitle at
        // 2.5 s. For any other Location neither is scheduled, so isTouchAvailable stays false.
        if (Location == "Gameplay") {
			if (isSurprisingGift) {
				Invoke ("playShaking", 0.75f);
			}
			Invoke ("playTitle", 2.5f);
		} else if (Location == "Find") {
			if (isSurprisingGift) {
				Invoke ("playShaking", 0.75f);
			}
			Invoke ("playTitle", 2.5f);
		} else if (Location == "Match") {
			if (isSurprisingGift) {
				Invoke ("playShaking", 0.75f);
			}
			Invoke ("playTitle", 2.5f);
		}

		// Sticker mode builds the hidden board stickers here; StickerArrangements reveals them
		// later by name, so this call must come first.
		if (!isSurprisingGift) {
			lstStickers = new List<string> ();
			SetStickers ();
			if (Constants.IsStickerReloaded) {
				Constants.IsStickerReloaded = false;
			}
			addStickersOnBoard (false);
			StartCoroutine (StickerArrangements ());
		}
		StartCoroutine ("startPointingAnim");

		StackManager.Instance.MainBackground.SetActive(false);
    }

	/// <summary>
	/// Plays only when Constants.SOUND_STATUS is 0, the value every sound check here treats as
	/// sound on.
	/// </summary>
	void playShaking()
	{
		if (Constants.SOUND_STATUS == 0) {
			GetComponent <AudioSource>().PlayOneShot (clip_GiftShaking);
		}
	}

	void ScaleStickerContainer(){
		iTween.ScaleFrom (container, iTween.Hash("x", 0, "y", 0f, "time", 0.5f, "easeType", iTween.EaseType.linear));
	}

	/// <summary>
	/// Needs the child named "star" that Start creates in gift mode.
	/// </summary>
	void DisableGiftBox()
	{
		transform.FindChild ("GiftRays").gameObject.SetActive (false);
		GiftBox.SetActive (true);
		transform.FindChild ("star").gameObject.SetActive (false);
		hand.SetActive (false);
		transform.FindChild ("Selection").gameObject.SetActive (false);
	}

	/// <summary>
	/// Shown once playTitle runs in gift mode; the box sprite is replaced with the "Gift_2"
	/// resource.
	/// </summary>
	void EnableGiftBox()
	{
		transform.FindChild ("GiftRays").gameObject.SetActive (true);
		GiftBox.SetActive (true);
		transform.FindChild ("star").gameObject.SetActive (true);
		hand.SetActive (true);
		transform.FindChild ("Selection/selected").gameObject.SetActive (true);
		GiftBox.GetComponent <Image> ().sprite = Resources.Load <Sprite> ("Gift_2");
	}

	/// <summary>
	/// Runs for the screen's whole life: every 4 to 6 whole seconds, because the int Range excludes
	/// 7, the lion points, jumps or dances with equal chance.
	/// </summary>
	IEnumerator startPointingAnim(){
		while(true){
			yield return new WaitForSeconds (UnityEngine.Random.Range(4, 7));
			int lionAction = UnityEngine.Random.Range (0, 3);
			if (lionAction == 0) {
				lion.Pointing();
			} else if (lionAction == 1) {
				lion.Jump();
			} else {
				lion.Dance ();
			}
		}
	}

	/// <summary>
	/// Adds a star particle at the position of each board sticker already placed in the container.
	/// </summary>
	void addparticleonsticker()
	{
		foreach(Transform item in container.transform)
		{
			if (item.name.Contains ("StickerOnBoard")) {
				GameObject stars = (GameObject)Instantiate(Resources.Load("Particles/prefab/stciker/stars")); 
				stars.transform.SetParent(container.transform);
				stars.transform.localPosition = item.localPosition;
			}
		}
	}

	void playTitle()
	{
		// Input opens here, before OnGiftClick, because OnGiftClick does nothing while touch is
		// unavailable.
		Constants.isTouchAvailable = true;
		if (!isSurprisingGift) {
			if (Constants.SOUND_STATUS == 0) {
				AudioPlayer.PlayOneShotAudio (thisSource,clip_StickerTitle);
			}
			StartCoroutine ("stickerHelp");
			// The help hand shows the sprite of Container slot 2 as the sticker it demonstrates.
			transform.FindChild ("Container/HandAnimSticker/sticker").GetComponent <Image> ().sprite = transform.FindChild ("Container/2").GetComponent <Image> ().sprite;
		} else {
			EnableGiftBox ();
			OnGiftClick ();
		}
		transform.FindChild ("Lion").gameObject.SetActive (true);
		if (UIAspectManager.CurrentAspectRatio < 1.5f) {
			transform.FindChild ("Lion").localPosition = new Vector3 (-318f, -193.35f, -340);
		}
		if (GameObject.Find ("GamePlayBG")) {
			GameObject.Find ("GamePlayBG/Lion").SetActive (false);
		}
	}

	/// <summary>
	/// Shows the help hand for 1.5 s in a 2.5 s cycle. It restarts itself by name, so
	/// StopCoroutine("stickerHelp") in dragSticker can end the loop.
	/// </summary>
	IEnumerator stickerHelp()
	{
		yield return new WaitForSeconds (0.5f);
		helpHand.SetActive (true);
		yield return new WaitForSeconds (1.5f);
		helpHand.SetActive (false);
		yield return new WaitForSeconds (0.5f);
		StartCoroutine ("stickerHelp");
	}

	/// <summary>
	/// Looks up the gameplay object that OnDisable reactivates when the screen closes.
	/// </summary>
	void ManageMode()
	{
		if(Location=="Find")
		{
			gameplay=GameObject.Find("FindLetter");
		}else if(Location=="Match")
		{
			gameplay=GameObject.Find("MatchLetter");
		}
	}

	void GiftArrived()
	{
		
	}
	/// <summary>
	/// With false, creates one hidden StickerOnBoard_n image per saved sticker, walking the list
	/// from the end, at its saved position. With true, shows those same objects by name, so the
	/// false pass must run first. Example: LetterName "3_2" loads "stickers/3/2".
	/// </summary>
	void addStickersOnBoard(bool isVisible)
	{
		for(int cnt=XMLParser.XMLInst.lstStckrs.Count-1;cnt>=0;cnt--)
		{			
			if(!isVisible)
			{
				string[] nameParts=XMLParser.XMLInst.lstStckrs[cnt].LetterName.Split('_');
				GameObject boardSticker=StackManager.SpawnUIObjectFromResource("UIPrefeb","StickerOnBoard");
				boardSticker.GetComponent<Image>().sprite=Resources.Load<Sprite>("stickers/"+nameParts[0]+"/"+nameParts[1]);
				boardSticker.transform.SetParent(container.transform);
				boardSticker.name="StickerOnBoard_"+(cnt+1);
				boardSticker.transform.localScale=Vector3.one;
				boardSticker.transform.localPosition=XMLParser.XMLInst.lstStckrs[cnt].position;
				boardSticker.SetActive(false);
				boardSticker.GetComponent<RectTransform>().sizeDelta = new Vector2(80,80);
				// Moved to the first sibling so it draws behind the draggable slot stickers.
				boardSticker.transform.SetSiblingIndex(0);

			}
			else
			{
				container.transform.FindChild("StickerOnBoard_"+(cnt+1)).gameObject.SetActive(true);
			}
		}
	}

	public void OnGiftClick()
	{
		// Runs only once, only in gift mode, and only after playTitle has opened touch input.
		if (!isGiftCollected && isSurprisingGift && Constants.isTouchAvailable) {
			transform.FindChild ("Selection/selected").gameObject.SetActive (false);
			transform.FindChild ("Selection/Balloon/Gift").gameObject.SetActive (false);
			transform.FindChild ("Selection/Balloon/boxrays").transform.localScale = Vector3.one;
			transform.FindChild ("GiftRays").gameObject.SetActive (false);
			// The box's own Animator is removed and its transform reset so that the opening
			// animation on the first child starts from a neutral pose.
			Destroy (GiftBox.GetComponent <Animator> ());
			GiftBox.transform.localScale = Vector3.one;
			GiftBox.transform.localEulerAngles = Vector3.zero;
			GiftBox.transform.FindChild ("GiftCap").localScale = Vector3.one;
			GiftBox.transform.GetChild (0).gameObject.AddComponent<Animator>().runtimeAnimatorController = gftAnim;
			StartCoroutine ("ToysFromGift");
		}
	}

	/// <summary>
	/// Opening sequence of about 3.5 s in total: sounds and particles, then a random toy that grows
	/// to scale 5 and rises, then the gift-appear and fall sounds. After that the sticker button
	/// and rays appear, the toy pulses, and the Next button starts its loop.
	/// </summary>
	IEnumerator ToysFromGift()
	{
		hand.SetActive (false);
		isGiftCollected = true;
		if(Constants.SOUND_STATUS==0)
		{
			AudioPlayer.PlayOneShotAudio (thisSource,clip_giftRotate);
		}
        GiftBox.transform.localScale = Vector3.one;
		if(Constants.SOUND_STATUS==0)
		{
			AudioPlayer.PlayOneShotAudio (thisSource,clip_giftOpen);
		}
		yield return new WaitForSeconds (0.02f);
		if(Constants.SOUND_STATUS==0)
		{
			AudioPlayer.PlayOneShotAudio (thisSource,clip_rays);
		}
		GameObject particle = (GameObject)Instantiate (Resources.Load ("Particles/prefab/gift/box open"));
        particle.transform.SetParent (this.transform);
		particle.transform.localPosition = new Vector3 (0, -80f, 0);

		// The int Range excludes 26, so the toy number is 1 to 25 and selects the sprite
		// "toys/<n>".
		int toyNumber=UnityEngine.Random.Range(1,26);
		if (toyNumber >= 26) {
			toyNumber = 1;
		}
		Destroy (transform.FindChild ("star").gameObject);
		Destroy (transform.FindChild ("Selection").gameObject);
		GameObject newToy=StackManager.SpawnUIObjectFromResource("UIPrefeb","ToyFromGift");
		newToy.GetComponent<Image>().sprite=Resources.Load<Sprite>("toys/"+toyNumber.ToString());
		newToy.transform.SetParent (this.transform);
		newToy.GetComponent<RectTransform>().sizeDelta = new Vector2(80,80);
		newToy.transform.localScale = Vector3.zero;
		newToy.transform.localPosition = new Vector3 (0, -75f, 0);
		// The toy is named by its number, and XMLParser.XMLInst.CreateToy receives that name.
		newToy.name = toyNumber.ToString ();
		Toy = newToy;
		lion.Dance ();
		XMLParser.XMLInst.CreateToy (Toy.name);
		// OnToyClick acts only at scale 5 or more, so the toy is tappable only after this
		// one-second grow. The later ping-pong between 5 and 5.5 keeps it tappable.
		iTween.ScaleTo (newToy, iTween.Hash ("x", 5f, "y", 5f, "z", 1, "time", 1f,"EaseType",iTween.EaseType.easeOutSine));
		iTween.MoveBy (newToy, iTween.Hash ("y", 2f, "time", 2f,"EaseType",iTween.EaseType.linear));
		yield return new WaitForSeconds (0.5f);

		int rndm = UnityEngine.Random.Range (0, 2);
		if (rndm == 0) {
			if(Constants.SOUND_STATUS==0)
			{
				AudioPlayer.PlayOneShotAudio (thisSource,clip_GiftAppear0);
			}
		} else {
			if(Constants.SOUND_STATUS==0)
			{
				AudioPlayer.PlayOneShotAudio (thisSource,clip_GiftAppear1);
			}
		}
		yield return new WaitForSeconds (0.5f);
		if(Constants.SOUND_STATUS==0)
		{
			AudioPlayer.PlayOneShotAudio (thisSource,clip_giftFall);
		}
		yield return new WaitForSeconds (0.5f);
		Destroy (GiftBox.GetComponent<Animator> ());
		yield return new WaitForSeconds (0.5f);
		btnSticker.SetActive (true);
		iTween.ScaleBy (Toy, iTween.Hash ("x", 1, "y",1 , "delay", 1f, "time", 0.5f, "easeType", iTween.EaseType.linear));
		transform.FindChild ("GiftRays").gameObject.SetActive (true);
		yield return new WaitForSeconds (1.5f);
		iTween.ScaleTo (Toy, iTween.Hash ("x", 5.5f, "y", 5.5f, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
		GameObject btn = transform.FindChild ("panel_Next/btnNext").gameObject;
		StartCoroutine ("nextAnim", btn);
	}
	/// <summary>
	/// Pulses the button to 1.25, 1, 1.15 and back to 1 over 1.15 s, then restarts itself every 4 s
	/// until stopped or the object is disabled.
	/// </summary>
	IEnumerator nextAnim(GameObject nxt)
	{
		iTween.ScaleTo (nxt, iTween.Hash ("x", 1.25f, "y", 1.25f, "time", 0.25f, "easeType", iTween.EaseType.linear));
		iTween.ScaleTo (nxt, iTween.Hash ("x", 1f, "y", 1f, "delay", 0.25f,"time", 0.25f, "easeType", iTween.EaseType.linear));
		iTween.ScaleTo (nxt, iTween.Hash ("x", 1.15f, "y", 1.15f, "delay", 0.5f,"time", 0.35f, "easeType", iTween.EaseType.linear));
		iTween.ScaleTo (nxt, iTween.Hash ("x", 1f, "y", 1f, "delay", 0.85f,"time", 0.3f, "easeType", iTween.EaseType.linear));
		yield return new WaitForSeconds (4f);
		StartCoroutine ("nextAnim", nxt);
	}

	public void OnToyClick()
	{
		// isToyClick ensures the close runs once, even on repeated taps.
		if (!isToyClick) {
			// Ignores taps while the toy is still growing out of the box.
			if (Toy.transform.localScale.x >= 5) {
				StackManager.Instance.PlayAudio ();
				isToyClick = true;
				// The delay lets the tap sound from StackManager play before the screen closes.
				Invoke ("AfterClickOnToy", 0.5f);
			}
		}
	}

	void AfterClickOnToy()
	{
		OnCloseButtonPressed ();
	}

	/// <summary>
	/// Picks one of two group sets, groups 2 to 5 or 1 to 4, and takes two different random indices
	/// 1 to 5 from each group, filling eight slots. If both indices match, the second becomes the
	/// first index that differs from it: both 3 gives 3 and 1, both 1 gives 1 and 2. The keys are
	/// then shuffled and the sprites reassigned so that slot i shows lstStickers[i-1].
	/// </summary>
	void SetStickers()
	{
		int groupSet = UnityEngine.Random.Range (0, 2);
		if (groupSet == 0) {
			for (int i = 2; i <= 5; i++) {
				int _rndm1 = UnityEngine.Random.Range (1, 6);
				int _rndm2 = UnityEngine.Random.Range (1, 6);
				if (_rndm1 == _rndm2) {
					for (int j = 1; j < 6; j++) {
						if (j != _rndm2) {
							_rndm2 = j;
							break;
						}
					}
				}
				container.transform.FindChild (stickerCount.ToString ()).GetComponent <Image> ().sprite = Resources.Load <Sprite> ("stickers/" + i + "/" + _rndm1);
				stickerCount++;
				container.transform.FindChild (stickerCount.ToString ()).GetComponent <Image> ().sprite = Resources.Load <Sprite> ("stickers/" + i + "/" + _rndm2);
				stickerCount++;
				lstStickers.Add (i + "_" + _rndm1);
				lstStickers.Add (i + "_" + _rndm2);
			}
		} else {
			for (int i = 1; i <= 4; i++) {
				int _rndm1 = UnityEngine.Random.Range (1, 6);
				int _rndm2 = UnityEngine.Random.Range (1, 6);
				if (_rndm1 == _rndm2) {
					for (int j = 1; j < 6; j++) {
						if (j != _rndm2) {
							_rndm2 = j;
							break;
						}
					}
				}
				container.transform.FindChild (stickerCount.ToString ()).GetComponent <Image> ().sprite = Resources.Load <Sprite> ("stickers/" + i + "/" + _rndm1);
				stickerCount++;
				container.transform.FindChild (stickerCount.ToString ()).GetComponent <Image> ().sprite = Resources.Load <Sprite> ("stickers/" + i + "/" + _rndm2);
				stickerCount++;
				lstStickers.Add (i + "_" + _rndm1);
				lstStickers.Add (i + "_" + _rndm2);
			}
		}

		lstStickers=shuffle (lstStickers);
		for(int i=1;i <= lstStickers.Count; i++)
		{
			string[] nameParts=lstStickers[i-1].Split('_');
			container.transform.FindChild(i.ToString()).GetComponent<Image>().sprite=Resources.Load<Sprite>("stickers/"+nameParts[0]+"/"+nameParts[1]);
		}
	}

	/// <summary>
	/// Draws random elements out of input until it is empty, then returns them in reverse order.
	/// The caller's list is emptied, so only the returned list holds the items.
	/// </summary>
	public List<string> shuffle(List<string> input)
	{
		List<string> shuffled = new List<string> ();
		System.Random random = new System.Random ();
		while (input.Count > 0) {
			int index = random.Next (0, input.Count);
			shuffled.Add (input [index]);
			input.RemoveAt (index);
		}
		input.Clear ();
		input = null;
		random = null;
		shuffled.Reverse ();
		return shuffled;
	}

	/// <summary>
	/// Resets the screen's static and scene state: launch flag, gameplay object and its lion,
	/// leftover particles, leaf scales, MatchLetter canvases and the back button. Location is
	/// cleared too, so it has to be assigned again before the next Start.
	/// </summary>
	void OnDisable (){
		isToyClick = false;
		Constants.StickerScreenLaunch = 0;
		if (gameplay != null) {
			gameplay.SetActive (true);
			if (Location == "Find") {
				gameplay.transform.FindChild ("Lion").gameObject.SetActive (true);
			}
		}
		Location = string.Empty;
		if (GameObject.Find ("StickerPart(Clone)")) {
			Destroy (GameObject.Find ("StickerPart(Clone)"));
		}
		if(transform.FindChild ("star(Clone)")){
			Destroy (transform.FindChild ("star(Clone)").gameObject);
		}
		if (GameObject.Find ("FindLetter")) {
			GameObject.Find("FindLetter").transform.FindChild ("leaves").localScale = Vector3.one;
		}
		if (GameObject.Find ("GamePlay")) {
			GameObject.Find ("GamePlay").transform.FindChild ("leaves").localScale = Vector3.one;
		}
		if (GameObject.Find ("MatchLetter")) {
			Transform matchLetter = GameObject.Find ("MatchLetter").transform;
			foreach (Transform item in matchLetter) {
				if (item.name.Contains ("Letter")) {
					item.GetComponent <Canvas>().enabled = true;
				}
			}
			matchLetter.FindChild ("leaves").localScale = Vector3.one;
		}
		StackManager.isbackButtonAvailable = true;
		Resources.UnloadUnusedAssets ();
	}

	/// <summary>
	/// Replaces any existing GamePlayBG with a fresh one under this object's parent. Its
	/// BGAnimation mode is 1 for Find, 2 for Match or 0 for Gameplay, and then the screen is
	/// closed. For any other Location the background is spawned but the screen stays open.
	/// </summary>
	public void OnCloseButtonPressed()
	{
		StackManager.Instance.PlayAudio ();
        StackManager.Instance.GameplayBackground.SetActive (true);
		if (GameObject.Find ("GamePlayBG")) {
			Destroy (GameObject.Find ("GamePlayBG"));
		}
        GameObject background=StackManager.SpawnUIObjectFromResource("UIPrefeb","GamePlayBG");
		background.transform.SetParent(this.transform.parent);
		if(Location== "Find")
        {
			background.GetComponent<BGAnimation>().Location=1;
            StackManager.close();
        }
        else if(Location =="Match")
        {
			background.GetComponent<BGAnimation>().Location=2;
            StackManager.close();
        }else if(Location =="Gameplay")
        {
			if (GameObject.Find ("GameplayClose")) {
				GameObject.Find ("GameplayClose").SetActive (false);
			}
			background.GetComponent<BGAnimation>().Location=0;
            StackManager.close();
        }
	}

	/// <summary>
	/// Claims the sticker only when no finger is held and no sticker is picked, so only the first
	/// finger to begin a touch can drag.
	/// </summary>
	public void DownSticker(GameObject sticker){
		if (Input.touchCount > 0) {
			foreach (Touch touch in Input.touches) {
				if (touch.phase == TouchPhase.Began) {
					if (finger_ID == -1 && picksticker == null) {
						finger_ID = touch.fingerId;
						picksticker = sticker;
					}
				}
			}
		}
	}

	GameObject picksticker;
	bool isStickerPickup=false;
	/// <summary>
	/// Moves the sticker only for the held finger's moving or stationary phases, and only once
	/// AllowDrag has cleared isStickerPick. The first move stops the help loop and plays the drag
	/// sound once per pickup.
	/// </summary>
	public void dragSticker(GameObject sticker){
		if (Input.touchCount > 0) {
			foreach (Touch touch in Input.touches) {
				if (touch.phase == TouchPhase.Began) {
					continue;
				}
				//If Ended
				if (touch.phase == TouchPhase.Ended) {
					continue;
				}

				if (!isStickerPick && Constants.isTouchAvailable && finger_ID == touch.fingerId) {
					if (picksticker == sticker) {
						if (!isStickerPickup) {
							StopCoroutine ("stickerHelp");
							helpHand.SetActive (false);
							isStickerPickup = true;
							if(Constants.SOUND_STATUS==0)
							{
								AudioPlayer.PlayOneShotAudio (thisSource,clip_stickerDrag);
							}
						}
						 
						// Converts the touch to a world point at z 0, back to a screen point, and
						// then into Maincanvas local space, so the sticker follows the finger in
						// the canvas plane.
						Vector3 worldPos = Camera.main.ScreenToWorldPoint (touch.position);
						worldPos.z = 0;
						Canvas canvas=GameObject.Find("Maincanvas").GetComponent<Canvas>();
						worldPos=Camera.main.WorldToScreenPoint(worldPos);
						worldPos = new Vector3(worldPos.x,worldPos.y, 0);
						Vector2 Pos;
						RectTransformUtility.ScreenPointToLocalPointInRectangle(GameObject.Find("Maincanvas").transform as RectTransform,worldPos, canvas.worldCamera,out Pos);
						sticker.transform.position = GameObject.Find("Maincanvas").transform.TransformPoint(Pos);


						// Only one trail named "Trace" is attached per sticker; PutStickerOnBoard
						// destroys it on release.
						if (sticker.transform.FindChild ("Trace") == null) {
							GameObject trail= StackManager.SpawnObjectFromResource ("Particles", "tracing", true);
							trail.name="Trace";
							trail.transform.SetParent(sticker.transform);
							trail.transform.localScale = Vector3.one;
							trail.transform.localPosition = Vector3.zero;

						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Acts when the held finger ends its touch: it releases the finger and removes the trail, then
	/// tests the sticker's local position against the board area. Below aspect ratio 1.5 the area
	/// is x from -250 to 250 and y from 210 to 620, otherwise x from -200 to 200 and y from 190 to
	/// 520. Example: at aspect 1.33 a drop at (100, 300) is placed; at (100, 150) it goes home.
	/// </summary>
	public void PutStickerOnBoard(GameObject sticker){
		if (Input.touchCount > 0) {
			foreach (Touch touch in Input.touches) {
				if (touch.phase == TouchPhase.Began) {
					continue;
				}
					
				if ((touch.phase == TouchPhase.Ended) && (finger_ID == touch.fingerId) && (!isStickerPick)) {
					picksticker = null;
					finger_ID = -1;
					if (sticker.transform.FindChild ("Trace")) {
						Destroy (sticker.transform.FindChild ("Trace").gameObject);
					}
					if (Singleton<ResolutionDetector>.Instance.AspectRatio < 1.5f) {
						if ((sticker.transform.localPosition.x <= 250) && (sticker.transform.localPosition.x >= -250)) {
							if ((sticker.transform.localPosition.y <= 620) && (sticker.transform.localPosition.y >= 210)) {
								isStickerPick = true;
								// Slot names are "1" to "8", so the name gives the sticker key in
								// lstStickers. The key is saved, and the placement with its local
								// position is added to lstStckrs for later boards.
								int slot = int.Parse (sticker.name);
								XMLParser.XMLInst.CreateSticker (lstStickers [slot - 1]);
								clsStickers boardSticker = new clsStickers ();
								boardSticker.LetterName = lstStickers [slot - 1];
								boardSticker.position = sticker.transform.localPosition;
								XMLParser.XMLInst.lstStckrs.Add (boardSticker);
								// When the scale-in ends, iTween calls StarBack on this object
								// with the sticker as its parameter.
								iTween.ScaleFrom (sticker, iTween.Hash ("x", 3, "y", 3, "time", 1, "easetype", iTween.EaseType.easeInElastic, "oncomplete", "StarBack", "oncompletetarget", this.gameObject, "oncompleteparams", sticker));
								GameObject btn = transform.FindChild ("panel_Next/btnNext").gameObject;
								StartCoroutine ("nextAnim", btn);
								lion.Jump ();
							} else {
								isStickerPickup = false;
								// The help hand's image is named "sticker" and has no home slot,
								// so it is left in place.
								if (sticker.transform.name != "sticker") {
									StckrObjPos = Posstickers [int.Parse (sticker.transform.name) - 1];
									sticker.transform.localPosition = StckrObjPos;
								}
							}
						} else {
							isStickerPickup = false;
							if (sticker.transform.name != "sticker") {
								StckrObjPos = Posstickers [int.Parse (sticker.transform.name) - 1];
								sticker.transform.localPosition = StckrObjPos;
							}
						}
					} else {
						if ((sticker.transform.localPosition.x <= 200) && (sticker.transform.localPosition.x >= -200)) {
							if ((sticker.transform.localPosition.y <= 520) && (sticker.transform.localPosition.y >= 190)) {
								isStickerPick = true;
								int slot = int.Parse (sticker.name);
								XMLParser.XMLInst.CreateSticker (lstStickers [slot - 1]);
								clsStickers boardSticker = new clsStickers ();
								boardSticker.LetterName = lstStickers [slot - 1];
								boardSticker.position = sticker.transform.localPosition;
								XMLParser.XMLInst.lstStckrs.Add (boardSticker);
								iTween.ScaleFrom (sticker, iTween.Hash ("x", 3, "y", 3, "time", 1, "easetype", iTween.EaseType.easeInElastic, "oncomplete", "StarBack", "oncompletetarget", this.gameObject, "oncompleteparams", sticker));
								GameObject btn = transform.FindChild ("panel_Next/btnNext").gameObject;
								StartCoroutine ("nextAnim", btn);
								lion.Jump ();
							} else {
								isStickerPickup = false;
								if (sticker.transform.name != "sticker") {
									StckrObjPos = Posstickers [int.Parse (sticker.transform.name) - 1];
									sticker.transform.localPosition = StckrObjPos;
								}
							}
						} else {
							isStickerPickup = false;
							if (sticker.transform.name != "sticker") {
								StckrObjPos = Posstickers [int.Parse (sticker.transform.name) - 1];
								sticker.transform.localPosition = StckrObjPos;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// While a pickup is active, passes the first container child that has children to
	/// PutStickerOnBoard. That method acts only if the held finger's touch has ended.
	/// </summary>
	public void FromPause(){
		foreach (Transform child in container.transform) {
			if (child.childCount > 0) {
				if (isStickerPickup) {
					PutStickerOnBoard (child.gameObject);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Plays the drop sound, adds stars on the placed sticker, and 1.5 s later adds a highlight
	/// effect to it.
	/// </summary>
	void StarBack(GameObject sticker){
		if(Constants.SOUND_STATUS==0)
		{
			AudioPlayer.PlayOneShotAudio (thisSource,clip_stickerDrop);
		}
		GameObject stars = (GameObject)Instantiate (Resources.Load ("Particles/prefab/stciker/stars"));
		stars.transform.SetParent (sticker.transform);
		stars.transform.localPosition = new Vector3 (0, 0, -1f);

		StartCoroutine (HighLightSticker (sticker));
	}

	IEnumerator HighLightSticker(GameObject sticker)
	{
		yield return new WaitForSeconds (1.5f);
		GameObject highlight = (GameObject)Instantiate (Resources.Load ("Particles/prefab/stciker/highlights")); 
		highlight.transform.SetParent (sticker.transform);
		highlight.transform.localPosition = new Vector3 (0,0,0);
	}

	/// <summary>
	/// Opens the collection views, reveals the saved board stickers, and hides the popup. About one
	/// second later it records the home positions of slots 1 to 8 and allows dragging 0.2 s after
	/// that. A drop needs Posstickers, so dragging stays locked until they exist.
	/// </summary>
	IEnumerator StickerArrangements()
	{
		transform.FindChild ("Collection").gameObject.SetActive(true);
		yield return new WaitForSeconds (0f);
		List<GameObject> stickers = new List<GameObject> ();
		for (int i = 1; i < 9; i++) {
			stickers.Add (transform.FindChild ("Container/"+i).gameObject);
		}

		yield return new WaitForSeconds (0.01f);
		transform.FindChild("CollectorPopup").gameObject.SetActive(true);

		addStickersOnBoard (true);				
		transform.FindChild ("Popup").gameObject.SetActive (false);
		yield return new WaitForSeconds (1f);
		stickers.Clear ();

		stickers = new List<GameObject> ();
		for (int i = 1; i < 9; i++) {
			Posstickers.Add(transform.FindChild ("Container/"+i).localPosition);
		}
		Invoke ("AllowDrag", 0.2f);
	}
	void AllowDrag()
	{
		isStickerPick = false;
	}
	/// <summary>
	/// Places stickers alternately around x 0.75 at y -4.2. Count 0 goes to 0.75, odd counts go
	/// left from -0.8 and even counts go right from 2.5, each 1.6 further out. Example: counts 1, 2
	/// and 3 give -0.8, 2.5 and -2.4.
	/// </summary>
	void animationDone(GameObject sticker)
	{
		if (placedCount == 0) {
			iTween.MoveTo (sticker, iTween.Hash ("x", 0.75f, "y", -4.2f, "time", 0.2f,"easeType",iTween.EaseType.easeInElastic));
		} else if (placedCount % 2 == 0) {
			iTween.MoveTo (sticker, iTween.Hash ("x", xPosR, "y", -4.2f, "time", 0.2f,"easeType",iTween.EaseType.easeInElastic));
			xPosR = xPosR + 1.6f;
		} else if(placedCount % 2 == 1) {
			iTween.MoveTo (sticker, iTween.Hash ("x", xPosL, "y", -4.2f, "time", 0.2f,"easeType",iTween.EaseType.easeInElastic));
			xPosL = xPosL - 1.6f;
		}
		placedCount = placedCount + 1;
	}
}
