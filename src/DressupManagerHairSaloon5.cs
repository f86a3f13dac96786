/*
 * Runs a two-panel dress-up screen. Generated Panel2 buttons, paged by Panel2Breakup, pick a part.
 * Panel3 then lists that part's item sprites in pages. Dropping a dragged item near the chosen
 * model part plays DropSnd, swaps the part's sprite and shows DoneBtn. SaveSpriteMode keeps
 * choices in PlayerPrefs for StartDressup to restore, and IncreaseShopCount bumps a separate
 * counter.
 */
using UnityEngine;

public class DressupManagerHairSaloon5 : MonoBehaviour
{
    public static DressupManagerHairSaloon5 instance;
    public AudioSource DropSnd;
    public GameObject Panel2;
    public GameObject Panel3;
    public GameObject Panel2Btn;
    public GameObject RunObj;
    public GameObject InvisObj1;
    public GameObject InvisObj2;
    public GameObject NextBtn;
    public GameObject DoneBtn;
    public GameObject FinalPart;
    public GameObject[] ModelParts;
    public GameObject[] Panel3Btns;
    public GameObject[] Panel2PrevNextBtns;
    public GameObject[] Panel3PrevNextBtns;
    /// <summary>
    /// One breakup string per part id, used when Panel3MultipleCount is set.
    /// </summary>
    public string[] Panel3BreakupMultiple;
    public Sprite[] Panel2BtnSpr;
    public Sprite[] ModelPartsSpr;
    public bool isFakeDressup;
    public bool Panel3MultipleCount;
    public bool SaveSpriteMode;
    public bool ResetAll;
    
    /// <summary>
    /// A drop hits when getDistance is strictly below this.
    /// </summary>
    public int HitValue  = 2;
    /// <summary>
    /// Sprites per part in ModelPartsSpr; part p's items start at p times this value.
    /// </summary>
    public int Panel3CountSingle  = 8;
    public string LevelName  = "Dress";
    /// <summary>
    /// One digit per page giving its button count: "44" is two pages of four. A non-digit throws
    /// FormatException.
    /// </summary>
    public string Panel2Breakup  = "44";
    public string Panel3BreakupSingle  = "44";
    public bool DefaultStart = true;
    int[] Panel2SlideIndex;
    int[] Panel3SlideIndex;
    
    GameObject[] Panel2Btns;
    GameObject CurObj;
    Vector3 Pos;
    int Panel2Count;
    int Panel2MaxCount;
    int Panel3Count;
    int Panel3MaxCount;
    int CurPartID;
    int CurDragIndex;

    void Start()
    {
        instance = this;
        //for manualy set when run
        if (ResetAll)
        {
            // Clears all PlayerPrefs keys, including ShopCount.
            PlayerPrefs.DeleteAll();
        }
        EnableItems(Panel2, false);
        EnableItems(Panel3, false);
        if (DefaultStart == true)
        {
            // With DefaultStart off, StartDressup must be called from elsewhere.
            StartDressup();
        }
    }

	public void StartDressup()
    {
        if (!isFakeDressup)
        {
            SetupPanel2Btns();
            EnableItems(Panel2, true);
        }
        if (SaveSpriteMode)
        {
            for (int i = 0; i < ModelParts.Length; i++)
            {
                // -1 means no saved choice for this part.
                if (GetDressPartID(i) != -1)
                {
                    ModelParts[i].SetSprite(ModelPartsSpr[GetDressPartID(i)], 100, true);
                }
            }
        }
    }
	
	
	//////////////////////////////
	//Drag
	//////////////////////////////
    public void BeginDragButton(GameObject obj)
    {

        CurObj = obj;
        // Works only on Panel3 buttons, whose names ShowPanel3Buttons sets to a sprite index.
        CurDragIndex = int.Parse(obj.name);
        Pos = CurObj.GetPosition();
    }

    public void OnDrag()
    {
        CurObj.getMousePosition();
    }

    public void EndDragButton()
    {
        CheckAndSetModelParts();
        // Pos, saved in BeginDragButton, is passed back so the button returns after every drop,
        // hit or miss.
        CurObj.resetObjPos(Pos, false);
    }

