/*
 * Holds the drag state shared across draggables: CustomDrag writes the dragged object and its
 * name-parsed ids here at each drag start.
 */
using UnityEngine;

public class CustomDragHandler : MonoBehaviour {
	public GameObject curObj;

	[Header("Default Naming: Split Character '-'")]
	[Header("Index[0] = CurDragID")]
	[Header("Index[1] = GroupID")]
	[Header("Ex: 0-1-hello")]
	[Header("")]
	public int curDragID;
	public int GroupID;

	void onEnable(){

	}

	void onDisable(){
		
	}
}
