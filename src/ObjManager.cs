using UnityEngine;
using UnityEngine.UI;

public class ObjManager : MonoBehaviour
{
    public GameObject obj, btn;
    public Image myImg;
    public Animator myAC;
    public int myID, myGroup;
    public int rewardPrice;
    public ParticleSystem myParticle;
    public Vector3 myStartPos;
    public bool isDragable;
    public GameObject[] myParts;
   
    // Use this for initialization
    void Start()
    {
        // Captured once at start in local space, so later moves can return the object to where the
        // scene placed it.
        myStartPos = transform.localPosition;
    }
   
    // Update is called once per frame
    void Update()
    {
       
    }
}
