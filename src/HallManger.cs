/*
 * Sets up the hall from the static CommonManager.IsHallCleanup flag. When it is set, the cleaning
 * prompt and dust are hidden, the girl and rabbit are placed at their end positions, and the more
 * button and the STORY or LEVEL next button are shown. Otherwise only the first comment popup
 * appears.
 */
using UnityEngine;
using UnityEngine.UI;

public class HallManger : MonoBehaviour
{
    // Use this for initialization
    public GameObject[] Dusts;
    public GameObject girl;
    public GameObject rabbit;
    public GameObject girlpos;
    public GameObject rabbitpos;
    public GameObject Clean;
    public GameObject[] Commentspopup;
    public GameObject MoreBtn;
    public GameObject[] NextArr; public CustomButton BedRoomClk;
    void Start()
    {
        if (CommonManager.IsHallCleanup)
        {
            Clean.SetActive(false);
            Dusts.Active(false);
            girl.SetScale(0.5502276f, 0.5502279f, 1);
            girl.SetPosition(girlpos);
            rabbit.SetPosition(rabbitpos);
            MoreBtn.SetActive(true);
            if (CommonManager.IsGameMode == "STORY")
            {
                NextArr[0].SetActive(true);

            }
            else if (CommonManager.IsGameMode == "LEVEL")
            {
                NextArr[1].SetActive(true);
            }
        }
        else
        {
            Commentspopup[0].SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }


}
