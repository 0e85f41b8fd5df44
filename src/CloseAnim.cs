/*
 * A slide-to-close control. OnDowned stores the touching finger, plays audio and shows the
 * overlay. onDrag then slides the handle sideways after that finger, and past a threshold it
 * starts the close routine chosen by Location and destroys itself. OnUpped and FromPause put the
 * handle back. The static isCloseAnim and Constants.isTouchAvailable are set while a drag is under
 * way.
 */
using UnityEngine;

public class CloseAnim : MonoBehaviour
{

	public static bool isCloseAnim = false;
	/// <summary>
	/// Computed once for the class from the screen size, e.g. 1024x768 gives 1.33, which takes the
	/// branch in Start.
	/// </summary>
	public static float aspectRatio = (float)Screen.width / (float)Screen.height;
	public string Location="Find";

	private float closeLeftX;

	private GameObject Close_Right;
	private GameObject Close_Left;
	private GameObject trans_BG;
	private GameObject Arrow;
	private GameObject Hand;

	private Vector3 Pos_right;
	public RuntimeAnimatorController handAnim;
	
	private bool isdrag;
	private int finger_ID;

	// Use this for initialization
	void Start ()
	{
		this.Close_Right = this.transform.FindChild ("Close_Right").gameObject;
		this.Close_Left = this.transform.FindChild ("Close_Left").gameObject;
		this.trans_BG = this.transform.FindChild ("transBG").gameObject;
		this.Arrow = this.transform.FindChild ("arrow").gameObject;
		this.Hand = this.transform.FindChild ("hand").gameObject;
		
		// Drag threshold in the handle's local units: 160 to the right of the left handle.
		closeLeftX = Close_Left.transform.localPosition.x + 160;
		ShowOverlay (false);
		// The right handle's resting position is read 0.02 seconds later, not now. OnUpped and
		// FromPause restore it from Pos_right.
		Invoke ("GetPosition", 0.02f);

		if(aspectRatio< 1.5)
		{
			Close_Right.GetComponent<RectTransform>().localPosition = new Vector3(Close_Right.GetComponent<RectTransform>().localPosition.x, Close_Right.GetComponent<RectTransform>().localPosition.y, 0);
		}
	}
	
	private void GetPosition ()
	{
		Pos_right = Close_Right.transform.localPosition;
	}
	
	private void ShowOverlay (bool isOn)
	{
		Close_Left.SetActive (isOn);
		trans_BG.SetActive (isOn);
		Arrow.SetActive (isOn);
		Hand.SetActive (isOn);
		// Only ever sets the flag, never clears it, so each caller that hides the overlay clears
		// isCloseAnim itself.
		if (isOn) {
			isCloseAnim = true;
		}
	}
	
	public void onDrag (GameObject close)
	{
		if (Input.touchCount > 0) {
			// Began and Ended touches are skipped, so only moving or resting touches from the
			// stored finger drag the handle.
			foreach (Touch touch in  Input.touches) {
				if (touch.phase == TouchPhase.Began) {
					continue;
				}
				if (touch.phase == TouchPhase.Ended) {
					continue;
				}
				
				if (finger_ID == touch.fingerId) {
					// On the first drag frame the hint hand is hidden and its Animator removed.
					// OnUpped and FromPause add it back with handAnim.
					if (!isdrag) {
						Hand.SetActive (false);
						isdrag = true;
						Destroy (Hand.GetComponent<Animator>());
					}
					
					Vector3 vecInput = Camera.main.ScreenToWorldPoint (touch.position);
					vecInput.z = 0f;
					
					Canvas ParentCanvas = GameObject.Find ("Maincanvas").GetComponent<Canvas> ();
					// The point goes from screen to world, back to screen, then to Maincanvas
					// local space and out to world. Only the x is applied, so the handle moves
					// sideways only.
					vecInput = Camera.main.WorldToScreenPoint (vecInput);
					vecInput = new Vector3 (vecInput.x, vecInput.y, 0f);
					Vector2 localPoint;
					RectTransformUtility.ScreenPointToLocalPointInRectangle ((GameObject.Find ("Maincanvas").transform as RectTransform), vecInput, ParentCanvas.worldCamera, out localPoint);
					close.transform.position = new Vector3 (GameObject.Find ("Maincanvas").transform.TransformPoint (localPoint).x, close.transform.position.y,close.transform.position.z);
					
					if (close.transform.localPosition.x < closeLeftX) {
                        

						isCloseAnim = false;
						Constants.StickerScreenLaunch = 0;
						if( Location == "Find")
						{
							GameObject.Find("FindLetter").GetComponent<FindLetter>().StartCoroutine("CloseScreen");
						}
						else if( Location == "Match")
						{
							GameObject.Find("MatchLetter").GetComponent<MatchLetter>().StartCoroutine("CloseScreen");
						}
				      	else if( Location == "gameplay")
						{
							GameObject.Find("GamePlayUI").GetComponent<GameplayUI>().OnBtnClose();
						}
						// Location is cleared before the object is destroyed.
						Location= string.Empty;
						Destroy (gameObject);
					}
				}
			}
		}
	}
	
	public void OnDowned ()
	{
		if (Input.touchCount > 0) {
			foreach (Touch touch in  Input.touches) {
				if (touch.phase == TouchPhase.Began) {
					// Each Began touch overwrites finger_ID, so with several new touches the last
					// one wins.
					finger_ID = touch.fingerId;
					Constants.isTouchAvailable = false;
					StackManager.Instance.PlayAudio ();
					ShowOverlay (true);
				}
			}
		}
	}
	
	public void FromPause(){
		isCloseAnim = false;
		Constants.isTouchAvailable = true;
		isdrag = false;
		if (Hand.GetComponent<Animator> () == null) {
			Hand.AddComponent<Animator>().runtimeAnimatorController = handAnim;
		}
		Close_Right.transform.localPosition = Pos_right;
		ShowOverlay (false);
	}
	
	public void OnUpped (GameObject close)
	{
		if (Input.touchCount > 0) {
			foreach (Touch touch in  Input.touches) {
				if (touch.phase == TouchPhase.Ended) {
					// Any Ended touch resets the drag, whichever finger it belongs to.
					finger_ID = 0;
					isCloseAnim = false;
					Constants.isTouchAvailable = true;
					isdrag = false;
					if (Hand.GetComponent<Animator> () == null) {
						Hand.AddComponent<Animator>().runtimeAnimatorController = handAnim;
					}
					Close_Right.transform.localPosition = Pos_right;
					ShowOverlay (false);
				}
			}
		}
	}
	
	void OnDisable ()
	{
		isCloseAnim = false;
		Constants.isTouchAvailable = true;
	}
}
