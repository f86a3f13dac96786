/*
 * Drives the kitchen scene from flags in CommonManager. If cleaning is not done, it shows the dust
 * and the first popup. Otherwise it hides cleaning and, for kitchenId 1, puts the arrow on the
 * next station. Once isDishMake is set, the dishes appear and the girl walks in; dish 0 and then
 * dish 1 are dragged to her. Each drop plays FoodAnim[val] for AnimTime[val] seconds, and
 * finishing dish 1 sets the hall-cleanup flag, shows popup[1] and fires onComplete.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;


public class KitchenSetUp : MonoBehaviour
{
    public GameObject Arrow,Hand,CleaningManger, Girl, curobj,Dontbtn ,EyeBlink;

    public GameObject[] pos, CleanupDust, Dishs,Movepos,FoodAnim,popup,NextArr;

    Vector3 startpos;
	int val;
    public UnityEvent onComplete;
	public float[] AnimTime;

    // Use this for initialization
    void Start()
    {
        Dishs.Active(false);
        Girl.SetActive(false);
        if (!CommonManager.isCleanCompleted)
        {
			Debug.Log("1111");
            CleanupDust.Active(true);
            popup[0].SetActive(true);
        }
        else
        {
		
			Debug.Log("222222");
            CleanupDust.Active(false);
            CleaningManger.SetActive(false);
            if (CommonManager.kitchenId == 1)
                ArrowShow();
        }
        if (CommonManager.isDishMake)
        {
            Dishs.Active(true);
            girlmove();
        }
    }
    void girlmove()
    {
        Girl.SetActive(true);
        // The negative x flips the girl horizontally while keeping the same 0.785 size on every
        // axis.
        Girl.SetScale(-0.7852786f, 0.7852786f, 0.7852786f);
        Girl.moveTo(Movepos[0], Movepos[1], 2, gameObject, "onGirlMove");
    }

    void onGirlMove()
    {
        Dishs[0].EnableDrag(true);
        Hand.arrowhandAnim(Dishs[0], Girl, 1);
    }

    public void ArrowShow()
    {
        CommonManager.isCleanCompleted = true;
        if (!CommonManager.isDishMake)
        {
            // kitchenId indexes pos, so it must stay below pos.Length.
            pos[CommonManager.kitchenId].EnableDrag(true);
            Arrow.SetPositionAndVisible(pos[CommonManager.kitchenId], true);
        }
    }
    public void BeginDrag(GameObject obj)
    {
        Hand.HideHand();
        curobj = obj;
        startpos = curobj.transform.position;
        // Names must be "0" or "1". val picks the animation, its duration in AnimTime and the
        // sound (8 for 0, 9 otherwise).
        val = int.Parse(curobj.name);
    }
    public void onDrag()
    {
        curobj.getMousePosition();
    }
    public void EndDrag()
    {
        float dist = curobj.getDistance(Girl);
        if (dist < 2)
        {
            curobj.SetActive(false);
            // The girl's image and blinking eyes stay hidden while FoodAnim[val] plays in their
            // place.
            Girl.GetComponent<Image>().enabled = false;
			EyeBlink.SetActive (false);
			if (val == 0)
				SettingsManager.Instance.PlayParticleSnd (8);
			else
				SettingsManager.Instance.PlayParticleSnd (9);
			FoodAnim [val].SetActive (true);
			Invoke ("NextFood",AnimTime[val]);
        }
		curobj.transform.position = startpos;
        
    }
	void NextFood()
	{
		SettingsManager.Instance.StopSounds();
		// val 1 is the last dish; finishing val 0 hands over to Dishs[1].
		if (val == 1) {
			Girl.GetComponent<Image> ().enabled = true;
			EyeBlink.SetActive (true);
			FoodAnim [val].SetActive (false);
			CommonManager.IsHallCleanup = true;
			popup [1].SetActive (true);
			onComplete.Invoke ();
		} else {
			Girl.GetComponent<Image> ().enabled = true;
			EyeBlink.SetActive (true);
			FoodAnim [val].SetActive (false);
			Dishs [1].EnableDrag (true);
			Hand.arrowhandAnim (Dishs [1], Girl, 1);
		}
	}
    public void LevelScene()
    {
		// Mode strings are compared exactly, so any other value shows no arrow.
		if (CommonManager.IsGameMode == "STORY") {
			NextArr[0].SetActive(true);
		}
		else if(CommonManager.IsGameMode == "LEVEL") {
			NextArr[1].SetActive (true);
		}
    }

}
