/*
 * Static helpers and shared state: they clone template objects under a parent and size their Image
 * from a sprite, break an amount into coin objects, shuffle indices, keep a coin total and level
 * flag strings in PlayerPrefs, and lay out a button column. checkHeight shrinks the buttons in the
 * static Btns until they fit panel3, then calls setPosition; panel3, resize and Btns must be set
 * before that.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class CommonManager : MonoBehaviour {
    public static int objCount;
    public static int curCharId;

    // Character 
	public static int countryId;
	//Customer
    public static int curCustId;
	public static int customerType, curClothId,clothType;

	public static Sprite[] dress = new Sprite[15];
	public static int[] countryIds = new int[4];
	public static int[] customerIds = new int[3];
	public static int serveCount;
	public static bool isMaked = false;
   
    public static bool isCustomerEntered;
    
    public static bool isCleanCompleted = false;
    public static bool isProductShop = false;
    public static bool isDishMake = false;
    public static bool IsHallCleanup = false;

	public static string IsGameMode = "STORY";

    public static Color myColor = Color.white;

    public static bool isSprAssigned;
	/// <summary>
	/// Layout state for checkHeight and setPosition; pos has four slots, so Btns may hold at most
	/// four buttons.
	/// </summary>
	public static GameObject panel3;
	public static GameObject resize;
	public static GameObject[] Btns;
	public static Rect[] pos = new Rect[4];
	public static Sprite[] panel3props;
	public static float btnHeight;
	public static float btnSpace;
    public static float parentStartY;
	public static float scaleVall;
    public static int custCount = 0;
    public static int TotalcustCount = 0;
    public static bool isClaimed;
    public static int kitchenId;



    /// <summary>
    /// Fills the first maxN slots of ary with 0 to maxN-1 in random order by drawing without
    /// replacement from a shrinking list, so each value appears once; ary needs at least maxN
    /// entries. With maxN 3 it might give [1,2,0].
    /// </summary>
    public static int[] GenerateRandArray(int[] ary, int maxN)
    {
        int rand = 0; List<int> ValuesList = new List<int>();
        for (int g = 0; g < maxN; g++)
        {
            ValuesList.Add(g);
        }
        for (int i = 0; i < maxN; i++)
        {
            rand = UnityEngine.Random.Range(0, ValuesList.Count);
            ary[i] = ValuesList[rand];
            ValuesList.RemoveAt(rand);

        }
        return ary;
    }
    // Set Sprite
    public static GameObject SetSprite(GameObject obj, Sprite spr, float ratio = 100f)
    {
        // The RectTransform takes the sprite's bounds in units times ratio: a 2.56 by 1.28 unit
        // sprite at ratio 100 becomes 256 by 128.
        float horizontal = 0;
        float vertical = 0;
        obj.GetComponent<Image>().sprite = spr;
        horizontal = spr.bounds.size.x * ratio;
        vertical = spr.bounds.size.y * ratio;
        obj.GetComponent<RectTransform>().sizeDelta = new Vector2(horizontal, vertical);
        return obj;
    }
    //Create Parent GameObject
    public static GameObject CreateGameObject(GameObject obj, Sprite spr, Vector3 pos, Transform parentObj, int itemID = 0, float ratio = 100f, int groupID = 0)
    {
        // The clone is placed at a world position, reparented keeping that position, given the
        // template's scale, and its ObjManager, which the template must carry, gets itemID and
        // groupID.
        GameObject missionObj = UnityEngine.Object.Instantiate(obj, pos, Quaternion.identity);
        missionObj.transform.SetParent(parentObj);
        missionObj.transform.localScale = obj.GetScale();
        ObjManager os = missionObj.GetComponent<ObjManager>();
        os.myID = itemID;
        os.myGroup = groupID;
        missionObj.name = itemID.ToString();
        missionObj.SetActive(true);
        return SetSprite(missionObj, spr, ratio);
    }

    /// <summary>
    /// A call passing a float ratio after parentObj resolves here, as float does not convert to the
    /// int itemID.
    /// </summary>
    public static GameObject CreateGameObject(GameObject obj, Sprite spr, Vector3 pos, Transform parentObj, float ratio = 100f)
    {
        GameObject missionObj = UnityEngine.Object.Instantiate(obj, pos, Quaternion.identity);
        missionObj.transform.SetParent(parentObj);
        missionObj.transform.localScale = obj.GetScale();
        missionObj.SetActive(true);
        return SetSprite(missionObj, spr, ratio);
    }
    public static GameObject CreateGameObject(GameObject obj, Vector3 pos, Transform parentObj, float ratio = 100f)
    {
        GameObject missionObj = UnityEngine.Object.Instantiate(obj, pos, Quaternion.identity);
        missionObj.transform.SetParent(parentObj);
        missionObj.transform.localScale = obj.GetScale();
        missionObj.SetActive(true);
        return missionObj;
    }

	/// <summary>
	/// Greedy change-making from the last moneyVal entry down, one object per coin placed up to one
	/// unit from parentObj on x and y, with its value as myID and its index as myGroup. With values
	/// {1,5,10}, 17 gives 10, 5, 1, 1; a remainder below every value is left unspent, and a zero
	/// value would keep the while loop running forever.
	/// </summary>
	public static GameObject[] GenerateMoney(int totalValue, GameObject runTimeObj, Sprite[] moneySprs, int[] moneyVal, Transform parentObj, float spriteRatio = 100f)
	{
		List<GameObject> genObjs = new List<GameObject>();
		for (int i = moneyVal.Length - 1; i >= 0; i--)
		{
			if (totalValue <= 0)
				break;

			while (totalValue >= moneyVal[i])
			{
				totalValue -= moneyVal[i];
				Vector3 pos = parentObj.transform.position;
				float x = UnityEngine.Random.Range(-1f,1f);
				float y = UnityEngine.Random.Range(-1f, 1f);
				pos = new Vector3(pos.x+x, pos.y+y, pos.z);
				genObjs.Add(CreateGameObject(runTimeObj, moneySprs[i], pos, parentObj, moneyVal[i], spriteRatio, i));
			}
		}
		return genObjs.ToArray();
	}
	/// <summary>
	/// stateName is played only when it is not already the current layer 0 state, so repeated calls
	/// do not restart it.
	/// </summary>
	public static Animator EyeControl(Animator ac, string stateName)
    {
        if (ac.GetCurrentAnimatorStateInfo(0).IsName(stateName))
        {

            
        }
		else
        {
            ac.Play(stateName);
        }

        return ac;
    }
    //====================================
    //            Currency
    //====================================
    public static void AddCoins(int n)
    {
        int coins = PlayerPrefs.GetInt("CoinCount", 0);
        coins += n;
        PlayerPrefs.SetInt("CoinCount", coins);
    }

    public static void RemoveCoins(int n)
    {
        // A missing CoinCount reads as 0, and nothing stops the total going negative.
        int coins = PlayerPrefs.GetInt("CoinCount", 0);
        coins -= n;
        PlayerPrefs.SetInt("CoinCount", coins);
    }
    /// <summary>
    /// Sets flag n to 1 in the '0'/'1' string saved under levelName: "000" with n 1 becomes "010".
    /// n must be below the saved length, or the write throws.
    /// </summary>
    public static void UpdateLevels(string levelName,int n)
    {
        // Reward Code
        string s = PlayerPrefs.GetString(levelName);
        string[] levelsComplete = new string[s.Length];
        for (int i = 0; i < s.Length; i++)
        {
            levelsComplete[i] = s[i].ToString();
        }

        levelsComplete[n] = "1";
        s = string.Empty;
        for (int i = 0; i < levelsComplete.Length; i++)
        {
            s += levelsComplete[i];
        }
        PlayerPrefs.SetString(levelName, s);
        print("STR " + s);
    }
    /// <summary>
    /// Appends levelCount zeros to the flag string, keeping existing flags: "10" with levelCount 2
    /// becomes "1000".
    /// </summary>
    public static void AddLevels(string levelName, int levelCount)
    {
        // Reward Code
        string s = PlayerPrefs.GetString(levelName);
        string[] levelsComplete = new string[s.Length + levelCount];

        for (int i = 0; i < levelsComplete.Length; i++)
        {
            if (i < s.Length)
            {
                levelsComplete[i] = s[i].ToString();
            }
            else {
                levelsComplete[i] = "0";
            }
        }

        s = string.Empty;
        for (int i = 0; i < levelsComplete.Length; i++)
        {
            s += levelsComplete[i];
        }
        PlayerPrefs.SetString(levelName, s);
        print("Add Level str " + s);
    }


    
// ********************************************
    // ********************************************
    // Set Sprite
    // ********************************************
    public static GameObject SetSpriteG(GameObject obj, Sprite spr, GameObject _panel3, GameObject _resize, GameObject[] _Btns)
    {
        // Width always ends at 130, with height scaled by the sprite's aspect ratio and floored: a
        // 2 by 1 unit sprite gives 260 by 130, ratio 2, so 130 by 65.
        float horizontal = 0;
        float vertical = 0;
        obj.GetComponent<Image>().sprite = spr;
        horizontal = spr.bounds.size.x * 130;
        vertical = spr.bounds.size.y * 130;
        float ratio = horizontal / vertical;
        while (horizontal > 130)
        {
            horizontal--;
        }
        horizontal = 130;
        vertical = horizontal / ratio;
        vertical = Mathf.Floor(vertical);
        obj.GetComponent<RectTransform>().sizeDelta = new Vector2(horizontal, vertical);
        return obj;
    }
    // ********************************************
    // ********************************************
    // Resize objects
    // ********************************************
    public static GameObject resizeButtons(GameObject obj, Rect rect)
    {
        // One shrink step that keeps the aspect ratio and floors the height: a 200 by 100 rect
        // becomes 199 by 99.
        float horizontal = 0;
        float vertical = 0;
        horizontal = rect.width;
        vertical = rect.height;
        float ratio = horizontal / vertical;
        horizontal--;
        vertical = horizontal / ratio;
        vertical = Mathf.Floor(vertical);
        obj.GetComponent<RectTransform>().sizeDelta = new Vector2(horizontal, vertical);
        return obj;
    }
    // ********************************************
    // ********************************************
    // Check Height
    // ********************************************
    public static void checkHeight()
    {
        // btnSpace splits the panel height, less 77 and the summed button heights, over
        // Btns.Length+1 gaps; the fit test allows 3 units per gap. Panel 500 with three 100-high
        // buttons gives btnSpace 30.75 and limit 411, so it positions at once; taller buttons
        // shrink one step per recursion until they fit.
        float btnheight = 0;
        for (int i = 0; i < Btns.Length; i++)
        {
            pos[i] = Btns[i].GetComponent<RectTransform>().rect;
            btnheight += pos[i].height;
        }
        btnHeight = btnheight;
        btnSpace = (panel3.GetComponent<RectTransform>().rect.height - 77 - btnHeight) / (Btns.Length + 1);
        float pheight = panel3.GetComponent<RectTransform>().rect.height - 77 - ((Btns.Length + 1) * 3);
        if (btnheight > pheight)
        {
            for (int i = 0; i < Btns.Length; i++)
            {
                resizeButtons(Btns[i], pos[i]);
            }
            checkHeight();
        }
        else {
            setPosition();
        }
    }
    // ********************************************
    // ********************************************
    // Set Position
    // ********************************************
    public static void setPosition()
    {
        // The first button's top sits at y 0 and each next one sits btnSpace below the previous;
        // resize then moves down from parentStartY by half the unused panel height, centring the
        // stack.
        Btns[0].transform.localPosition = new Vector3(0, -(Btns[0].GetComponent<RectTransform>().rect.height / 2), 0);
        for (int i = 1; i < Btns.Length; i++)
        {
            float pos = Btns[i - 1].GetComponent<RectTransform>().anchoredPosition.y - (Btns[i - 1].GetComponent<RectTransform>().rect.height / 2 + btnSpace + Btns[i].GetComponent<RectTransform>().rect.height / 2);
            Btns[i].transform.localPosition = new Vector3(0, pos, 0);

        }

		float pos_ = (panel3.GetComponent<RectTransform>().rect.height - 77 - (btnHeight + (btnSpace * (Btns.Length - 1)))) / 2;
		resize.transform.localPosition = new Vector3(0, parentStartY - pos_, 0);
    }
}
