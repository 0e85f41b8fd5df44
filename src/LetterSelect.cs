/*
 * Runs the letter picker. Start registers the screen, loads the DefaultLetter data and turns the
 * letter triggers on only when the title clip is due, while SetLetter relabels or hides letters
 * for the chosen case and mode. A letter tap or the close button starts a coroutine that spawns
 * the Leaves transition, waits 0.7 s, then opens either the gameplay screen or the main screen.
 * StackManager.IsLeafAnimation, shared with LeafAnim, blocks taps and hover colour during a
 * transition. The static letterCase decides the overlay prefab, the label case and the case string
 * given to XMLParser.FillData.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using System.Linq;
using UnityEngine.UI;

public class LetterSelect : MonoBehaviour {

	public enum LetterCase
	{
		UpperCase,
		LowerCase
	}
	public static LetterCase letterCase = LetterCase.UpperCase;

	public AudioClip clip_Title;
	public Transform LetterContainer;
	private string xmlPath;
	void Start () {
		StackManager.close (); 
		StackManager.Push(this.gameObject);
		// xmlPath holds the string form of the loaded DefaultLetter resource, which is passed to
		// FillData when a letter is chosen.
		xmlPath = Resources.Load("DataFiles/DefaultLetter").ToString();
		// Letter triggers stay off until playTitle runs 0.3 s later, so no letter can be picked
		// before then.
		foreach(Transform child in LetterContainer){
			child.GetComponent<EventTrigger>().enabled = false;
		}
		Invoke ("playTitle", 0.3f);
	}
	
	private void playTitle(){
		if(Constants.SOUND_STATUS==0){
			AudioPlayer.PlayOneShotAudio(GetComponent<AudioSource>(), clip_Title);
		}
		foreach(Transform child in LetterContainer){
			child.GetComponent<EventTrigger>().enabled = true;
		}
	}

	void OnDisable(){
		// Disabling this screen destroys it, so the SetActive(false) in CloseScreen also removes
		// it.
		Resources.UnloadUnusedAssets();
		Destroy(this.gameObject);
	}

	#region Letter-Set
	public void SetLetter(bool IsLowerCase)
	{
		// When the field is unassigned, the child named LetterContainer is looked up instead.
		if(LetterContainer == null)
		{
			LetterContainer = transform.FindChild("LetterContainer");
		}
		// GameMode 1 only changes the case of the existing labels; any other mode uses the marked
		// letters from XMLParser.
		if(Constants.GameMode == 1)
		{
		
			#region DefaultMode

			if(IsLowerCase)
			{
				
				for(int i = 0; i < LetterContainer.childCount; i++)
				{
					if(LetterContainer.GetChild(i).GetComponent<Text>() != null)
					{
						LetterContainer.GetChild(i).GetComponent<Text>().text = LetterContainer.GetChild(i).GetComponent<Text>().text.ToLower();
					}
				}
				letterCase = LetterCase.LowerCase;
			}
			else
			{

				for(int i = 0; i < LetterContainer.childCount; i++)
				{
					if(LetterContainer.GetChild(i).GetComponent<Text>() != null)
					{
						LetterContainer.GetChild(i).GetComponent<Text>().text = LetterContainer.GetChild(i).GetComponent<Text>().text.ToUpper();
					}
				}
				letterCase = LetterCase.UpperCase;

			}
			#endregion
			
		}
		else
		{
			
			#region Teach-Mode
			if(IsLowerCase)
			{
				
				int checkedCount = XMLParser.XMLInst.lstLetterInfo.
					Where(t=>t.IsLChecked == true).Count();

				// The filtered view applies only when isTeachOnabc is set and at least one letter
				// has IsLChecked. Otherwise every label is lower-cased as in mode 1.
				if(Constants.isTeachOnabc && checkedCount >0)
				{	

					// Child i is paired with lstLetterInfo[i], so the children must be in the same
					// order as the list, and the list needs at least childCount entries. Unmarked
					// letters are hidden rather than relabelled.
					for(int i = 0; i < LetterContainer.childCount; i++)
					{
						if(XMLParser.XMLInst.lstLetterInfo[i].IsLChecked)
						{
							if(LetterContainer.GetChild(i).GetComponent<Text>() != null)
							{
								LetterContainer.GetChild(i).GetComponent<Text>().text = XMLParser.XMLInst.lstLetterInfo[i].Name.ToLower();
							}
						}
						else
						{
							LetterContainer.GetChild(i).gameObject.SetActive(false);
						}
					}
				}
				else
				{

					for(int i = 0; i < LetterContainer.childCount; i++)
					{
						if(LetterContainer.GetChild(i).GetComponent<Text>() != null)
						{
							LetterContainer.GetChild(i).GetComponent<Text>().text = LetterContainer.GetChild(i).GetComponent<Text>().text.ToLower();
						}
					}
				}
				letterCase = LetterCase.LowerCase;

				

			}
			else
			{

				int checkedCount = XMLParser.XMLInst.lstLetterInfo.
					Where(t=>t.IsUChecked == true).Count();

				// Upper-case mirror of the branch above, using IsUChecked and isTeachOnABC.
				if(Constants.isTeachOnABC && checkedCount>0)
				{	
					for(int i = 0; i < LetterContainer.childCount; i++)
					{
						if(XMLParser.XMLInst.lstLetterInfo[i].IsUChecked)
						{
							if(LetterContainer.GetChild(i).GetComponent<Text>() != null)
							{
								LetterContainer.GetChild(i).GetComponent<Text>().text = XMLParser.XMLInst.lstLetterInfo[i].Name.ToUpper();
							}
						}
						else
						{
							LetterContainer.GetChild(i).gameObject.SetActive(false);
						}
					}
				}
				else
				{
					for(int i = 0; i < LetterContainer.childCount; i++)
					{
						if(LetterContainer.GetChild(i).GetComponent<Text>() != null)
						{
							LetterContainer.GetChild(i).GetComponent<Text>().text = LetterContainer.GetChild(i).GetComponent<Text>().text.ToUpper();
						}
					}
				}
				letterCase = LetterCase.UpperCase;

			}
			#endregion
			
		}


	}

	#endregion

	#region Letter-Selection
	public void OnLetterButtonPressed(string LetterName)
	{
		// The flag is set here, before Leaves exists, so a second tap right after the first does
		// nothing; LeafAnim.CloseLeaf clears it again.
		if(!StackManager.IsLeafAnimation) {
				StackManager.IsLeafAnimation = true;
				StartCoroutine ("ChangeScreen", LetterName);	
		}
	}

	IEnumerator ChangeScreen(string LetterName){
		
		GameObject SpawnObject = StackManager.SpawnUIObjectFromResource ("UIPrefeb", "Leaves");
		// Leaves gets the same scale and local position here as in CloseScreen.
		SpawnObject.GetComponent<RectTransform> ().localScale =  new Vector3 (64, 64, 64);
		SpawnObject.transform.localPosition = new Vector3(0,0,-100);
		
		StackManager.Instance.PlayAudio();
		GameObject selected;
		if(letterCase == LetterCase.LowerCase) {
			 selected = StackManager.SpawnUIObjectFromResource ("UIPrefeb", "SelectedLetter");
		}
		else{
			 selected = StackManager.SpawnUIObjectFromResource ("UIPrefeb", "SelectedLetter_Cap");

		}
		// The overlay is parented to the button named "btn" plus the letter and centred on it, for
		// example btnA for "A".
		selected.transform.SetParent(LetterContainer.FindChild("btn"+LetterName));
		selected.transform.localPosition = Vector3.zero;
		if(letterCase == LetterCase.LowerCase) {
			selected.transform.FindChild("txtLetter").GetComponent<Text>().text = LetterName.ToLower();
		}
		else{
			selected.transform.FindChild("txtLetter").GetComponent<Text>().text = LetterName.ToUpper();
		}
		
		
		// Gameplay is built 0.7 s after the leaves start.
		yield return new WaitForSeconds(0.7f);
		StartCoroutine(StartGameplay(LetterName));
		
	}

	IEnumerator StartGameplay(string LetterName)
	{
		
		yield return new WaitForSeconds(0.0f);
		// The letter screen is closed first. GamePlay is then spawned, placed under Maincanvas and
		// given the letter and its data from FillData.
		StackManager.close ();
		GameObject gamePlay = StackManager.SpawnObjectFromResource ("UIPrefeb", "GamePlay", false);
		gamePlay.transform.SetParent(GameObject.Find("Maincanvas").transform);
		gamePlay.GetComponent<DrawLineTest1>().LetterChar = LetterName;
		if (gamePlay.GetComponent<DrawLineTest1>().Character != null)
		{
			// Any list the prefab already holds is cleared before FillData's result replaces it.
			gamePlay.GetComponent<DrawLineTest1>().Character.Clear();
		}
		// letterCase.ToString() passes the enum name, "UpperCase" or "LowerCase".
		gamePlay.GetComponent<DrawLineTest1>().Character = XMLParser.XMLInst.FillData(xmlPath, LetterName, letterCase.ToString());
		// GamePlayUI is spawned only after GamePlay has its letter and data.
		StackManager.SpawnObjectFromResource ("UIPrefeb","GamePlayUI",true);
		
					
	}
	#endregion

	#region Close-Button-Callback
	public void OnCloseButtonPressed()
	{		
		// Ignored while a leaf transition runs.
		if(!StackManager.IsLeafAnimation) {
			StackManager.Instance.PlayAudio();
			StartCoroutine ("CloseScreen");
		}
	}

	IEnumerator CloseScreen(){
		
		GameObject SpawnObject = StackManager.SpawnUIObjectFromResource ("UIPrefeb", "Leaves");
		SpawnObject.GetComponent<RectTransform> ().localScale =  new Vector3 (64, 64, 64);
		SpawnObject.transform.localPosition = new Vector3(0,0,-100);
		yield return new WaitForSeconds(0.7f);
		// Deactivating this object triggers OnDisable, which destroys it. No yield follows, so the
		// rest of this step still runs and the main screen is spawned.
		this.gameObject.SetActive(false);
		Constants.isBackToMain = true;
		StackManager.SpawnObjectFromResource ("UIPrefeb", "MainScreen", true);
	}
	#endregion

	#region Event-Trigger-Callbacks;
	public void OnLetterPointerEntered(GameObject Letter)
	{
		// Hover turns a letter red only when no transition is running, but leaving it always
		// restores the default colour.
		if(!StackManager.IsLeafAnimation) {
			Letter.GetComponent<Text>().color = Color.red;
		}
	}

	public void OnLetterPointerExited(GameObject Letter)
	{
		Letter.GetComponent<Text>().color = new Color32(101, 61, 17, 255);
	}
	#endregion
	public void FromPause()
	{
		// Resets every letter label to the same default colour that OnLetterPointerExited uses,
		// which clears any red left from hovering.
		for(int i = 0; i < LetterContainer.childCount; i++)
		{
			if(LetterContainer.GetChild(i).GetComponent<Text>() != null)
			{
				LetterContainer.GetChild(i).GetComponent<Text>().color = new Color32(101, 61, 17, 255);
			}
		}
	}
}
