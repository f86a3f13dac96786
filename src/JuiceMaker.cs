/*
 * Runs a juice-making step in which ingredients are dragged one at a time onto the mix object and
 * then mixed. curId picks the current ingredient. A drop within distance 2 hides it and shows
 * MixAnim[curId]; for ids below 6 it also fades MixItem[curId] in through repeated VisibleObj
 * calls, which advance curId and call showTool again. Dropping ingredient 6 points the arrow at
 * btn, whose mixprocess sets ismix so Update shakes Machine and grows Bar until getCount shows
 * Donebtn. DoneClk and FinalEndDrag then add the final item and set CommonManager.isDishMake.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class JuiceMaker : MonoBehaviour
{
    public GameObject Hand,Arrow, Curobj,mix, outerparent, Runobj,mixTop,btn,Machine,Loader,Bar,juiceimg,Donebtn,Juicer,FinalDontBtn,MoreBtn;
    public GameObject[] JuiceItems,MixAnim,MixItem,FinalItem;
    public int curId;
    public bool IsDefaultStart;
	public Sprite SugarSprs;

	private Vector3 pos;
	public bool ismix;
	private float scaleval;

    private void Start()
    {
        btn.EnableDrag(false);
        if (IsDefaultStart)
        {
            JuiceItems.EnableDrag(false);
            showTool();
        }
    }
    public void showTool()
    {
        JuiceItems[curId].EnableDrag(true);
        Hand.arrowhandAnim(JuiceItems[curId],mix, 1);
    }

   public void BeginDrag(GameObject obj)
    {
        Hand.HideHand();
        Curobj = obj;
        pos = Curobj.transform.position;
        if (Curobj.name == "Milk")
        {
			Curobj.SetSprite( SugarSprs, 100);
        }
    }
    public void onDrag()
    {
        Curobj.getMousePosition();
    }
    public void EndDrag()
    {
        float dist = Curobj.getDistance(mix);
        if (dist < 2)
        {
            Curobj.SetActive(false);
			SettingsManager.Instance.DropSnd();
            JuiceItems[curId].SetActive(false);
            MixAnim[curId].SetActive(true);
            // Ids 0 to 5 fade in their mix layer. Id 6 is the last ingredient, so instead of
            // fading a layer it unlocks the mixing button.
            if (curId < 6)
                VisibleObj();
            else
            {
                Arrow.SetPositionAndVisible(btn,true);
                btn.EnableDrag(true);
            }
        }
        // Hit and miss both reach this line, so the dragged object goes back to where BeginDrag
        // recorded it; after a hit it is already hidden.
        Curobj.transform.position = pos;
    }
    void VisibleObj()
    {
        if (MixItem[curId].getAlpha() < 1)
        {
            // Alpha rises by 0.05 every 0.2 seconds, so a layer starting at 0 needs 20 steps,
            // about 4 seconds, before curId advances.
            MixItem[curId].setAlpha(MixItem[curId].getAlpha() + 0.05f);
            Invoke("VisibleObj", 0.2f);
        }
        else
        {
            MixAnim[curId].SetActive(false);
            curId++;
            if (curId < 6)
                showTool();
            else
            {
                // When curId reaches 6, mixTop pops up and the last ingredient is offered 1.5
                // seconds later.
                mixTop.popUp(0,1);
                Invoke("showTool", 1.5f);
            }
        }
    }
    public void FinalEndDrag()
    {
        float dist = Curobj.getDistance(mix);
        if (dist < 2)
        {
			SettingsManager.Instance.DropSnd();
            Curobj.SetActive(false);
            Juicer.SetActive(true);
            Finaljuice();
        }
        Curobj.transform.position = pos;
    }
    void Finaljuice()
    {
       MixItem[6].SetActive(true);
       MixItem[6].FadeTo(0, 1, 3);
       // Waits the same 3 seconds used for the MixItem[6] fade before revealing the end buttons.
       Invoke("FinaljuiceEnd", 3);
    }
    void FinaljuiceEnd()
    {
          // KitchenSetUp.Start reads this shared flag to show the dishes and walk the girl in.
          CommonManager.isDishMake = true;
        Juicer.SetActive(false);
        FinalDontBtn.SetActive(true);
        MoreBtn.SetActive (true);
    }
		
	public void mixprocess()
	{
		Arrow.SetActive (false);
		btn.EnableDrag(false);
		SettingsManager.Instance.PlayParticleSnd(14);
		ismix = true;
		Mixingobj();
	}

	void Update()
	{
		if (ismix) {
			// Adds 0.2 times a fast sine of the time to the current x every frame, which makes the
			// machine jitter while mixing.
			Machine.SetPosition (Machine.GetPosition().x +0.2f* Mathf.Sin (150*Time.time), Machine.GetPosition().y, Machine.GetPosition().z);
			Loader.SetActive (true);
			// At 0.005 per frame the bar passes 0.98 after 197 frames (0.985); getCount checks
			// this half a second after each frame.
			scaleval = scaleval+0.005f;
			Bar.transform.localScale = new Vector3 (scaleval, 1, 1);
			Invoke ("getCount", 0.5f);
		}
	}
	void getCount()
	{
		// Clearing ismix stops Update from growing the bar further.
		if (scaleval >0.98f) {
			SettingsManager.Instance.StopSounds();
			Loader.SetActive (false);
			ismix = false;
			Donebtn.SetActive (true);
		}
	}

	void Mixingobj()
	{
		juiceimg.SetActive (true);
		juiceimg.FadeTo (0, 1, 5);
		for (int i = 0; i < MixItem.Length; i++) {
			// Each mix layer fades from 1 to 0 over 5 seconds while juiceimg fades from 0 to 1, so
			// the layers give way to the juice image.
			MixItem [i].FadeTo (1, 0, 5);
		}
	}

	public void DoneClk()
    {
        for (int i = 0; i < FinalItem.Length; i++)
            FinalItem[i].popUp(0,1);
        // The hand hint runs from FinalItem[0] to FinalItem[1], so FinalItem needs at least two
        // entries.
        Hand.arrowhandAnim(FinalItem[0], FinalItem[1], 1);
    }
}
