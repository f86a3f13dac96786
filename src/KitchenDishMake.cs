/*
 * Builds a dish by dragging panel items onto Plate in a fixed order of 14 steps indexed by curId.
 * Items whose names parse above 1 are not moved themselves: a shared RunObj copy takes their
 * sprite from vegsprs and follows the pointer. Items 0 and 1 are dragged directly. Each drop
 * within distance 2 reveals PlateObj[curId] and offers the next item. After the last drop the
 * popups close, kitchenId advances, and FinalPlate grows and moves before DoInvoke shows the
 * buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class KitchenDishMake : MonoBehaviour
{
    public GameObject Arrow, Hand, Plate, Curobj, RunObj, DoneBtn,FinalPlate, MoreBtn;
    public GameObject[] PanelObj, Handobj, PlateObj,popupobj,Movepos;
    public bool isStart;
    public Sprite[] vegsprs;

    Vector3 pos;
    int val, curId;
    GameObject runCopy;
    // Use this for initialization
    void Start()
    {
        // Keeps the inspector's RunObj, because BeginDrag may replace RunObj with the dragged item
        // itself.
        runCopy = RunObj;
        if (isStart)
        {
			Debug.Log("curId------------------------------------------------------>"+curId);
            PanelObj.EnableDrag(false);
            ShowTool();
        }
    }
    void ShowTool()
    {
        PanelObj[curId].EnableDrag(true);
        PanelObj[curId].SetActive(true);
        Hand.arrowhandAnim(PanelObj[curId], Handobj[curId], 1);
    }
    // Update is called once per frame
    void Update()
    {
  
    }
    public void BeginDrag(GameObject obj)
    {
        Hand.HideHand();
        Curobj = obj;
        pos = Curobj.transform.position;
        // Object names must be integers, because int.Parse throws FormatException on anything
        // else; the value also indexes vegsprs.
        val = int.Parse(Curobj.name);
        if(val>1)
        {
            RunObj = runCopy;
            RunObj.SetActive(true);
            RunObj.SetPosition(Curobj);
            RunObj.SetSprite(vegsprs[val]);
            RunObj.transform.localScale = Vector3.one;
        }
        else
        {
            RunObj = Curobj;
        }
    }
    public void onDrag()
    {
        RunObj.getMousePosition();
        if(RunObj.name=="knife")
        {
	          float dist = RunObj.getDistance(Handobj[curId]);
        }
    }
    public void EndDrag()
    {
        float dist = RunObj.getDistance(Plate);
        if (dist < 2)
        {
            RunObj.SetActive(false);
			SettingsManager.Instance.DropSnd();
			PlateObj[curId].SetActive(true);
            PanelObj[curId].EnableDrag(false);
            curId++;
            print(curId);
            // Steps run from 0 to 13, so curId 14 means the dish is complete.
            if (curId < 14)
            {
                Invoke("ShowTool", 0.5f);
            }
            else
            {                
                print("Doneee");
                for (int i = 0; i < popupobj.Length; i++)
                    popupobj[i].popUp(1, 0);
                FinalPlate.SetActive(true);
                CommonManager.kitchenId++;
                FinalPlate.scaleTo(2, 2, 2, 1);
                FinalPlate.moveTo(Movepos[0], Movepos[1], 1, gameObject, "DoInvoke");
            }
        }
        // The copy is hidden after every drop, hit or miss, while the original stays on the panel.
        if (val > 1)
            RunObj.SetActive(false);
        RunObj.transform.position = pos;
    }

    void DoInvoke()
    {
        DoneBtn.SetActive(true);
        MoreBtn.SetActive(true);
    }

    public void NextTool()
    {
        // Skips a step without a drop, which leaves PlateObj[curId] hidden.
        curId++;
        Invoke("ShowTool", 0.5f);
    }

}