    void CheckAndSetModelParts()
    {
        InvisObj1.SetActive(false);
        InvisObj2.SetActive(false);

        // Only the part picked by the last Panel2ButtonClick is tested.
        float mdist = CurObj.getDistance(ModelParts[CurPartID]);
        if (mdist < HitValue)
        {
            DropSnd.Play();
            ModelParts[CurPartID].SetSprite(ModelPartsSpr[CurDragIndex], 100, true);
            // DoneBtn is shown on the first successful drop and stays shown.
            DoneBtn.SetActive(true);
            if (SaveSpriteMode)
            {
                SetDressPartID(CurPartID, CurDragIndex);
            }
        }
    }
    
    
	//////////////////////////////
	//Buttons
	//////////////////////////////
    void SetupPanel2Btns()
    {
        Panel2Btns = new GameObject[Panel2BtnSpr.Length];
        for (int i = 0; i < Panel2BtnSpr.Length; i++)
        {
            GameObject cObj = CreateItems(Panel2Btn, Panel2BtnSpr[i], true, Panel2Btn.transform.parent.gameObject);
            cObj.SetActive(true);
            cObj.name = "PartBtn-" + i;
            Panel2Btns[i] = cObj;
        }
        // Cumulative starts: "44" gives [0,4,8].
        Panel2SlideIndex = new int[Panel2Breakup.Length + 1];
        int curval = 0;
        for (int i = 0; i < Panel2SlideIndex.Length; i++)
        {
            Panel2SlideIndex[i] = curval;
            if (i < (Panel2SlideIndex.Length - 1))
            {
                curval += int.Parse(Panel2Breakup[i].ToString());
            }
        }

        for (int i = 0; i < Panel2Btns.Length; i++)
        {
            if (i < int.Parse(Panel2Breakup[0].ToString()))
            {
                EnableItems(Panel2Btns[i], true);
            }
            else
            {
                EnableItems(Panel2Btns[i], false);
            }
        }


        Panel2Count = 0;
        // Page count; Next is shown only when it exceeds 1.
        Panel2MaxCount = Panel2SlideIndex.Length - 1;
        EnableItems(Panel2PrevNextBtns[0], false);
        EnableItems(Panel2PrevNextBtns[1], false);
        if (Panel2MaxCount > Panel2Count + 1)
        {
            EnableItems(Panel2PrevNextBtns[1], true);
        }
    }

    public void Panel2BtnPrevNext(int n)
    {
        for (int i = 0; i < Panel2Btns.Length; i++)
        {
            EnableItems(Panel2Btns[i], false);
        }

        if (n == 0)
        {
            // This relies on Prev being hidden on page 0, since nothing stops the count going
            // negative.
            Panel2Count--;
            // Page k enables SlideIndex[k] through SlideIndex[k+1]-1.
            for (int i = Panel2SlideIndex[Panel2Count]; i < (Panel2SlideIndex[Panel2Count + 1]); i++)
            {
                EnableItems(Panel2Btns[i], true);
            }
            EnableItems(Panel2PrevNextBtns[1], true);
            if (Panel2Count == 0)
            {
                EnableItems(Panel2PrevNextBtns[0], false);
            }
        }
        else if (n == 1)
        {
            Panel2Count++;
            for (int i = Panel2SlideIndex[Panel2Count]; i < (Panel2SlideIndex[Panel2Count + 1]); i++)
            {
                EnableItems(Panel2Btns[i], true);
            }
            // Prev comes on with any forward step; Next goes off at the last page.
            EnableItems(Panel2PrevNextBtns[0], true);
            if (Panel2Count == (Panel2MaxCount - 1))
            {
                EnableItems(Panel2PrevNextBtns[1], false);
            }
        }
    }

    public void Panel2ButtonClick(GameObject obj)
    {
        // Takes the number after '-' in names like "PartBtn-2".
        CurPartID = int.Parse(obj.name.Split('-')[1]);
        EnableItems(Panel3, true);
        // Sets Panel3SlideIndex and resets the page to 0, both of which ShowPanel3Buttons reads.
        ResetPanel3ButtonCounts();
        ShowPanel3Buttons();

    }

