/*
 * Locks a screen behind a random four-digit code. Start builds the code and its spelled-out words
 * and shows the words, then the keypad callbacks collect typed digits. OnNumberClick and
 * OnInputBack share inputTxt and keep the InputText label and the back button in step with it. A
 * full match schedules OnStringMatch, which counts the unlock, may raise a saved session count and
 * opens the settings screen, with the rating screen on top in some sessions. The close button
 * returns to the main screen instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class GrownUpScreen : MonoBehaviour {


	private Transform container;       
	private string[] numberTxt = new string[10];
	private string displayTxt;
	private string inputTxt;
	private string code;
	private GameObject backBtn;
	
	void Start () {	
		StackManager.close ();
		StackManager.Push(this.gameObject);
		container = transform.Find ("Container");
		// displayTxt and inputTxt start from whatever text the labels already hold, so the words
		// and digits are appended after that text.
		displayTxt = container.FindChild ("txt_Number").GetComponent <Text> ().text;
		inputTxt = container.FindChild ("InputText").GetComponent <Text> ().text;
		backBtn=container.FindChild("InputBack").gameObject;
        // Fills numberTxt so that numberTxt[d] is the English word for digit d; the loop below
        // indexes it with each random digit.
        for (int i = 0; i < 10; i++)
            
        {
			if (i==0)
			{
				numberTxt[i]="Zero";
			}
			else if (i==1)
			{
				numberTxt[i]="One";
			}
			else if (i==2)
			{
				numberTxt[i]="Two";
			}
			else if (i==3)
			{
				numberTxt[i]="Three";
			}
			else if (i==4)
			{
				numberTxt[i]="Four";
			}
			else if (i==5)
			{
				numberTxt[i]="Five";
			}
			else if (i==6)
			{
				numberTxt[i]="Six";
			}
			else if (i==7)
			{
				numberTxt[i]="Seven";
			}
			else if (i==8)
			{
				numberTxt[i]="Eight";
			}
			else if (i==9)
			{
				numberTxt[i]="Nine";
			}
		}
		 // Builds a four-digit code and its spoken form, e.g. 4, 0, 7, 7 gives code "4077" and
		 // "Four, Zero, Seven, Seven".
		 for (int i = 0; i <4; i++)
        {
			// Random.Range with int bounds excludes the upper bound, so num is 0 to 9 and is
			// always a valid numberTxt index.
			int  num = Random.Range(0,10);
			// code starts as null, and concatenating null with a string yields just that string,
			// so the first digit becomes the whole code.
			code = code + num.ToString();
			if(i==3)
			{
				displayTxt = displayTxt + numberTxt[num];
				container.FindChild ("txt_Number").GetComponent <Text> ().text = displayTxt;
			}
			else
			{
				displayTxt=displayTxt+numberTxt[num]+", ";
			}
        }

	}

	public void OnNumberClick(string num){

        // Input stops at four characters. A wrong four-digit entry stays on screen until the back
        // button removes digits, because nothing else here clears it.
        if (inputTxt.Length < 4)
        {
			StackManager.Instance.PlayAudio();
            inputTxt = inputTxt + num;
            container.FindChild("InputText").GetComponent<Text>().text = inputTxt;
			if(inputTxt.Length>0){
				backBtn.SetActive(true);
			}
            // The match is checked only at exactly four characters; OnStringMatch then runs 0.2 s
            // later, after the fourth digit has been drawn.
            if (inputTxt.Length == 4 && inputTxt == code)
            {
                Invoke("OnStringMatch", 0.2f);
			}	

        }
    }

	public void OnInputBack(){
		StackManager.Instance.PlayAudio();
		// With more than one character the last one is dropped. With exactly one, the text is
		// cleared and the back button hidden. On empty input only the click sound plays.
		if(inputTxt.Length>1){	
			inputTxt=inputTxt.Substring(0,inputTxt.Length-1);		
			container.FindChild ("InputText").GetComponent <Text> ().text = inputTxt;
		}
		else if(inputTxt.Length==1)	
		{
			inputTxt = string.Empty;
			container.FindChild ("InputText").GetComponent <Text> ().text = inputTxt;
			backBtn.SetActive(false);
        }

    }


	public void OnCloseButtonPressed(){
		StackManager.Instance.PlayAudio();
		
		StackManager.close ();
		Resources.UnloadUnusedAssets();
		Constants.isBackToMain = true;
		StackManager.SpawnObjectFromResource ("UIPrefeb", "MainScreen", true);		
	}

    void OnStringMatch()
    {
		// SettingsOpenCnt lives in Constants, so the saved SessionCount goes up only on the unlock
		// that brings that counter to 1.
		Constants.SettingsOpenCnt ++;
		if(Constants.SettingsOpenCnt == 1)
		{
			int sessionNo = PlayerPrefs.GetInt("SessionCount",0);
			sessionNo++;
			PlayerPrefs.SetInt("SessionCount",sessionNo);
		}
		int RateOpenCount = PlayerPrefs.GetInt("SessionCount",0);
		// The rating screen is added after settings only when online, not yet rated, on that
		// counted unlock, and when SessionCount is 2, 6 or 15. For example, the counted unlock of
		// the sixth session shows both screens, while that of the seventh shows only settings.
		if(StackManager.Instance.isInternetAvailable()&&Constants.SettingsOpenCnt == 1 && PlayerPrefs.GetInt("RateUsDone",0) == 0 && (RateOpenCount == 2 || RateOpenCount == 6|| RateOpenCount == 15))
		{	
			StackManager.SpawnUIObjectFromResource("UIPrefeb", "SettingScreen");
			StackManager.SpawnUIObjectFromResource("UIPrefeb", "RateUsScreen");
		}
		else
		{
			StackManager.SpawnUIObjectFromResource("UIPrefeb", "SettingScreen");
		}
    }

    void Update()
    {
    }

}
