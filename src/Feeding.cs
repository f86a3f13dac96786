/*
 * Runs a two-phase feeding activity. In phase one the fridge opens and items dragged onto the
 * table fill the table slots. Once three slots are at full alpha, phase two closes the fridge, and
 * the table items are dragged to each animal in turn. The bool fridgeVar selects the phase, and
 * every drag handler and fopen branches on it. The field count marks the current animal for the
 * hint, animation and order arrays, and it is read again after each coroutine's wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class Feeding : MonoBehaviour
{
    public GameObject girl;
    public GameObject teddy;
    public GameObject Arrow;
    public GameObject fridgeopen;
    public GameObject fclick;
    public GameObject Table;
    public GameObject Hand;
    public GameObject Apple;
    public GameObject Morebtn;
    public GameObject[] posArr;
    public GameObject[] teddypos;
    public GameObject[] TableItem;
    public GameObject[] rabitArr;
    public GameObject[] AnimArr;
    public GameObject[] orderArr;
    public GameObject[] FridgeItem;
    public GameObject[] popup;
    public GameObject[] NextArr;


    private GameObject curobj;
    private Vector3 pos;
    /// <summary>
    /// Index parsed from the dragged object's name in phase one. BeginDrag, endDrag and ItemDrag
    /// share it to address TableItem and objSpr.
    /// </summary>
    private int val;
    /// <summary>
    /// Number of animals fed so far in phase two, and so the index of the next animal.
    /// </summary>
    private int count;
    /// <summary>
    /// False while stocking the table. CheckItem sets it to true, and nothing here sets it back.
    /// </summary>
    private bool fridgeVar;
    private bool applevar;
    private bool IsIntroShown;
    private bool IsHandShown;
    public CustomButton[] buttonclick;
    public Sprite[] objSpr;
    public float[] AnimSec;
    public UnityEvent onComplete;
    // Use this for initialization
    void Start()
    {
        girl.SetActive(true);
        Apple.SetActive(false);
        teddy.SetActive(true);
        for (int i = 0; i < TableItem.Length; i++)
        {
            TableItem[i].setAlpha(TableItem[i].getAlpha() - 1);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Sets every table item fully transparent, then starts both walk-ins. The teddy's move takes 5
    /// seconds against the girl's 3, so its callback feedActivity follows GirlCome1.
    /// </summary>
    public void movefun()
    {
        SettingsManager.Instance.PlayParticleSnd(11);
        girl.SetActive(true);
        teddy.SetActive(true);
        Apple.SetActive(false);
        for (int i = 0; i < TableItem.Length; i++)
        {
            TableItem[i].setAlpha(0);
        }
        girl.moveTo(posArr[1], posArr[0], 3f, gameObject, "GirlCome1");
        teddy.moveTo(teddypos[1], teddypos[0], 5f, gameObject, "feedActivity");
    }

    void GirlCome1()
    {
        girl.SetScale(0.5504648f, 0.5504648f, 1);
    }

    void feedActivity()
    {
        SettingsManager.Instance.StopSounds();
        // The intro popup appears on the first call only. When CheckItem calls this again to start
        // phase two, it only re-shows the arrow and makes the fridge clickable.
        if (!IsIntroShown)
        {
            IsIntroShown = true;
            popup[0].SetActive(true);
        }


        Arrow.SetActive(true);
        fclick.EnableDrag(true);
    }

    public void fopen()
    {
        Arrow.SetActive(false);
        // The first click opens the fridge for stocking. In phase two the same click closes it and
        // queues the first feeding hint one second later.
        if (!fridgeVar)
        {
            SettingsManager.Instance.BtnClickSnd();
            fridgeopen.SetActive(true);
            fclick.EnableDrag(false);
            fclick.SetActive(false);
            fridgeopen.EnableDrag(true);
            if (!IsHandShown)
            {
                IsHandShown = true;
                Hand.arrowhandAnim(FridgeItem[0], TableItem[0], 1f);
            }

        }
        else
        {
            fclick.EnableDrag(false);
            fclick.SetActive(false);
            fridgeopen.SetActive(false);
            Invoke("HandShow", 1f);

        }



    }

    /// <summary>
    /// Called through Invoke, so it reads count when it runs. By then ItemDrag has already moved
    /// count on to the next animal.
    /// </summary>
    void HandShow()
    {
        TableItem[count].EnableDrag(true);
        Hand.arrowhandAnim(TableItem[count], rabitArr[count], 1f);
    }

    #region DragDrop

    public void BeginDrag(GameObject obj)
    {
        Hand.HideHand();
        if (Hand != null)
        {
            Hand.HideHand();
        }

        curobj = obj;
        pos = curobj.transform.position;
        if (!fridgeVar)
        {
            // In phase one the dragged object's name must be a plain integer. For example, an
            // object named "2" raises TableItem[2] by half an alpha step and takes sprite
            // objSpr[2].
            val = int.Parse(curobj.name);
            TableItem[val].setAlpha(TableItem[val].getAlpha() + 0.5F);
            curobj.transform.localScale = Vector3.one;
            curobj.SetSprite(objSpr[val], 100, true);
        }
        else
        {

        }
    }

    public void onDrag()
    {
        curobj.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100f));
    }

    public void endDrag(int n)
    {
        if (!fridgeVar)
        {
            // Vector2.Distance drops z, so only the x/y gap to the table counts against the
            // 1.5-unit radius.
            float dist = Vector2.Distance(curobj.transform.position, Table.transform.position);
            print(dist);
            if (dist < 1.5f)
            {
                SettingsManager.Instance.DropSnd();
                ItemDrag();
            }
            else
            {
                // A miss restores the small scale and the start position, and takes back the half
                // alpha step added in BeginDrag.
                curobj.transform.localScale = new Vector3(0.4f, 0.4f, 0.5f);
                curobj.transform.position = pos;
                TableItem[val].setAlpha(TableItem[val].getAlpha() - 0.5F);
            }
        }
        else
        {
            // In phase two the target animal comes from the event argument n, with a tighter
            // 1-unit radius.
            float dist = Vector2.Distance(curobj.transform.position, rabitArr[n].transform.position);
            if (dist < 1f)
            {
                SettingsManager.Instance.DropSnd();
                ItemDrag();
            }
            else
            {
                curobj.transform.position = pos;
            }
        }
    }

    void ItemDrag()
    {
        if (!fridgeVar)
        {
            curobj.SetActive(false);
            TableItem[val].setAlpha(TableItem[val].getAlpha() + 1);
            // Item 2 also reveals the apple, which stays undraggable until the third animal's
            // turn.
            if (val == 2)
            {
                Apple.SetActive(true);
                Apple.EnableDrag(false);
            }
            CheckItem();
        }
        else
        {
            print("count-->" + count);
            curobj.SetActive(false);
            if (count < 3)
            {

                if (count <= 2)
                {
                    orderArr[count].SetActive(false);

                    // Sound 9 goes with the first two feeds and sound 8 with the third.
                    if (count == 0 || count == 1)
                    {
                        SettingsManager.Instance.PlayParticleSnd(9);
                    }
                    else
                    {
                        SettingsManager.Instance.PlayParticleSnd(8);
                    }
                    AnimArr[count].SetActive(true);
                    StartCoroutine(AnimEndCheck(count));

                    count++;
                }
                if (count == 2)
                {

                    applevar = true;
                    Apple.EnableDrag(true);
                }

            }
            // On the last feed, count goes from 2 to 3, so AnimEndCheck1(3) reads AnimSec[3],
            // AnimArr[3] and orderArr[3]. AnimEndCheck(2) also runs, but its count check then
            // fails, so no hint follows.
            if (count >= 3)
            {
                print("CLICK KITCHEN AND BEDROOM--->" + count);
                StartCoroutine(AnimEndCheck1(count));
            }
        }

    }

    /// <summary>
    /// After the animation time, it swaps AnimArr[n] back for orderArr[n] and queues the next hint
    /// while animals remain.
    /// </summary>
    IEnumerator AnimEndCheck(int n)
    {
        yield return new WaitForSeconds(AnimSec[n]);
        SettingsManager.Instance.StopSounds();
        AnimArr[n].SetActive(false);
        orderArr[n].SetActive(true);
        if (count < 3)
            Invoke("HandShow", 1f);
    }

    IEnumerator AnimEndCheck1(int n)
    {

        yield return new WaitForSeconds(AnimSec[n]);
        SettingsManager.Instance.StopSounds();
        AnimArr[n].SetActive(false);
        orderArr[n].SetActive(true);
        popup[1].SetActive(true);
        onComplete.Invoke();
        for (int i = 0; i < buttonclick.Length; i++)
        {
            buttonclick[i].Pulsate = true;
        }
        // Cancels any HandShow still queued, so no hint appears after completion.
        CancelInvoke();


    }


    void CheckItem()
    {
        // This local val is separate from the field val that the drag handlers use.
        int val = 0;
        for (int i = 0; i < TableItem.Length; i++)
        {
            if (TableItem[i].getAlpha() >= 1f)
            {
                val++;
            }
        }
        // Three full table items end phase one, and feedActivity is reused to show the arrow
        // again.
        if (val >= 3)
        {
            fclick.SetActive(true);
            fridgeVar = true;
            feedActivity();
        }
    }

    #endregion
    #region NextScene
    public void LevelScene()
    {
        Morebtn.SetActive(true);

        // Any mode other than STORY or LEVEL shows only the more button.
        if (CommonManager.IsGameMode == "STORY")
        {
            NextArr[0].SetActive(true);

        }
        else if (CommonManager.IsGameMode == "LEVEL")
        {
            NextArr[1].SetActive(true);
        }
    }
    #endregion
}
