/*
 * Runs the fish-feeding step. During a drag, runobj shows DragSprs and follows the pointer in
 * place of the food item. A drop near the tank top shows the food, then 1.5 seconds later the bird
 * becomes draggable and onFishFood is raised. Meanwhile each fish swims endlessly between its
 * start and end points.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class FishFeed : MonoBehaviour
{
    public GameObject fishfood;
    public GameObject fishtank;
    public GameObject Hand;
    public GameObject runobj;
    public GameObject tanktop;
    public GameObject Food;
    public GameObject[] cupFish;
    public GameObject[] startPoss;
    public GameObject[] endPos;
    public float[] Srot;
    public float[] Erot;
    public Sprite DragSprs;
    public GameObject Bird;
    public GameObject Arrow;
    public GameObject PartFood;

    private GameObject curobj;
    private Vector3 pos;
    public UnityEvent onFishFood;
    // Use this for initialization
    void Start()
    {
        fishfood.EnableDrag(true);
        Arrow.SetActive(false);
        Hand.arrowhandAnim(fishfood, fishtank, 1f);
        setFishonScreen();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// resetFish and loopFish call each other through the moveTo callback with index i, switching
    /// heading between Erot and Srot. Random.Range with int arguments excludes the upper bound, so
    /// each leg lasts 5 to 9 seconds. Srot, Erot, startPoss and endPos need at least cupFish.Length
    /// entries.
    /// </summary>
    void setFishonScreen()
    {
        for (int i = 0; i < cupFish.Length; i++)
        {
            cupFish[i].transform.rotation = Quaternion.Euler(new Vector3(0, Srot[i], 0));
            cupFish[i].moveTo(cupFish[i], endPos[i], Random.Range(5, 10), gameObject, "resetFish", i);
        }
    }

    void resetFish(int i)
    {
        cupFish[i].transform.rotation = Quaternion.Euler(new Vector3(0, Erot[i], 0));
        cupFish[i].moveTo(endPos[i], startPoss[i], Random.Range(5, 10), gameObject, "loopFish", i);
    }
    void loopFish(int i)
    {
        cupFish[i].transform.rotation = Quaternion.Euler(new Vector3(0, Srot[i], 0));
        cupFish[i].moveTo(startPoss[i], endPos[i], Random.Range(5, 10), gameObject, "resetFish", i);
    }
    #region Drag_Drop


    public void beginDrag(GameObject obj)
    {
        curobj = obj;
        pos = curobj.transform.position;
        // The food item is faded out by one alpha step while runobj is shown at its position.
        curobj.setAlpha(curobj.getAlpha() - 1);
        runobj.SetActive(true);
        runobj.SetSprite(DragSprs, 100f, true);
        runobj.SetPosition(curobj);
        runobj.transform.localScale = Vector3.one;
        if (Hand != null)
        {
            Hand.HideHand();
        }
    }

    public void onDrag()
    {
        runobj.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100f));
    }

    public void endDrag()
    {
        // Only the x/y gap counts toward the 3-unit radius around tanktop.
        float dist = Vector2.Distance(runobj.transform.position, tanktop.transform.position);
        if (dist < 3f)
        {
            foodfish();
            runobj.SetActive(false);
            PartFood.SetActive(true);

            SettingsManager.Instance.DropSnd();
            fishfood.EnableDrag(false);

        }
        else
        {
            // A miss adds back the alpha step removed in beginDrag. runobj is hidden in both
            // cases.
            fishfood.SetActive(true);
            fishfood.setAlpha(fishfood.getAlpha() + 1);
        }
        runobj.SetActive(false);



    }

    void foodfish()
    {
        Food.SetActive(true);
        Invoke("completed", 1.5f);
    }

    void completed()
    {
        PartFood.SetActive(false);
        Bird.EnableDrag(true);
        onFishFood.Invoke();
    }

    #endregion
}
