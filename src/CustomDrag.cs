/*
 * Makes a UI object draggable. When a drag starts, it lifts the object to the top of the Canvas
 * and writes the ids taken from its name into the shared CustomDragHandler. When the drag ends, it
 * puts the object back under its old parent, in its old sibling slot and at its old position. Each
 * phase also fires an Inspector-assigned UnityEvent.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The overrides here don't call base, so trigger entries set on the EventTrigger itself don't run
/// for drag or click. Only the UnityEvent fields below fire.
/// </summary>
public class CustomDrag : EventTrigger
{
    [Header("On Begin Drag Event")]
    public UnityEvent BeginDrag;
    
    [Header("On Drag Event")]
    public UnityEvent Drag;

    [Header("On End Drag Event")]
    public UnityEvent EndDrag;
    
    int tempIndx;
    GameObject tempParent;
    Vector3 Pos;
    CustomDragHandler custom;
    bool isResetPos = true;
    void Start()
    {
        // The scene must contain an object named CustomDragHandler when Start runs; otherwise
        // GetComponent is called on null and throws.
        custom = GameObject.Find("CustomDragHandler").GetComponent<CustomDragHandler>();
    }
    public override void OnBeginDrag(PointerEventData data)
    {
        tempParent = this.transform.parent.gameObject;
        tempIndx = this.transform.GetSiblingIndex();
        Pos = this.gameObject.GetPosition();

        // Reparenting to the Canvas and making the object the last sibling draws it above the
        // other UI while it is dragged.
        this.transform.SetParent(GameObject.Find("Canvas").transform);
        this.transform.SetAsLastSibling();
        custom.curObj = this.gameObject;

        // A name like "5-2-hat" gives curDragID 5 and GroupID 2, while a name like "7" sets only
        // curDragID. A part that fails to parse leaves the handler's previous value in place.
        if(this.gameObject.name.Contains("-")){
            string[] splits = this.gameObject.name.Split('-');
            if(splits.Length < 2){
                int id;
                if(int.TryParse(splits[0],out id)){
                    custom.curDragID = id;
                }
            }
            else if(splits.Length >= 2){
                int id;
                if(int.TryParse(splits[0],out id)){
                    custom.curDragID = id;
                }

                int groupID;
                if(int.TryParse(splits[1],out groupID)){
                    custom.GroupID = groupID;
                }
            }
        }
        else{
            int id;
            if(int.TryParse(this.gameObject.name,out id)){
                custom.curDragID = id;
            }
        }
        // GetPersistentEventCount counts only listeners set in the Inspector, so listeners added
        // at runtime with AddListener alone are not invoked.
        if (BeginDrag.GetPersistentEventCount() > 0){
            BeginDrag.Invoke();
        }
    }

    public override void OnDrag(PointerEventData data)
    {
        this.gameObject.getMousePosition();
        if (Drag.GetPersistentEventCount() > 0){
            Drag.Invoke();
        }
    }

    public override void OnEndDrag(PointerEventData data)
    {
        // EndDrag fires before the restore, so its listeners see the object still under the Canvas
        // at the drop point.
        if (EndDrag.GetPersistentEventCount() > 0){
            EndDrag.Invoke();
        }
        
        if(isResetPos){
            this.transform.SetParent(tempParent.transform);
            this.transform.SetSiblingIndex(tempIndx);
            this.gameObject.resetObjPos(Pos, false);
        }
    }

    public override void OnPointerClick(PointerEventData data)
    {
    }
}
