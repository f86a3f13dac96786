/*
 * Keeps exactly one button in btns usable: EnableBtn(n) disables dragging on the whole array,
 * re-enables btns[n] at full opacity, and dims the others to alpha 95 of 255. Start selects button
 * 0. An n outside the array leaves every button locked and dimmed.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlowerPopup : MonoBehaviour
{

    public GameObject[] btns;

    // Use this for initialization
    void Start()
    {
        EnableBtn(0);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void EnableBtn(int n)
    {
        btns.EnableDrag(false);
        for (int i = 0; i < btns.Length; i++)
        {
            if (i == n)
            {
                btns[n].EnableDrag(true);
                btns[n].GetComponent<Image>().color = new Color32(255, 255, 255, 255);
            }
            else
            {
                btns[i].GetComponent<Image>().color = new Color32(255, 255, 255, 95);
            }
        }
    }
}
