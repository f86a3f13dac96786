/*
 * Runs a drag-and-drop step: each item in dragObjs is dropped on its matching endObjs target, and
 * once every target is filled the tool may hide or slide out, then fires OnComplete. Drags are
 * accepted only after ShowTool has run. BeginDrag, onDrag and EndDrag share curObj and curId,
 * which is parsed from the item's name and indexes every parallel array, so those arrays must line
 * up with dragObjs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class DragToolSetup : MonoBehaviour {
	//========== Inspector variables =========//
    public int soundIndex;
    public int dragId;
	public float hitValue;
	public float startRotateZ;
	public bool defaultStart;
	public bool isLastHide;
	public bool isFirstMove;
    public bool isLastMove;
	public bool isRuntimeSprChange;
	public bool ispopUp;
    public GameObject myPopup;
    public GameObject outerparent;
    public ParticleSystem rewP;
	public GameObject arrow;
	public GameObject hand;
    public GameObject nextBtn;
    public GameObject moreBtn;
    public GameObject doneBtn;
    public GameObject hAd;
    public GameObject panel;
	public Transform dragParent;
	public Sprite[] dragSprs;
	public GameObject[] dragObjs, dragHitObjs, endObjs, movePoses, animators, tempArr,BrokenPiece;
    public UnityEvent OnComplete;

	//private variables
	int childIndex, curId, count;
	float dist;
	bool isDragStart;
	Vector3 Pos;
	Sprite mySpr;
	Transform tempParent;
	GameObject curObj;
	GameObject curHitObj;

	//******************** START METHOD ***********************//
	//In this method: initializing and checking common things for once
	void Start(){
		ChangeSpr ();
		onNameChange ();
		endObjs.Active (false);
		gameObject.EnableDrag(false);

		if(defaultStart){
			// The slide-in goes between the first two movePoses and names StartTool to run on
			// arrival, so moving needs at least two poses.
			if(isFirstMove){
				if (panel != null) {

					if (movePoses.Length > 0)
                    {
						panel.moveTo (movePoses [0], movePoses [1], 1, gameObject, "StartTool");
                    }
                    else {
                        StartTool();
                    }
				} else {
					gameObject.moveTo (movePoses [0], movePoses [1], 1, gameObject, "StartTool");
				}
			}else{
				StartTool ();
			}

		}
	}
	void onNameChange(){
		for (int i = 0; i < dragObjs.Length; i++) {
			// BeginDrag parses this name back into curId, so these index names tie each item to
			// its slot in the other arrays.
			dragObjs [i].name = i.ToString ();
		}
	}
	void ChangeSpr(){
		if (isRuntimeSprChange) {
		}
	}


	//******************** UPDATE METHOD ***********************//
	void Update(){
	}
	//********************************** BEGIN DRAG METHOD **********************************//
	//In this method : Start tool(popup option is available)
	public void StartTool(){
        // While a popup is set, ShowTool is not reached from here; until ShowTool runs,
        // isDragStart stays false and drags are ignored.
        if (myPopup != null)
        {
            myPopup.SetActive(true);
        }
        else {
            ShowTool();
        }
	}
    void ShowTool()
    {
        gameObject.SetActive(true);
        if (ispopUp && !isFirstMove)
        {
            gameObject.popUp(0, gameObject.GetScale().x, 1);
        }
		gameObject.VisibleObj (true);
		isDragStart = true;

		if (endObjs.Length > 0 && endObjs [0] != null && hand != null) {
			hand.arrowhandAnim (dragObjs[0],endObjs[0], 1f);
		}
	}
	//In this method : On Drag tool
	public void BeginDrag(GameObject obj){
		if (isDragStart) {
			if (hand != null)
            {
				hand.HideHand();
			}
			curObj = obj;
			curId = int.Parse (obj.name);

			Pos = curObj.transform.position;
			// The parent and sibling index are stored so EndDrag can put the object back in its
			// original place and order.
			tempParent = curObj.transform.parent;
			childIndex = curObj.transform.GetSiblingIndex ();
			// The item goes under outerparent, then under dragParent when set, and is moved last
			// so it draws above its siblings while dragged.
			curObj.transform.SetParent (outerparent.transform);

            if (dragHitObjs.Length > 0)
            {
                if (dragHitObjs[curId] != null)
                {
                    curHitObj = dragHitObjs[curId];
                }
                else
                {
                    curHitObj = curObj;
                }
            }
            else
            {
                curHitObj = curObj;
            }
            
			curObj.SetRotation (0,0,startRotateZ);
			if (dragSprs.Length > 0 && dragSprs [curId] != null) {
				mySpr = curObj.GetSprite ();
				curObj.SetSprite (dragSprs [curId], 100, true);
			}

			if (animators.Length > 0 && animators[curId] != null) {
				animators [curId].EnableAnimation(true);
			}
			if(dragParent != null){
				curObj.transform.SetParent (dragParent);
			}
			curObj.transform.SetAsLastSibling ();
            SetLowAlpha();
		}
	}
    void SetLowAlpha()
    {
    }
	//In this method : During Drag Tools
	public void onDrag(){
		if (isDragStart) {
            curObj.getMousePosition();
		}
	}
	//In this method: On End Drag of the tool
	public void EndDrag(){
		if (isDragStart) {
			// A drop counts when the hit object lies closer than hitValue to the item's own
			// target; only endObjs[curId] is checked.
			dist = curHitObj.getDistance (endObjs [curId]);
			if (dist < hitValue) {
				// On a hit the item is hidden, its tempArr entry and any BrokenPiece entry are
				// hidden and the target shown; tempArr must have an entry for every curId.
				curObj.SetActive (false);
                SettingsManager.Instance.DropSnd();
				if (BrokenPiece.Length > 0) {
					BrokenPiece[curId].SetActive (false);
				}
				tempArr[curId].SetActive (false);
				endObjs [curId].SetActive (true);
				CommonStep ();
                PlayReveal(endObjs[curId]);

			} else {
				curObj.transform.position = Pos;
				if (dragSprs.Length > 0 && dragSprs [curId] != null) {
					curObj.SetSprite (mySpr,100,true);
				}
				endObjs [curId].SetActive (false);
			}

			if (animators.Length > 0 && animators[curId] != null) {
				animators[curId].EnableAnimation(false);

			}
			// Both outcomes return the item to its start position, parent and sibling order, so a
			// hidden item is back in place if reactivated.
			curObj.transform.position = Pos;
			if(tempParent != null){
				curObj.transform.SetParent (tempParent);
				curObj.transform.SetSiblingIndex (childIndex);
			}
			curObj.SetRotation (0,0,0);
		}
	}
    void PlayReveal(GameObject obj)
    {
        if (rewP != null)
        {
            rewP.gameObject.SetPosition(obj);
            rewP.Play();
        }
    }
	//In this method : when all drags are done
	void CommonStep(){
		// count rises once per successful drop; reaching endObjs.Length ends the step, for example
		// after the third drop with three targets.
		count++;
		if (count >= endObjs.Length) {
			if (isLastHide) {
			gameObject.SetActive (false);

			}
			if (isLastMove) {
				if (panel != null) {
					if (movePoses.Length > 0) {
						// Slides out in reverse, from the second pose back to the first, with
						// DoInvoke as the arrival callback so OnComplete fires after the move.
						panel.moveTo (movePoses [1], movePoses [0], 1, gameObject, "DoInvoke");
					} else {
						DoInvoke ();
					}
				} else {
					gameObject.moveTo(movePoses[1],movePoses[0],1,gameObject,"DoInvoke");
				}
			} else {
				DoInvoke ();
			}

		}
	}
	void DoInvoke(){
		OnComplete.Invoke ();
	}
	void setSounds(){
	}
	public void LevelFinished1(){
        nextBtn.SetActive (true);
		if (hAd != null) {
			hAd.SetActive (true);
		}

        moreBtn.SetActive(true);
    }
}
