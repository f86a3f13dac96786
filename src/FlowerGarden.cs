/*
 * Coordinates the flower garden scene. Start buttons unlock flower bots whose panels change after
 * the fifth start call. Other components call ArrowVisi and fishFood to unlock the bird and the
 * fish tank. pathflow walks the squirrel to the girl, and then an apple dropped on the girl starts
 * a timed Invoke chain that ends in the mode-specific finish buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class FlowerGarden : MonoBehaviour
{

    public GameObject Bird;
    public GameObject BirdFood;
    public GameObject BirdArrow;
    public GameObject FishArrow;
    public GameObject Fishtank;
    public GameObject Squirrel;
    public GameObject Girl;
    public GameObject AnimGirl;
    public GameObject AnimSquirrel;
    public GameObject ReturnSquirrel;
    public GameObject EndGirl;
    public GameObject FinalGirl; public GameObject Replaybtn;
    public GameObject[] foodposArr;
    public GameObject[] FoodDragpos;
    public GameObject[] Arrows;
    public GameObject[] botArr;
    public GameObject[] ButtonsArr;
    public GameObject[] BugsArr;
    public GameObject[] PanelView;
    public GameObject[] BackFlowerArr;
    public GameObject[] tableArr;
    public GameObject[] pane3Arr;
    public GameObject[] upArr;
    public GameObject[] ComPopup; public GameObject moreGame;
    public Transform[] pathpoints;
    public Transform[] returnpathpoints;
    public GameObject Hand;
    public GameObject Apple1;
    public GameObject HAd;
    public GameObject DoneBtn;
    public GameObject Flowerpart;
    public int flowercount;

    private int buttonCount;
    private GameObject curobj;
    public bool IsStart = true;
    public bool IsWaterVar = true;
    public UnityEvent OnComplete; // Use this for initialization
    void Start()
    {

        ComPopup[0].SetActive(true);
        FinalGirl.SetActive(false);
        startclick(0);
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Does nothing unless IsStart is true. buttonCount includes the call from Start, so the fifth
    /// call sets IsWaterVar false, and bot clicks after that open pane3Arr instead of PanelView.
    /// </summary>
    public void startclick(int n)
    {
        if (IsStart)
        {
            buttonCount++;
            Arrows[n].SetActive(true);
            botArr[n].EnableDrag(true);
            print(buttonCount);
            if (buttonCount > 4)
            {
                IsWaterVar = false;
            }
        }

    }


    /// <summary>
    /// Both branches hide arrow n and lock bot n. IsWaterVar only chooses which panel opens.
    /// </summary>
    public void flowerbotclick(int n)
    {
        if (IsWaterVar)
        {
            Arrows[n].SetActive(false);
            PanelView[n].SetActive(true);
            botArr[n].EnableDrag(false);
        }
        else
        {
            Arrows[n].SetActive(false);
            pane3Arr[n].SetActive(true);
            botArr[n].EnableDrag(false);
        }


    }

    public void flowervisible(int n)
    {
        BackFlowerArr[n].SetActive(false);
    }

    /// <summary>
    /// Flowerpick calls this after the last basket decoration.
    /// </summary>
    public void ArrowVisi()
    {
        BirdArrow.SetActive(true);
        Bird.EnableDrag(true);

    }

    public void fishFood()
    {
        FishArrow.SetActive(true);
        Fishtank.EnableDrag(true);
    }

    public void pathflow()
    {
        // Moves the squirrel along pathpoints at speed 7 with linear easing, then calls DoInvoke
        // on this object. OnDrawGizmos draws this path and the return path in the editor.
        iTween.MoveTo(Squirrel, iTween.Hash("path", pathpoints, "speed", 7f, "easetype", iTween.EaseType.linear, "onCompleteTarget", this.gameObject, "onComplete", "DoInvoke"));
    }

    void DoInvoke()
    {
        print("Come Hand");
        ComPopup[1].SetActive(true);
        Hand.arrowhandAnim(Apple1, FinalGirl, 1f);
    }

    void OnDrawGizmos()
    {
        iTween.DrawPath(pathpoints);
        iTween.DrawPath(returnpathpoints);
    }

    #region DragDrop

    public void BeginDrag(GameObject obj)
    {
        Hand.HideHand();
        curobj = obj;

    }

    public void ondrag()
    {
        curobj.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100f));
    }

    public void endDrag()
    {

        // A drop within 3 units (x/y only) of Girl starts the apple sequence.
        float dist = Vector2.Distance(curobj.transform.position, Girl.transform.position);
        if (dist < 3f)
        {
            SettingsManager.Instance.DropSnd();
            Applethrow();
        }
    }

    /// <summary>
    /// Timeline from the drop: the throw animation at 0 s, the squirrel animation at 1 s, the
    /// return walk with FinalGirl at 2 s, and the finish buttons at 4 s. Each step is scheduled by
    /// the one before it.
    /// </summary>
    void Applethrow()
    {
        curobj.SetActive(false);
        Girl.SetActive(false);
        AnimGirl.SetActive(true);
        AnimGirl.GetComponent<Animator>().Play("Applethrow");
        Invoke("SquiAnim", 1f);


    }


    void SquiAnim()
    {
        Squirrel.SetActive(false);
        AnimSquirrel.SetActive(true);
        Invoke("SquiReturn", 1f);
    }


    void SquiReturn()
    {
        SettingsManager.Instance.PlayParticleSnd(11);
        ComPopup[2].SetActive(true);
        AnimSquirrel.SetActive(false);
        AnimGirl.SetActive(false);
        ReturnSquirrel.SetActive(true);
        FinalGirl.SetActive(true);
        iTween.MoveTo(ReturnSquirrel, iTween.Hash("path", returnpathpoints, "speed", 7f, "easetype", iTween.EaseType.linear));
        Invoke("FinalBtn", 2f);
    }

    void FinalBtn()
    {
        // In STORY mode the loops join the entries of names, so with its single entry "1" the
        // string "1" is stored under the PlayerPrefs key Menu.
        string[] names = { "1" };
        SettingsManager.Instance.StopSounds();
        SettingsManager.Instance.LevelFinishSnd();
        if (CommonManager.IsGameMode == "STORY")
        {
            Replaybtn.SetActive(true);
            Flowerpart.SetActive(true);
            SettingsManager.Instance.PlayAtOnce1(3);
            for (int i = 0; i < names.Length; i++)
            {
                names[i] = "1";
            }
            string jumpId = string.Empty;

            for (int i = 0; i < names.Length; i++)
            {
                jumpId += names[i];
            }
            PlayerPrefs.SetString("Menu", jumpId);
        }
        else if (CommonManager.IsGameMode == "LEVEL")
        {
            SettingsManager.Instance.PlayAtOnce1(3);
            Flowerpart.SetActive(true);
            DoneBtn.SetActive(true);
        }
        // The more-games button appears in every mode. HAd is shown only when assigned.
        moreGame.SetActive(true);
        if (HAd != null)
        {
            HAd.SetActive(true);
        }
    }

    #endregion


}
