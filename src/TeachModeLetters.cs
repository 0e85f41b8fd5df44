/*
 * Runs the screen where letters are picked for teaching, in upper or lower case. Each child of the
 * letter container is paired by index with XMLParser.XMLInst.lstLetterInfo, and a picked letter is
 * shown by a spawned child named "Selected". These markers are read back into the list's
 * IsUChecked or IsLChecked flags and written out through setGameDataField. The case on show
 * decides which flag set, which Constants mode flag and which marker prefab are used, and the mode
 * flags are stored in PlayerPrefs as strings. The start button saves the marks and, after a
 * one-second leaf animation, replaces this screen with LetterSelection.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class TeachModeLetters : MonoBehaviour {

	/// <summary>
	/// Set in the inspector; every lookup in this class is a path relative to it, so renaming a
	/// child in the prefab breaks the matching FindChild call.
	/// </summary>
	public Transform teachModeRoot;
	Transform LetterCntr;
	/// <summary>
	/// Stays true until SetValueOfMode runs 0.1 s after the first drawing; meanwhile IsModeOn saves
	/// no mode flag and IsUpperCaseOn ignores input, so toggle values set while drawing are not
	/// taken as user changes.
	/// </summary>
	bool isFromStart = true;
	/// <summary>
	/// Recomputed by ManageStartBtn; OnStartPressed does nothing while it is false.
	/// </summary>
	bool canStart;
	/// <summary>
	/// Chooses between IsUChecked and IsLChecked, between isTeachOnABC and isTeachOnabc, and
	/// between the two marker prefabs.
	/// </summary>
	bool isCapitalSelection = true;
	/// <summary>
	/// IsUpperCaseOn ignores input while this is true; EnableTouch clears it.
	/// </summary>
	bool isTouchBlocked;
	Toggle TglMode;
	GameObject CapitalLtr;
	GameObject SmallLtr;

	// Use this for initialization

	void Start () 
	{
		// Registers this screen with StackManager, whose close is called when leaving through the
		// close or start buttons.
		StackManager.Push (gameObject);
		LetterCntr = teachModeRoot.FindChild("scrollView/LetterContainer");
		TglMode = teachModeRoot.FindChild ("Header/ModeToggle").GetComponent <Toggle>();
		CapitalLtr = teachModeRoot.FindChild ("Header/CaseChnge/CapitalLtr").gameObject;
		SmallLtr = teachModeRoot.FindChild ("Header/CaseChnge/SmallLtr").gameObject;
		// Drawing must come first, because ManageStartBtn counts the markers spawned here and
		// reads the TglMode value set here.
		SetLetterFromStart ();
		ManageStartBtn ();
	}

	/// <summary>
	/// Draws the letters for the first time, labelling child i from lstLetterInfo[i] in the shown
	/// case and spawning a marker for each checked letter; the list needs at least as many entries
	/// as the container has children. Unlike SetLetter, it removes no marker from an unchecked
	/// letter.
	/// </summary>
	void SetLetterFromStart()
	{
		if (isCapitalSelection)
		{
			CapitalLtr.SetActive(true);
			SmallLtr.SetActive(false);

			for (int i = 0; i < LetterCntr.childCount; i++) 
			{
				LetterCntr.GetChild(i).GetComponent<Text> ().text = XMLParser.XMLInst.lstLetterInfo [i].Name.ToUpper ();

				if(XMLParser.XMLInst.lstLetterInfo [i].IsUChecked == true)
				{
					// Any older marker is destroyed so a letter holds one marker; Destroy takes
					// effect at the end of the frame.
					if(LetterCntr.GetChild(i).FindChild("Selected"))
					{
						Destroy(LetterCntr.GetChild(i).FindChild("Selected").gameObject);
					}

					GameObject go = SpawnSelectedLetter();
					go.name = "Selected";
					go.transform.SetParent(LetterCntr.GetChild(i));
					go.transform.localPosition = Vector3.zero;
					go.transform.localScale = Vector3.one;
					// The marker shows the same text as its button, already cased by the label
					// line above.
					go.transform.FindChild("txtLetter").GetComponent<Text>().text = LetterCntr.GetChild(i).GetComponent<Text>().text;
					// The check mark starts hidden.
					go.transform.FindChild("Check").gameObject.SetActive(false);
				}
			}
			
			// The toggle mirrors the saved mode flag of the shown case.
			if(Constants.isTeachOnABC)
			{
				TglMode.isOn = true;
			}
			else
			{
				TglMode.isOn = false;
			}
		}
		else if(!isCapitalSelection)
		{
			CapitalLtr.SetActive(false);
			SmallLtr.SetActive(true);

			for (int i = 0; i < LetterCntr.childCount; i++) 
			{
				LetterCntr.GetChild(i).GetComponent<Text> ().text = XMLParser.XMLInst.lstLetterInfo [i].Name.ToLower ();

				if(XMLParser.XMLInst.lstLetterInfo [i].IsLChecked == true)
				{
					if(LetterCntr.GetChild(i).FindChild("Selected"))
					{
						Destroy(LetterCntr.GetChild(i).FindChild("Selected").gameObject);
					}

					GameObject go = SpawnSelectedLetter();
					go.name = "Selected";
					go.transform.SetParent(LetterCntr.GetChild(i));
					go.transform.localPosition = Vector3.zero;
					go.transform.localScale = Vector3.one;
					go.transform.FindChild("txtLetter").GetComponent<Text>().text = LetterCntr.GetChild(i).GetComponent<Text>().text;
					go.transform.FindChild("Check").gameObject.SetActive(false);
				}
			}

			if(Constants.isTeachOnabc)
			{
				TglMode.isOn = true;
			}
			else
			{
				TglMode.isOn = false;
			}
		}

		// Ends the start window guarded by isFromStart, 0.1 s from now.
		Invoke("SetValueOfMode",0.1f);
	}

	/// <summary>
	/// Redraws the letters after a case switch or when a mode is turned on. Both branches of each
	/// mode test relabel and remark alike and differ only in whether TglMode.isOn is set true after
	/// the loop or false before it. Unchecked letters lose their marker, so marks left from the
	/// other case are cleared: switching to lower case with A checked only in IsUChecked leaves A
	/// unmarked.
	/// </summary>
	void SetLetter()
	{
		if(isCapitalSelection)
		{
			CapitalLtr.SetActive(true);
			SmallLtr.SetActive(false);

			if(Constants.isTeachOnABC)
			{
				for (int i = 0; i < LetterCntr.childCount; i++) 
				{
					LetterCntr.GetChild(i).GetComponent<Text> ().text = XMLParser.XMLInst.lstLetterInfo [i].Name.ToUpper ();

					if(XMLParser.XMLInst.lstLetterInfo [i].IsUChecked == true)
					{
						if(LetterCntr.GetChild(i).FindChild("Selected"))
						{
							Destroy(LetterCntr.GetChild(i).FindChild("Selected").gameObject);
						}

						GameObject go = SpawnSelectedLetter();
						go.name = "Selected";
						go.transform.SetParent(LetterCntr.GetChild(i));
						go.transform.localPosition = Vector3.zero;
						go.transform.localScale = Vector3.one;
						go.transform.FindChild("txtLetter").GetComponent<Text>().text = LetterCntr.GetChild(i).GetComponent<Text>().text;
						go.transform.FindChild("Check").gameObject.SetActive(false);
					}
					else
					{
						if(LetterCntr.GetChild(i).FindChild("Selected"))
						{
							Destroy(LetterCntr.GetChild(i).FindChild("Selected").gameObject);
						}
					}
				}

				TglMode.isOn = true;
			}
			else
			{
				TglMode.isOn = false;

				for (int i = 0; i < LetterCntr.childCount; i++) 
				{
					LetterCntr.GetChild(i).GetComponent<Text> ().text = XMLParser.XMLInst.lstLetterInfo [i].Name.ToUpper ();

					if(XMLParser.XMLInst.lstLetterInfo [i].IsUChecked == true)
					{
						if(LetterCntr.GetChild(i).FindChild("Selected"))
						{
							Destroy(LetterCntr.GetChild(i).FindChild("Selected").gameObject);
						}

						GameObject go = SpawnSelectedLetter();
						go.name = "Selected";
						go.transform.SetParent(LetterCntr.GetChild(i));
						go.transform.localPosition = Vector3.zero;
						go.transform.localScale = Vector3.one;
						go.transform.FindChild("txtLetter").GetComponent<Text>().text = LetterCntr.GetChild(i).GetComponent<Text>().text;
						go.transform.FindChild("Check").gameObject.SetActive(false);
					}
					else
					{
						if(LetterCntr.GetChild(i).FindChild("Selected"))
						{
							Destroy(LetterCntr.GetChild(i).FindChild("Selected").gameObject);
						}
					}
				}
			}
		}
		else if(!isCapitalSelection)
		{
			CapitalLtr.SetActive(false);
			SmallLtr.SetActive(true);

			if(Constants.isTeachOnabc)
			{
				for (int i = 0; i < LetterCntr.childCount; i++) 
				{
					LetterCntr.GetChild(i).GetComponent<Text> ().text = XMLParser.XMLInst.lstLetterInfo [i].Name.ToLower ();

					if(XMLParser.XMLInst.lstLetterInfo [i].IsLChecked == true)
					{
						if(LetterCntr.GetChild(i).FindChild("Selected"))
						{
							Destroy(LetterCntr.GetChild(i).FindChild("Selected").gameObject);
						}

						GameObject go = SpawnSelectedLetter();
						go.name = "Selected";
						go.transform.SetParent(LetterCntr.GetChild(i));
						go.transform.localPosition = Vector3.zero;
						go.transform.localScale = Vector3.one;
						go.transform.FindChild("txtLetter").GetComponent<Text>().text = LetterCntr.GetChild(i).GetComponent<Text>().text;
						go.transform.FindChild("Check").gameObject.SetActive(false);
					}
					else
					{
						if(LetterCntr.GetChild(i).FindChild("Selected"))
						{
							Destroy(LetterCntr.GetChild(i).FindChild("Selected").gameObject);
						}
					}
				}

				TglMode.isOn = true;
			}
			else
			{
				TglMode.isOn = false;

				for (int i = 0; i < LetterCntr.childCount; i++) 
				{
					LetterCntr.GetChild(i).GetComponent<Text> ().text = XMLParser.XMLInst.lstLetterInfo [i].Name.ToLower ();

					if(XMLParser.XMLInst.lstLetterInfo [i].IsLChecked == true)
					{
						if(LetterCntr.GetChild(i).FindChild("Selected"))
						{
							Destroy(LetterCntr.GetChild(i).FindChild("Selected").gameObject);
						}

						GameObject go = SpawnSelectedLetter();
						go.name = "Selected";
						go.transform.SetParent(LetterCntr.GetChild(i));
						go.transform.localPosition = Vector3.zero;
						go.transform.localScale = Vector3.one;
						go.transform.FindChild("txtLetter").GetComponent<Text>().text = LetterCntr.GetChild(i).GetComponent<Text>().text;
						go.transform.FindChild("Check").gameObject.SetActive(false);
					}
					else
					{
						if(LetterCntr.GetChild(i).FindChild("Selected"))
						{
							Destroy(LetterCntr.GetChild(i).FindChild("Selected").gameObject);
						}
					}
				}
			}
		}

		// Has an effect only while the start window is still open.
		Invoke("SetValueOfMode",0.1f);
	}
	
	/// <summary>
	/// Spawns the leaf prefab at 64 times scale over the screen centre, plays the click sound and
	/// waits one second before unloading unused assets, closing this screen and spawning
	/// LetterSelection.
	/// </summary>
	IEnumerator OpenLetterSelectionScreen()
	{
		GameObject leaves = StackManager.SpawnUIObjectFromResource("UIPrefeb","Leaves");
		leaves.GetComponent<RectTransform>().localScale = new Vector3(64, 64, 64);
		leaves.transform.localPosition = Vector3.zero;
		StackManager.Instance.PlayAudio ();
		yield return new WaitForSeconds (1);
		Resources.UnloadUnusedAssets ();
		StackManager.close ();
		GameObject LetterObj = StackManager.SpawnObjectFromResource("UIPrefeb","LetterSelection",true);
		// LetterSelect.SetLetter gets true when the lower-case header is showing.
		if (!SmallLtr.activeSelf) 
		{			
			LetterObj.GetComponent <LetterSelect>().SetLetter(false);
		} 
		else 
		{			
			LetterObj.GetComponent <LetterSelect>().SetLetter(true);
		}
	}

	/// <summary>
	/// Saves the marks whenever the start button is live, but opens the next screen only when no
	/// leaf animation is running; the case comes from SmallLtr, not from isSmallABC.
	/// </summary>
	public void OnStartPressed(bool isSmallABC)
	{
		if (canStart) 
		{
			SaveDataInXML();

			if (!StackManager.IsLeafAnimation) 
			{
				// Started by name, so StopCoroutine with the same name can stop it.
				StartCoroutine ("OpenLetterSelectionScreen");
			}
		}
	}

	/// <summary>
	/// Finds the list entry whose Name equals LetterName exactly and sets its checked flag for the
	/// shown case to the opposite of isDestroy, both in memory and through setGameDataField. If no
	/// Name matches, index stays 0 and the first entry is written.
	/// </summary>
	void LetterSaveInXML(bool isDestroy, string LetterName)
	{
		int index = 0;

		for (int i = 0; i < XMLParser.XMLInst.lstLetterInfo.Count; i++) 
		{
			if(LetterName == XMLParser.XMLInst.lstLetterInfo[i].Name)
			{
				index = i;
				break;
			}
		}

		if(!isCapitalSelection)
		{
			if (!isDestroy) 
			{
				XMLParser.XMLInst.lstLetterInfo [index].IsLChecked = true;
				XMLParser.XMLInst.setGameDataField("Letter","IsLChecked","True",XMLParser.XMLInst.lstLetterInfo[index].Name);
			}
			else 
			{
				XMLParser.XMLInst.lstLetterInfo [index].IsLChecked = false;
				XMLParser.XMLInst.setGameDataField("Letter","IsLChecked","False",XMLParser.XMLInst.lstLetterInfo[index].Name);
			}
		}

		if (isCapitalSelection) 
		{
			if (!isDestroy) 
			{
				XMLParser.XMLInst.lstLetterInfo [index].IsUChecked = true;
				XMLParser.XMLInst.setGameDataField("Letter","IsUChecked","True",XMLParser.XMLInst.lstLetterInfo[index].Name);
			}
			else 
			{
				XMLParser.XMLInst.lstLetterInfo [index].IsUChecked = false;
				XMLParser.XMLInst.setGameDataField("Letter","IsUChecked","False",XMLParser.XMLInst.lstLetterInfo[index].Name);
			}
		}

		// Delayed so a marker destroyed by OnLetterButtonPressed is gone from the child count when
		// ManageStartBtn looks.
		Invoke ("ManageStartBtn", 0.01f);
	}

	/// <summary>
	/// Rebuilds the shown case's flags from the markers, child i setting lstLetterInfo[i]. Nothing
	/// is written while that case's mode flag is off, so a turned-off mode keeps its stored picks.
	/// </summary>
	void SaveDataInXML()
	{
		if (!isCapitalSelection) 
		{
			if(Constants.isTeachOnabc)
			{
				for (int i = 0; i < LetterCntr.childCount; i++) 
				{
					if(LetterCntr.GetChild(i).FindChild("Selected") != null)
					{
						XMLParser.XMLInst.lstLetterInfo [i].IsLChecked = true;
						XMLParser.XMLInst.setGameDataField("Letter","IsLChecked","True",XMLParser.XMLInst.lstLetterInfo[i].Name);
					}
					else
					{
						XMLParser.XMLInst.lstLetterInfo [i].IsLChecked = false;
						XMLParser.XMLInst.setGameDataField("Letter","IsLChecked","False",XMLParser.XMLInst.lstLetterInfo[i].Name);
					}
				}
			}
		}

		if (isCapitalSelection) 
		{
			if(Constants.isTeachOnABC)
			{
				for (int i = 0; i < LetterCntr.childCount; i++) 
				{
					if(LetterCntr.GetChild(i).FindChild("Selected") != null)
					{
						XMLParser.XMLInst.lstLetterInfo [i].IsUChecked = true;
						XMLParser.XMLInst.setGameDataField("Letter","IsUChecked","True",XMLParser.XMLInst.lstLetterInfo[i].Name);
					}
					else
					{
						XMLParser.XMLInst.lstLetterInfo [i].IsUChecked = false;
						XMLParser.XMLInst.setGameDataField("Letter","IsUChecked","False",XMLParser.XMLInst.lstLetterInfo[i].Name);
					}
				}
			}
		}
	}

	/// <summary>
	/// Called by Invoke after each drawing; only the first call changes anything.
	/// </summary>
	void SetValueOfMode()
	{
		isFromStart = false;
	}

	/// <summary>
	/// Reopens input to IsUpperCaseOn.
	/// </summary>
	void EnableTouch()
	{
		isTouchBlocked = false;
	}

	/// <summary>
	/// Toggles the marker on the button named "btn" plus LetterName, so "B" looks up "btnB"; a
	/// missing button throws. Adding or removing the marker also updates the saved flag through
	/// LetterSaveInXML.
	/// </summary>
	public void OnLetterButtonPressed(string LetterName)
	{
		if (!StackManager.IsLeafAnimation) 
		{
			StackManager.Instance.PlayAudio();
			Transform btnLetter = LetterCntr.FindChild("btn" + LetterName);

			if (btnLetter.FindChild ("Selected") == null) 
			{
				GameObject go = SpawnSelectedLetter();
				go.name = "Selected";
				go.transform.SetParent(btnLetter);
				go.transform.localPosition = Vector3.zero;
				go.transform.localScale = Vector3.one;
				go.transform.FindChild("txtLetter").GetComponent<Text>().text = btnLetter.GetComponent<Text>().text;
				go.transform.FindChild("Check").gameObject.SetActive(false);
				LetterSaveInXML(false,LetterName);
			}
			else 
			{
				Destroy (btnLetter.FindChild ("Selected").gameObject);
				LetterSaveInXML(true,LetterName);
			}
		}
	}

	/// <summary>
	/// Saves the marks of the shown case before the screen is closed.
	/// </summary>
	public void OnCloseButtonPressed()
	{
		if (!StackManager.IsLeafAnimation) 
		{
			StackManager.Instance.PlayAudio();
			SaveDataInXML();
			Resources.UnloadUnusedAssets ();
			StackManager.close();
		}
	}

	/// <summary>
	/// Only the exact string "Upper" picks capitals, and any other value picks lower case. Unlike
	/// the other handlers, this one also runs during a leaf animation.
	/// </summary>
	public void OnSelectionPressed(string caseName)
	{
		StackManager.Instance.PlayAudio();
		if (caseName == "Upper") 
		{
			isCapitalSelection = true;
			SetLetter();
		}
		else
		{
			isCapitalSelection = false;
			SetLetter();
		}

		// Delayed so markers destroyed by SetLetter are no longer counted.
		Invoke ("ManageStartBtn", 0.01f);
	}

	/// <summary>
	/// Ignores the passed value and reads TglMode.isOn instead. Outside the start window it stores
	/// the mode flag of the shown case in Constants and in PlayerPrefs as "True" or "False"; the
	/// start button state is refreshed either way.
	/// </summary>
	public void IsModeOn(bool isChecked)
	{
		if(!StackManager.IsLeafAnimation)
		{
			StackManager.Instance.PlayAudio();
			isChecked = TglMode.isOn;

			if (!isFromStart)
			{
				if(isCapitalSelection)
				{
					if(!isChecked)
					{
						Constants.isTeachOnABC = false;
						PlayerPrefs.SetString("isTeachOnABC", Constants.isTeachOnABC.ToString());
					}
					else
					{
						Constants.isTeachOnABC = true;
						PlayerPrefs.SetString("isTeachOnABC", Constants.isTeachOnABC.ToString());
					}
				}
				
				if(!isCapitalSelection)
				{
					if(!isChecked)
					{
						Constants.isTeachOnabc = false;
						PlayerPrefs.SetString("isTeachOnabc", Constants.isTeachOnabc.ToString());
					}
					else
					{
						Constants.isTeachOnabc = true;
						PlayerPrefs.SetString("isTeachOnabc", Constants.isTeachOnabc.ToString());
					}
				}
			}
			ManageStartBtn();
		}
	}

	/// <summary>
	/// A false value selects capitals and true selects lower case; the header objects are switched
	/// after OnSelectionPressed has redrawn.
	/// </summary>
	public void IsUpperCaseOn(bool isChecked)
	{
		if (!isFromStart && !isTouchBlocked && !StackManager.IsLeafAnimation) 
		{
			StackManager.Instance.PlayAudio();
			if(!isChecked)
			{
				OnSelectionPressed("Upper");
				CapitalLtr.SetActive(true);
				SmallLtr.SetActive(false);
			}
			else
			{
				OnSelectionPressed("Lower");
				CapitalLtr.SetActive(false);
				SmallLtr.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Enables start when the mode toggle is on and at least one letter button has any child, such
	/// as a marker; the loop stops at the first hit. With the toggle off, start stays disabled
	/// whatever is marked. The disabled look uses alpha 100 of 255, about 39 percent.
	/// </summary>
	void ManageStartBtn()
	{
		canStart = false;

		for(int i = 0; i < LetterCntr.childCount; i++)
		{
			if(LetterCntr.GetChild(i).childCount > 0 && TglMode.isOn == true)
			{
				canStart = true;
				break;
			}
			else
			{
				canStart = false;
			}
		}

		if (canStart) 
		{
			teachModeRoot.FindChild ("btnstart").GetComponent<Image> ().color = new Color32 (255, 255, 255, 255);
		} 
		else 
		{
			teachModeRoot.FindChild ("btnstart").GetComponent<Image> ().color = new Color32 (255, 255, 255, 100);
		}
	}

	/// <summary>
	/// Flips the mode flag of the shown case and saves it to PlayerPrefs. Turning off swaps in the
	/// off sprite and hides check marks but keeps markers and stored picks; turning on swaps in the
	/// on sprite and redraws through SetLetter. isCapitalSelection does not change inside, so only
	/// one of the two blocks runs.
	/// </summary>
	public void OnOnOffPressed()
	{
		Image btn = teachModeRoot.FindChild("Header/btnOnOff").GetComponent<Image>();

		if(btn != null)
		{
			if(isCapitalSelection)
			{
				if(Constants.isTeachOnABC)
				{
					Constants.isTeachOnABC = false;
					PlayerPrefs.SetString("isTeachOnABC", Constants.isTeachOnABC.ToString());
					btn.sprite = Resources.Load<Sprite>("UIPrefeb/off-button");
					
					for(int i = 0; i < LetterCntr.childCount; i++)
					{
						// The check mark sits on the letter's "Selected" marker, which only picked letters have.
						if(LetterCntr.GetChild(i).FindChild("Selected"))
							LetterCntr.GetChild(i).FindChild("Selected/Check").gameObject.SetActive(false);
					}
				}
				else
				{
					Constants.isTeachOnABC = true;
					PlayerPrefs.SetString("isTeachOnABC", Constants.isTeachOnABC.ToString());
					btn.sprite = Resources.Load<Sprite>("UIPrefeb/on-button");
					SetLetter();
				}
			}
			
			if(!isCapitalSelection)
			{
				if(Constants.isTeachOnabc)
				{
					Constants.isTeachOnabc = false;
					PlayerPrefs.SetString("isTeachOnabc", Constants.isTeachOnabc.ToString());
					btn.sprite = Resources.Load<Sprite>("UIPrefeb/off-button");

					for(int i = 0; i < LetterCntr.childCount; i++)
					{
						if(LetterCntr.GetChild(i).FindChild("Selected"))
							LetterCntr.GetChild(i).FindChild("Selected/Check").gameObject.SetActive(false);
					}
				}
				else
				{
					Constants.isTeachOnabc = true;
					PlayerPrefs.SetString("isTeachOnabc", Constants.isTeachOnabc.ToString());
					btn.sprite = Resources.Load<Sprite>("UIPrefeb/on-button");
					SetLetter();
				}
			}
		}
	}

	/// <summary>
	/// Returns a new marker from the prefab of the shown case; callers name it, parent it and fill
	/// its text.
	/// </summary>
	GameObject SpawnSelectedLetter()
	{
		if (isCapitalSelection) 
		{
			return StackManager.SpawnUIObjectFromResource ("UIPrefeb", "SelectedLetter_Cap");
		}
		else 
		{			
			return StackManager.SpawnUIObjectFromResource ("UIPrefeb", "SelectedLetter");
		}
	}
}