    void ResetPanel3ButtonCounts()
    {
        string Panel3Breakup;
        if (Panel3MultipleCount)
        {
            Panel3Breakup = Panel3BreakupMultiple[CurPartID];
        }
        else
        {
            Panel3Breakup = Panel3BreakupSingle;
        }
        // Per-page counts, not starts: "44" gives [4,4].
        Panel3SlideIndex = new int[Panel3Breakup.Length];
        for (int i = 0; i < Panel3SlideIndex.Length; i++)
        {
            Panel3SlideIndex[i] += int.Parse(Panel3Breakup[i].ToString());
        }

        for (int i = 0; i < Panel3Btns.Length; i++)
        {
            // Hidden buttons are renamed to drop stale sprite indices.
            Panel3Btns[i].name = "Buttons";
            if (i < Panel3SlideIndex[0])
            {
                EnableItems(Panel3Btns[i], true);
            }
            else
            {
                EnableItems(Panel3Btns[i], false);
            }
        }


        Panel3Count = 0;
        Panel3MaxCount = Panel3SlideIndex.Length;
        EnableItems(Panel3PrevNextBtns[0], false);
        EnableItems(Panel3PrevNextBtns[1], false);
        if (Panel3MaxCount > Panel3Count + 1)
        {
            EnableItems(Panel3PrevNextBtns[1], true);
        }
    }

    void ShowPanel3Buttons()
    {
        // Part 1, Panel3CountSingle 8, page 0: curval = 8, so buttons get sprites 8 onward. Each
        // page advances by 4 regardless of its count.
        int curval = (CurPartID * Panel3CountSingle) + ((Panel3CountSingle / 2) * Panel3Count);

        for (int i = 0; i < (Panel3SlideIndex[Panel3Count]); i++)
        {
            Panel3Btns[i].SetSprite(ModelPartsSpr[curval], 100, true);
            Panel3Btns[i].name = curval.ToString();
            curval++;
        }
    }

    public void Panel3BtnPrevNext(int n)
    {

        for (int i = 0; i < Panel3Btns.Length; i++)
        {
            EnableItems(Panel3Btns[i], false);
        }

        if (n == 0)
        {
            Panel3Count--;

            EnableItems(Panel3PrevNextBtns[1], true);
            if (Panel3Count == 0)
            {
                EnableItems(Panel3PrevNextBtns[0], false);
            }
        }
        else if (n == 1)
        {
            Panel3Count++;
            EnableItems(Panel3PrevNextBtns[0], true);
            if (Panel3Count == (Panel3MaxCount - 1))
            {
                EnableItems(Panel3PrevNextBtns[1], false);
            }
        }
        // Re-enables the first N buttons for the new page before refilling their sprites.
        for (int i = 0; i < (Panel3SlideIndex[Panel3Count]); i++)
        {
            EnableItems(Panel3Btns[i], true);
        }
        ShowPanel3Buttons();
    }

    GameObject CreateItems(GameObject Prefab, Sprite spr, bool resize, GameObject parent)
    {
        GameObject item = Instantiate(Prefab);
        item.GetComponent<UnityEngine.UI.Image>().sprite = spr;
        if (resize) item.GetComponent<UnityEngine.UI.Image>().SetNativeSize();
        item.transform.SetParent(parent.transform);
        // SetParent keeps world transform by default; local scale is forced back to one.
        item.transform.localScale = Vector3.one;
        return item;
    }

    void EnableItems(GameObject obj, bool mode = true)
    {
        // Null objects are skipped.
        if (obj != null)
        {
            obj.SetActive(mode);
        }
    }

    void SetDressPartID(int PartID, int Value)
    {
        // With LevelName "Dress", part 0 is stored under "Dress0DRESSUP".
        PlayerPrefs.SetInt(LevelName + PartID + "DRESSUP", Value);
    }

    int GetDressPartID(int PartID)
    {
        return PlayerPrefs.GetInt(LevelName + PartID + "DRESSUP", -1);
    }
	
	
	public void IncreaseShopCount()
	{
		// GetInt returns 0 when the key is missing, so the first call stores 1.
		PlayerPrefs.SetInt("ShopCount",PlayerPrefs.GetInt("ShopCount")+1);	
	}
}
