/*
 * Builds the report card list from the entries in XMLParser.XMLInst.lstShotsInfo. Start registers
 * the screen and finds the scroll panel. SetCardData then spawns one ContentChild prefab per shown
 * entry, filling in its time, letter and mode. At most Constants.ReportCount of the latest entries
 * are shown. Finally the panel height is set from the card count so the scroll view can scroll
 * through all cards.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReportCard : MonoBehaviour
{
    /// <summary>
    /// Content panel inside the scroll view; the spawned cards are parented here and AdjustScroll
    /// sets its size.
    /// </summary>
    GameObject PanelCard;
    int totalCard;
    /// <summary>
    /// Holds the height of one card until AdjustScroll overwrites it with the total panel height.
    /// </summary>
    float Panel_Height = 100;

    void Start()
    {
        StackManager.Push(gameObject);
        PanelCard = transform.FindChild("ReportcardBoard/ScrollView/Panel").gameObject;
        SetCardData();
    }

    void SetCardData()
    {
        // If the list has no more entries than Constants.ReportCount, every entry gets a card,
        // oldest first. Otherwise only the newest ReportCount entries are shown, still in list
        // order.
        if (XMLParser.XMLInst.lstShotsInfo.Count <= Constants.ReportCount)
        {
            for (int i = 0; i < XMLParser.XMLInst.lstShotsInfo.Count; i++)
            {
                GameObject Card = StackManager.SpawnObjectFromResource("UIPrefeb", "ContentChild");
                Card.transform.SetParent(PanelCard.transform);
                Card.transform.localScale = Vector3.one;

                // TimeOfDo is split on single spaces and its first five parts become two lines:
                // parts 0 and 1, a comma and part 2, then a newline with parts 3 and 4. A string
                // with fewer than five parts throws an IndexOutOfRangeException here.
                string[] timeParts = XMLParser.XMLInst.lstShotsInfo[i].TimeOfDo.Split(' ');
                Card.transform.FindChild("txttime").GetComponent<Text>().text = timeParts[0] + " " + timeParts[1] + ", " + timeParts[2] + "\n" + timeParts[3] + " " + timeParts[4];
                Card.transform.FindChild("txtletter").GetComponent<Text>().text = XMLParser.XMLInst.lstShotsInfo[i].LetterName;
                Card.transform.FindChild("txtmode").GetComponent<Text>().text = XMLParser.XMLInst.lstShotsInfo[i].GameMode;

                // The exact string "Tracing" gets blue mode text; any other mode gets red.
                if ((XMLParser.XMLInst.lstShotsInfo[i].GameMode) == "Tracing")
                {
                    Card.transform.FindChild("txtmode").GetComponent<Text>().color = new Color32(23, 84, 221, 255);
                }
                else
                {
                    Card.transform.FindChild("txtmode").GetComponent<Text>().color = new Color32(229, 20, 0, 255);
                }
            }
        }
        else
        {
            int highLimit = XMLParser.XMLInst.lstShotsInfo.Count;
            // For example, 12 entries with ReportCount 10 give lowLimit 2. The loop then runs i
            // from 3 to 12 and reads indices i - 1, from 2 to 11, which are the last ten entries.
            int lowLimit = highLimit - Constants.ReportCount;
            for (int i = lowLimit + 1; i <= highLimit; i++)
            {
                GameObject Card = StackManager.SpawnObjectFromResource("UIPrefeb", "ContentChild");
                Card.transform.SetParent(PanelCard.transform);
                Card.transform.localScale = Vector3.one;

                string[] timeParts = XMLParser.XMLInst.lstShotsInfo[i - 1].TimeOfDo.Split(' ');
                Card.transform.FindChild("txttime").GetComponent<Text>().text = timeParts[0] + " " + timeParts[1] + ", " + timeParts[2] + "\n" + timeParts[3] + " " + timeParts[4];
                Card.transform.FindChild("txtletter").GetComponent<Text>().text = XMLParser.XMLInst.lstShotsInfo[i - 1].LetterName;
                Card.transform.FindChild("txtmode").GetComponent<Text>().text = XMLParser.XMLInst.lstShotsInfo[i - 1].GameMode;

                if ((XMLParser.XMLInst.lstShotsInfo[i - 1].GameMode) == "Tracing")
                {
                    Card.transform.FindChild("txtmode").GetComponent<Text>().color = new Color32(23, 84, 221, 255);
                }
                else
                {
                    Card.transform.FindChild("txtmode").GetComponent<Text>().color = new Color32(229, 20, 0, 255);
                }
            }
        }

        // This counts the panel's actual children rather than the loop iterations. Zero cards
        // happens only when the list is empty.
        totalCard = PanelCard.transform.childCount;
        if (totalCard == 0)
        {
            // The txtNo label stays hidden unless there are no cards to show.
            transform.FindChild("ReportcardBoard/txtNo").gameObject.SetActive(true);
        }
        AdjustScroll();
    }

    void AdjustScroll()
    {
        // The per-card height 100 times the card count, so 10 cards give a 1000 by 960 panel. It
        // works once because AdjustScroll is reached only through SetCardData in Start.
        Panel_Height = totalCard * Panel_Height;
        PanelCard.GetComponent<RectTransform>().sizeDelta = new Vector2(960, Panel_Height);
    }

    public void CloseButton()
    {
        SettingScreen.isOpenScreen = false;
        Resources.UnloadUnusedAssets();
        StackManager.Instance.PlayAudio();
        StackManager.close();
    }
}
