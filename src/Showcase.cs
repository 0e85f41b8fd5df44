/*
 * Builds a paged showcase grid of either toy or sticker images, switched by two title tabs. Start
 * captures the container's original size and position and the footer position. SetContent then
 * restores those values, clears the old tiles, sizes the container to the item count, fills it
 * through AddStickers and sets up the footer page dots. The isToyEnable flag picks which XMLParser
 * list feeds both SetContent and AddStickers. valueList, built in SetContent, is what
 * OnValueChanged uses to light the dot of the current page.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class Showcase : MonoBehaviour
{

    /// <summary>
    /// Sprites for the footer dot of the current page and for the other pages.
    /// </summary>
    public Sprite EnablePage;
    public Sprite DisablePage;

    private Transform Content;
    private Transform tranSticker;
    private Transform tranToy;

    /// <summary>
    /// Number of items to show, capped at Constants.StickersCount in SetContent.
    /// </summary>
    private float totalStickers;

    int pageCnt = 1;
    /// <summary>
    /// pageCnt + 1 evenly spaced boundaries from 0 to 1, so page i covers valueList[i-1] to
    /// valueList[i].
    /// </summary>
    private List<float> valueList;

    /// <summary>
    /// true shows toys and false shows stickers; the screen starts on toys.
    /// </summary>
    private bool isToyEnable = true;

    /// <summary>
    /// Captured once in Start so every rebuild starts from the same layout.
    /// </summary>
    Vector2 Size_content;

    Vector3 pos_Footer;
    Vector3 pos_content;
    // Use this for initialization
    void Start()
    {
        StackManager.close();
        StackManager.Push(gameObject);

        // These lookups must run before SetContent, which reads Content and the positions captured
        // here.
        Content = transform.FindChild("Mainscroll/Container");
        tranSticker = transform.FindChild("Title/btnSticker");
        tranToy = transform.FindChild("Title/btnToy");

        Size_content = Content.GetComponent<RectTransform>().sizeDelta;
        pos_content = Content.GetComponent<RectTransform>().localPosition;
        pos_Footer = transform.FindChild("Footer").localPosition;
        SetContent();

    }

    void SetContent()
    {

        // The layout and tiles are reset on each rebuild so that switching tabs doesn't pile up
        // shifts or old tiles.
        pageCnt = 1;
        Content.GetComponent<RectTransform>().sizeDelta = Size_content;
        Content.GetComponent<RectTransform>().localPosition = pos_content;

        foreach (Transform child in Content)
            GameObject.Destroy(child.gameObject);

        transform.FindChild("Footer").localPosition = pos_Footer;

        // Only page1 stays visible here; pages 2 to 5 are hidden and shown again below according
        // to pageCnt.
        transform.FindChild("Footer/page1").GetComponent<Image>().sprite = EnablePage;
        for (int i = 2; i <= 5; i++)
            transform.FindChild("Footer/page" + i).gameObject.SetActive(false);

        if (isToyEnable)
        {
            totalStickers = XMLParser.XMLInst.ToysList.Count;
        }
        else
        {
            totalStickers = XMLParser.XMLInst.StickerList.Count;
        }
        if (totalStickers > Constants.StickersCount)
        {
            totalStickers = Constants.StickersCount;
        }
         // Two items go in each column, each 150 wide, plus 25 per column once there is more than
         // one column; 7 items give 4 columns and 4*150 + 4*25 = 700.
         float totalColumns = Mathf.Ceil(totalStickers/2);
        float targetWidth = totalColumns * 150;
        if (totalColumns > 1)
        {
            targetWidth += totalColumns * 25;
        }
        Vector2 target = Content.GetComponent<RectTransform>().sizeDelta;
        target = new Vector2(targetWidth, target.y);
        Content.GetComponent<RectTransform>().sizeDelta = target;
        Content.GetComponent<RectTransform>().localPosition = new Vector3(targetWidth, 0, 0);

        // Beyond five columns the container is anchored at x = (columns - 5) * 90, so 8 columns
        // give 270; otherwise it sits at zero.
        if (totalColumns > 5)
        {
            Content.GetComponent<RectTransform>().anchoredPosition = new Vector2((totalColumns - 5) * 90f, 0);
        }
        else
        {
            Content.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        }

        AddStickers();


        // Ten items per page, with dots for at most five pages; 23 items give 3 pages.
        if (totalStickers <= 10)
        {
            pageCnt = 1;

        }
        else if (totalStickers <= 20)
        {

            pageCnt = 2;
        }
        else if (totalStickers <= 30)
        {
            pageCnt = 3;

        }
        else if (totalStickers <= 40)
        {
            pageCnt = 4;

        }
        else if (totalStickers <= 50)
        {
            pageCnt = 5;

        }

        for (int j = 2; j <= pageCnt; j++)
            transform.FindChild("Footer/page" + j).gameObject.SetActive(true);

        valueList = new List<float>();
        // With 3 pages this yields 0, 0.333, 0.667 and about 1, built by repeated float addition.
        float valueOffSet = 1 / (float)pageCnt;
        float currentVal = 0;
        for (int i = 0; i <= pageCnt; i++)
        {
            valueList.Add(currentVal);
            currentVal += valueOffSet;
        }

        // The footer moves 22.5 to the right for each page below five, so 2 pages shift it by
        // 67.5.
        float shiftX = (5 - pageCnt) * 22.5f;
        transform.FindChild("Footer").localPosition = new Vector3(pos_Footer.x + shiftX, pos_Footer.y, pos_Footer.z);

        // An empty list still keeps one page dot, but it also shows the txtNo message for the
        // active tab.
        if(totalStickers == 0)
        {
            transform.FindChild("txtNo").gameObject.SetActive(true);
            if(!isToyEnable)
                transform.FindChild("txtNo").GetComponent<Text>().text = "No Any Sticker";
            else
                transform.FindChild("txtNo").GetComponent<Text>().text = "No Any Toy";
        }else
        {
            transform.FindChild("txtNo").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Spawns one tile per item, walking the chosen list from its end so the last entries come
    /// first.
    /// </summary>
    void AddStickers()
    {

        // Below the cap every entry is spawned. At the cap, the else branch stops after
        // Constants.StickersCount tiles, which are the last entries of the list.
        if (totalStickers < Constants.StickersCount)
        {

            if (isToyEnable)
            {
                for (int i = XMLParser.XMLInst.ToysList.Count - 1; i >= 0; i--)
                {
                    string toyName = XMLParser.XMLInst.ToysList[i];
                    GameObject tile = StackManager.SpawnObjectFromResource("UIPrefeb", "Sticker", true);
                    tile.transform.SetParent(Content);
                    // Toy sprites load from Resources under toys/ by the plain name.
                    tile.GetComponent<Image>().sprite = Resources.Load<Sprite>("toys/" + toyName);
                }
            }
            else
            {
                for (int i = XMLParser.XMLInst.StickerList.Count - 1; i >= 0; i--)
                {
                    // Sticker names are split on '_' into a folder and a sprite name; a name
                    // without '_' throws on nameParts[1].
                    string[] nameParts = XMLParser.XMLInst.StickerList[i].Split('_');
                    GameObject tile = StackManager.SpawnObjectFromResource("UIPrefeb", "Sticker", true);
                    tile.transform.SetParent(Content);
                    tile.GetComponent<Image>().sprite = Resources.Load<Sprite>("stickers/" + nameParts[0] + "/" + nameParts[1]);
                }
            }

        }
        else
        {

            if (isToyEnable)
            {
                int count = 0;
                for (int i = XMLParser.XMLInst.ToysList.Count-1; i >= 0; i--)
                {
                    if (count < Constants.StickersCount)
                    {
                        string toyName = XMLParser.XMLInst.ToysList[i];
                        GameObject tile = StackManager.SpawnObjectFromResource("UIPrefeb", "Sticker", true);
                        tile.transform.SetParent(Content);
                        tile.GetComponent<Image>().sprite = Resources.Load<Sprite>("toys/" + toyName);
                        count++;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else
            {
                int count = 0;
                for (int i = XMLParser.XMLInst.StickerList.Count-1; i >= 0; i--)
                {
                    if (count < Constants.StickersCount)
                    {
                        string[] nameParts = XMLParser.XMLInst.StickerList[i].Split('_');
                        GameObject tile = StackManager.SpawnObjectFromResource("UIPrefeb", "Sticker", true);
                        tile.transform.SetParent(Content);
                        tile.GetComponent<Image>().sprite = Resources.Load<Sprite>("stickers/" + nameParts[0] + "/" + nameParts[1]);
                        count++;
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Selecting the toy tab shows its image and outline and disables its Button so it can't be
    /// pressed again; the sticker tab gets the reverse. The flag must be set before SetContent,
    /// which reads it.
    /// </summary>
    public void OnBtnToy()
    {
        StackManager.Instance.PlayAudio();
        isToyEnable = true;

        tranToy.GetComponent<Image>().enabled = true;
        tranToy.GetComponent<Button>().enabled = false;
        tranToy.FindChild("Text").GetComponent<Outline>().enabled = true;

        tranSticker.FindChild("Text").GetComponent<Outline>().enabled = false;
        tranSticker.GetComponent<Image>().enabled = false;
        tranSticker.GetComponent<Button>().enabled = true;

        // SetContent recomputes and caps this value anyway.
        totalStickers = XMLParser.XMLInst.ToysList.Count;

        SetContent();
    }
    /// <summary>
    /// Mirror of OnBtnToy for the sticker tab.
    /// </summary>
    public void OnBtnSticker()
    {
        StackManager.Instance.PlayAudio();

        isToyEnable = false;
        tranSticker.GetComponent<Image>().enabled = true;
        tranSticker.GetComponent<Button>().enabled = false;
        tranSticker.FindChild("Text").GetComponent<Outline>().enabled = true;

        tranToy.FindChild("Text").GetComponent<Outline>().enabled = false;
        tranToy.GetComponent<Image>().enabled = false;
        tranToy.GetComponent<Button>().enabled = true;

        totalStickers = XMLParser.XMLInst.StickerList.Count;

        SetContent();
    }

    /// <summary>
    /// Unused assets are unloaded after StackManager.close, and isBackToMain is set before
    /// MainScreen is spawned.
    /// </summary>
    public void OnCloseButtonPressed()
    {
        StackManager.Instance.PlayAudio();
        StackManager.close();
        Resources.UnloadUnusedAssets();
        Constants.isBackToMain = true;
        StackManager.SpawnObjectFromResource("UIPrefeb", "MainScreen", true);
    }
   

    /// <summary>
    /// Hovering scales a tile to 110% in x and y, and PointerExit restores scale 1.
    /// </summary>
    public void PointerEnter(Transform sticker)
    {
        sticker.localScale = new Vector3(1.1f, 1.1f, 1f);
    }
    public void PointerExit(Transform sticker)
    {
        sticker.localScale = Vector3.one;
    }

    /// <summary>
    /// Lights the dot of each page whose interval holds value. A value on a shared boundary, such
    /// as 0.5 with 2 pages, lights both neighbours. It needs valueList from SetContent, so it can't
    /// run before Start.
    /// </summary>
    public void OnValueChanged(float value)
    {
        for (int i = 1; i <= pageCnt; i++)
        {
            if (value >= valueList[i - 1] && value <= valueList[i])
            {
                transform.FindChild("Footer/page" + i).GetComponent<Image>().sprite = EnablePage;
            }
            else
            {
                transform.FindChild("Footer/page" + i).GetComponent<Image>().sprite = DisablePage;
            }
        }

    }

    void SetNormalPosition()
    {

        SetContent();
    }

    /// <summary>
    /// Clears any hover scale left on the tiles, then rebuilds the grid through SetNormalPosition.
    /// </summary>
    public void FromPause()
    {

        foreach (Transform child in Content)
        {
            child.localScale = Vector3.one;
        }
        SetNormalPosition();
    }
}
