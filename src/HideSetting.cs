/*
 * Shows four toggles bound to the static flags Constants.IsHideABC, IsHideabc, IsHideLearn and
 * IsHideMatch, and saves each change to PlayerPrefs under the flag's name as the bool's string
 * form. Start registers the screen and copies the flags into the toggles while isFromStart keeps
 * the callbacks inert, counting in OffCount how many flags start false. Each callback then keeps
 * OffCount in step and refuses to switch a flag off when the other three are already off.
 */
using UnityEngine;
using UnityEngine.UI;

public class HideSetting : MonoBehaviour {
	/// <summary>
	/// Number of the four flags currently false. The test against 3 in each callback depends on
	/// this count staying accurate.
	/// </summary>
	private int OffCount = 0;
	private bool isFromStart = true;
	// Use this for initialization
	void Start () {
		StackManager.Push(this.gameObject);
		SetAllButtons();
	}

	void SetAllButtons()
	{
		// Toggles are found by path under HideSetting-Root. Each one is set from its flag and
		// counted when off.
		Toggle toggle = transform.FindChild("HideSetting-Root/ABCToggle").GetComponent<Toggle>();
		if(Constants.IsHideABC)
		{
			toggle.isOn = true;
		}
		else
		{
			toggle.isOn = false;
			OffCount++;
		}
		toggle = transform.FindChild("HideSetting-Root/abcToggle").GetComponent<Toggle>();
		if(Constants.IsHideabc)
		{
			toggle.isOn = true;
		}
		else
		{
			toggle.isOn = false;
			OffCount++;
		}
		toggle = transform.FindChild("HideSetting-Root/LearnToggle").GetComponent<Toggle>();
		if(Constants.IsHideLearn)
		{
			toggle.isOn = true;
		}
		else
		{
			toggle.isOn = false;
			OffCount++;
		}
		toggle = transform.FindChild("HideSetting-Root/MatchToggle").GetComponent<Toggle>();
		if(Constants.IsHideMatch)
		{
			toggle.isOn = true;
		}
		else
		{
			toggle.isOn = false;
			OffCount++;
		}
		// isFromStart stays true while the toggles are set here, so the callbacks that fire then do
		// not change OffCount or save anything.
		isFromStart = false;
	}

	#region Hit-Middle toggles
	public void OnCloseButtonPressed(){
		// SettingScreen.isOpenScreen is cleared before StackManager.close is called.
		SettingScreen.isOpenScreen=false;
		Resources.UnloadUnusedAssets();
		StackManager.Instance.PlayAudio();	
		StackManager.close ();
	}
	public void OnABC(bool isChecked){
		if(!isFromStart)
		{
			StackManager.Instance.PlayAudio();
			// When the other three are off (OffCount 3) and this flag is still true, the uncheck
			// is undone: the toggle is set back on and the flag stays true. Setting isOn raises
			// this callback again with true, and that call takes the same branch because the flag
			// has not changed.
			if(OffCount == 3 && Constants.IsHideABC)
			{
				Toggle toggle = transform.FindChild("HideSetting-Root/ABCToggle").GetComponent<Toggle>();
				toggle.isOn =true;
				Constants.IsHideABC = true;
			}
			else if(isChecked)
			{
				// This guard keeps OffCount from dropping below zero.
				if(OffCount>0)
				{
					OffCount--;
				}
				
				Constants.IsHideABC = true;
			}
			else 
			{
				// Example: with ABC and abc off (OffCount 2), unchecking Learn raises the count to
				// 3; unchecking Match next hits the first branch and is undone.
				OffCount++;
				Constants.IsHideABC = false;
			}
			PlayerPrefs.SetString("IsHideABC",Constants.IsHideABC.ToString());
		}
	}
	public void Onabc(bool isChecked){
		if(!isFromStart)
		{
			StackManager.Instance.PlayAudio();

			// Same last-flag rule as OnABC, applied to the abc toggle.
			if(OffCount == 3 && Constants.IsHideabc)
			{
				Toggle toggle = transform.FindChild("HideSetting-Root/abcToggle").GetComponent<Toggle>();
				toggle.isOn =true;
				Constants.IsHideabc = true;
			}
			else if(isChecked)
			{
				if(OffCount>0)
				{
					OffCount--;
				}
				Constants.IsHideabc = true;
			}
			else 
			{
				OffCount++;
				Constants.IsHideabc = false;
			}
			PlayerPrefs.SetString("IsHideabc",Constants.IsHideabc.ToString());
		}
	}
	public void OnLearn(bool isChecked){
		if(!isFromStart)
		{
			StackManager.Instance.PlayAudio();

			// Same last-flag rule, applied to the Learn toggle.
			if(OffCount == 3 && Constants.IsHideLearn)
			{
				Toggle toggle = transform.FindChild("HideSetting-Root/LearnToggle").GetComponent<Toggle>();
				toggle.isOn =true;
				Constants.IsHideLearn = true;
			}
			else if(isChecked)
			{
				if(OffCount>0)
				{
					OffCount--;
				}
				
				Constants.IsHideLearn = true;
			}
			else 
			{
				OffCount++;
				Constants.IsHideLearn = false;
			}
			PlayerPrefs.SetString("IsHideLearn",Constants.IsHideLearn.ToString());
		}
	}
	public void OnMatch(bool isChecked){
		if(!isFromStart)
		{
			StackManager.Instance.PlayAudio();

			// Same last-flag rule, applied to the Match toggle.
			if(OffCount == 3 && Constants.IsHideMatch)
			{
				Toggle toggle = transform.FindChild("HideSetting-Root/MatchToggle").GetComponent<Toggle>();
				toggle.isOn =true;
				Constants.IsHideMatch = true;
			}
			else if(isChecked)
			{
				if(OffCount>0)
				{
					OffCount--;
				}
				
				Constants.IsHideMatch = true;
			}
			else 
			{
				OffCount++;
				Constants.IsHideMatch = false;
			}
			PlayerPrefs.SetString("IsHideMatch",Constants.IsHideMatch.ToString());
		}
	}
	#endregion

	void setOnOFF(){
		// This acts only when all four flags are counted off, and then switches the ABC toggle
		// back on.
		if(OffCount == 4){
			Toggle toggle = transform.FindChild("HideSetting-Root/ABCToggle").GetComponent<Toggle>();
			toggle.isOn = true;
		}
	}
}
