/*
 * Handles flower picking and basket decoration. Flowers dropped near Endobj are collected until
 * flowerCount is reached, which raises OnCompletepick. InsideDecoration then moves the basket in
 * and hints each basket item in turn. The private count serves both phases. After the fifth
 * decoration the basket moves to flowerEndpos1 and FlowerGarden.ArrowVisi is called.
 */
using UnityEngine;
using UnityEngine.Events;
public class Flowerpick : MonoBehaviour
{
    public GameObject[] flowers;
    public GameObject[] FlowersArr;
    public GameObject[] basketArr; public GameObject[] basketdecor;
    public GameObject[] tableArr;
    public GameObject Hand;
    public GameObject Endobj;
    public GameObject flowerObj;
    public GameObject flowerEndpos;
    public GameObject flowerEndpos1;
    public UnityEvent OnCompletepick;
    public UnityEvent OnBirdFood;

    public int flowerCount;
    private int count;
    private Vector3 pos;
    public BirgFeeding feed;
    public FlowerGarden Callflower;
    private GameObject curobj;

    // Use this for initialization
    void Start()
    {
        if (flowers.Length > 0)
        {
            Hand.arrowhandAnim(flowers[0], Endobj, 1f);
        }


    }

    // Update is called once per frame
    void Update()
    {

    }
    #region DragDrop

    public void beginDrag(GameObject obj)
    {
        if (Hand != null)
        {
            Hand.HideHand();
        }
        curobj = obj;
        pos = curobj.transform.position;

    }

    public void ondrag()
    {
        curobj.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100f));
    }

    public void endDrag(int n)
    {
        float dist = Vector2.Distance(curobj.transform.position, Endobj.transform.position);
        if (dist < 3f)
        {
            getflower(n);
        }
        // The flower returns to its start position whether it was collected or not.
        curobj.transform.position = pos;

    }

    public void flowerEndDrag(int n)
    {
        float dist = Vector2.Distance(curobj.transform.position, flowerObj.transform.position);
        if (dist < 2f)
        {
            SettingsManager.Instance.DropSnd();
            flowerInsideDecoration();
        }
        else
        {
            curobj.transform.position = pos;
        }
    }

    void getflower(int n)
    {
        curobj.SetActive(false);
        FlowersArr[n].SetActive(true);
        count++;
        // Resetting count matters because the decoration phase reuses it as the basket index from
        // 0.
        if (count >= flowerCount)
        {
            OnCompletepick.Invoke();

            count = 0;

        }
    }

    public void InsideDecoration()
    {
        flowerObj.moveTo(flowerObj, flowerEndpos, 1f);
        Invoke("Flowerdecor", 1f);
    }

    /// <summary>
    /// Runs one second after the move or after each placement. With count below 5, basketArr,
    /// tableArr and basketdecor each need five entries.
    /// </summary>
    void Flowerdecor()
    {
        if (count < 5)
        {
            basketArr[count].EnableDrag(true);
            Hand.arrowhandAnim(basketArr[count], flowerObj, 1f);
        }
        else
        {
            flowerObj.moveTo(flowerObj, flowerEndpos1, 1f);
            Callflower.ArrowVisi();
        }

    }

    void flowerInsideDecoration()
    {
        // Pieces 0 to 3 go back to their spot. The fifth (count 4) is hidden, and count then
        // becomes 5, so the next Flowerdecor ends the decoration.
        if (count < 4)
        {
            curobj.transform.position = pos;
        }
        else
        {
            curobj.SetActive(false);
        }
        basketArr[count].EnableDrag(false);
        tableArr[count].SetActive(false);
        basketdecor[count].SetActive(true);

        count++;
        Invoke("Flowerdecor", 1f);

    }

    #endregion
}
