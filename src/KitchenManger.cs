/*
 * Cuts four vegetables in turn, indexed by VegId. showTool puts the arrow on the current
 * vegetable. panelShow opens the cutting board with the knife and points the shared CutAnim,
 * OnionSprs and linepos fields at that vegetable's arrays. Each knife drop within distance 3 of
 * the guide line plays CutAnim[curId] for half a second; AnimTime then swaps the board sprite and
 * advances curId until every cut in OnionSprs is done. DoneClik stores the cut vegetable and moves
 * to the next one, ending with an interstitial and the next step.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class KitchenManger : MonoBehaviour
{
    public GameObject Panel, CurObj, Arrow, cuttingobj, Knife,line,Donebtn,nextStep,curStep,Hand;
    public GameObject[] Onions,linepos,OnionAnim,CutAnim,TomatoAnim,TomatoLine,CucumAnim,CucumLine,BeetRootAnim,BeetRootLine;
	public bool isDefaultStart;
	public int  VegId, curId;
    public Sprite DragSprs;
    public Sprite[] OnionSprs, VegSprs, bowlcutSprs,TomatoSprs,CucumSprs,BeetRootSprs;
    Sprite tempspr;
    Vector3 pos;
    // Use this for initialization
    void Start()
    {
		if (isDefaultStart) {
			Onions.EnableDrag (false);
			showTool ();
		}
    }
    void showTool()
    {
			if (VegId <= Onions.Length - 1) {
				Onions [VegId].EnableDrag (true);				
				Panel.SetActive (false);
				Arrow.SetPositionAndVisible (Onions [VegId], true);
			} 
			else
			{
				print ("Nextuuu");
			}
    }
    public void panelShow()
    {
        SettingsManager.Instance.DropSnd();
        Arrow.SetActive(false);
        Panel.SetActive(true);
        cuttingobj.SetActive(true);
        cuttingobj.SetSprite(VegSprs[VegId]);
        Hand.arrowhandAnim(Knife, Panel,1);
        Knife.EnableDrag(true);
        Knife.popUp(0,1);

		// VegId 0 keeps the inspector-assigned OnionSprs and linepos. Later ids overwrite those
		// fields, so after that they hold the latest vegetable's arrays.
		if(VegId==0)
		{
			CutAnim = OnionAnim;
		}
		else if(VegId==1)
		{
			CutAnim = TomatoAnim;
			OnionSprs = TomatoSprs;
			linepos =TomatoLine;
		}
		else if(VegId==2)
		{
			CutAnim = CucumAnim;
			OnionSprs = CucumSprs;
			linepos =CucumLine;
		}
		else if(VegId==3)
		{
			CutAnim = BeetRootAnim;
			OnionSprs = BeetRootSprs;
			linepos =BeetRootLine;
		}

    }

    void Update()
    {
		
    }
		
    public void BeginDrag(GameObject obj)
    {
        Hand.HideHand();
		CurObj = obj;
        tempspr = CurObj.GetSprite();
		line.SetActive (true);
		// linepos needs an entry for every cut, so it must be at least as long as OnionSprs.
		line.SetPosition(linepos[curId]);
        CurObj.SetRotation(0,0,-90);
        CurObj.SetScale(1.2f, 1.2f,1);
        pos = CurObj.transform.position;
    }
    public void onDrag()
    {
        CurObj.getMousePosition();
    }
    public void EndDrag()
    {
        float dist = CurObj.getDistance(line);
		if (dist < 3) {
			CurObj.SetActive (false);
			line.SetActive (false);
			SettingsManager.Instance.PlayParticleSnd(6);
			CutAnim [curId].SetActive (true);
			Invoke ("AnimTime", 0.5f);
		}
        // Rotation and position reset on both hit and miss; after a hit the knife stays hidden
        // until AnimTime shows it again.
        CurObj.SetRotation(0, 0, 0);
		CurObj.transform.position = pos;
    }

    void AnimTime()
    {
		SettingsManager.Instance.StopSounds();
        CurObj.SetActive(true);
        CurObj.transform.position = pos;
        cuttingobj.SetSprite(OnionSprs[curId]);
        CutAnim[curId].SetActive(false);
      print("OnionSprs---->"+linepos.Length+"curId----->"+curId);
        curId++;

        // With four cut sprites, the fourth cut raises curId to 4 and reveals Donebtn. Resetting
        // curId lets the next vegetable start at its first cut.
        if (curId >= OnionSprs.Length)
        {
			CurObj.SetActive(false);
			Donebtn.SetActive(true);
			curId=0;
        }
     }

    public void DoneClik(GameObject obj)
    {
		SettingsManager.Instance.DropSnd();
        obj.SetActive(false);
        Panel.SetActive(false);
        Onions[VegId].EnableDrag(false);
        Onions[VegId].SetActive(true);
      Onions[VegId].SetSprite(bowlcutSprs[VegId]);
        VegId++;
		// The count of four vegetables is fixed here and does not depend on Onions.Length.
		if (VegId < 4)
			Invoke("showTool",0.5f);
		else
		{
			curStep.SetActive (false);
			MediationHandler.Instance.ShowInterstitial ();
			nextStep.SetActive (true);
		}
    }

}
