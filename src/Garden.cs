/*
 * Runs the garden in three stages that share count. First, after a 3-second intro, seven pieces
 * are released to physics and destroyed, which reveals PanelButton. Next, seven items dropped at
 * objhitpos fill panelArr and send the panel away, and the girl walks in. Last, two items dropped
 * at woodpos raise onCompleteGarden. IsWoodenWays switches endDrag from the second stage to the
 * third.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Garden : MonoBehaviour
{
    public GameObject[] PieceArr;
    public GameObject MoreBtn;
    public GameObject[] panelArr;
    public GameObject[] HouseArr;
    public GameObject[] Arrow;
    public GameObject[] NextArr;
    public Rigidbody2D[] Pieces;
    public GameObject Panelvar;
    public GameObject panelpos;
    public GameObject objhitpos;
    public GameObject panelendpos;
    public GameObject Girl;
    public GameObject girlpos;
    public GameObject woodpos;
    public GameObject Popup;
    public GameObject Door;
    public GameObject DoorArrow;
    public GameObject EyeBlink;
    public GameObject Hand;
    public GameObject PanelButton;
    public UnityEvent onCompleteGarden;
    public GameObject[] Compopup;
    private int count;
    private GameObject tempobj;
    private Vector3 pos;
    public bool IsWoodenWays;
    // Use this for initialization
    void Start()
    {
        Compopup[0].SetActive(true);
        SettingsManager.Instance.PlayParticleSnd(12);
        DoorArrow.SetActive(false);
        Invoke("popupMessage", 3f);

        for (int i = 0; i < PieceArr.Length; i++)
        {
            PieceArr[i].EnableDrag(false);
        }
        for (int i = 0; i < panelArr.Length; i++)
        {
            panelArr[i].SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    void popupMessage()
    {
        SettingsManager.Instance.StopSounds();
        Arrow.Active(true);
        for (int i = 0; i < PieceArr.Length; i++)
        {
            PieceArr[i].EnableDrag(true);
        }
    }

    public void PieceDown(int n)
    {
        SettingsManager.Instance.StopSounds();

        // Setting simulated puts the piece's Rigidbody2D into the 2D physics simulation. RemoveObj
        // destroys it two seconds later.
        Pieces[n].simulated = true;
        Invoke("RemoveObj", 2f);
        StartCoroutine(RemoveObj(n));
    }

    IEnumerator RemoveObj(int n)
    {
        yield return new WaitForSeconds(2f);
        Destroy(PieceArr[n].gameObject);

        count++;
        // The seventh removal resets count for the panel stage and stops this component's
        // coroutines.
        if (count >= 7)
        {
            count = 0;
            PanelButton.SetActive(true);
            PanelButton.popUp(0, 1f, 1f);
            StopAllCoroutines();

        }
    }

    public void panelview()
    {
        print("PanelCome");
        Panelvar.moveToEffect(Panelvar, panelpos, iTween.EaseType.easeOutQuart, 1f);
    }

    #region DragDrop
    public void BeginDrag(GameObject obj)
    {
        Hand.HideHand();
        tempobj = obj;
        pos = tempobj.transform.position;
    }

    public void ondrag()
    {
        tempobj.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100f));
    }

    public void endDrag(int n)
    {
        // Drops count within 5 units of objhitpos in the panel stage, and within 3 units of
        // woodpos in the wooden stage.
        if (!IsWoodenWays)
        {
            float dist = Vector2.Distance(tempobj.transform.position, objhitpos.transform.position);
            if (dist < 5f)
            {
                SettingsManager.Instance.DropSnd();

                objdrag(n);

            }
            else
            {
                tempobj.transform.position = pos;
            }
        }
        else
        {
            float dist = Vector2.Distance(tempobj.transform.position, woodpos.transform.position);
            if (dist < 3f)
            {

                woodenDrag(n);

            }

        }














    }


    void objdrag(int n)
    {
        panelArr[n].SetActive(true);
        tempobj.SetActive(false);
        count++;
        // The seventh placement switches endDrag to the wooden stage, resets count for it, and
        // slides the panel out with GardenRoomEnter as the callback.
        if (count >= 7)
        {
            count = 0;
            EyeBlink.SetActive(false);
            IsWoodenWays = true;
            Panelvar.moveToEffect(Panelvar, panelendpos, iTween.EaseType.easeOutQuart, 1f, gameObject, "GardenRoomEnter");
        }
    }

    void GardenRoomEnter()
    {
        Girl.GetComponent<Animator>().enabled = true;
        // The animator runs only during the 3-second walk. StopAnimationWalk turns it off on
        // arrival.
        Girl.moveTo(Girl, girlpos, 3f, gameObject, "StopAnimationWalk");
        for (int i = 0; i < HouseArr.Length; i++)
        {
            HouseArr[i].EnableDrag(true);
        }
    }
    void StopAnimationWalk()
    {
        Hand.arrowhandAnim(HouseArr[0], HouseArr[2], 1f);
        EyeBlink.SetActive(true);
        Girl.GetComponent<Animator>().enabled = false;

    }

    void woodenDrag(int k)
    {
        tempobj.SetActive(false);
        // Item k reveals HouseArr[k + 2], so k = 0 shows HouseArr[2], matching the hint from
        // HouseArr[0]. Two placements complete the garden.
        HouseArr[k + 2].SetActive(true);

        count++;
        if (count >= 2)
        {
            print("GARDEN");
            onCompleteGarden.Invoke();
        }


    }

    #endregion

    public void nextScene()
    {
        MoreBtn.SetActive(true);
        // Any mode other than STORY or LEVEL shows only MoreBtn.
        if (CommonManager.IsGameMode == "STORY")
        {
            NextArr[0].SetActive(true);

        }
        else if (CommonManager.IsGameMode == "LEVEL")
        {
            NextArr[1].SetActive(true);
        }
    }
}
