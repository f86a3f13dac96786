/*
 * Loops each fish between startPoss[i] and endPos[i] forever, switching its y rotation between
 * Srot[i] and Erot[i] on each leg, which lasts a random 5 to 9 whole seconds. Every leg reapplies
 * scale (-1, 1, 1), mirroring the fish on x. The callbacks resetFish and loopFish call each other
 * with the fish index.
 */
using UnityEngine;

public class FishMove : MonoBehaviour
{
    public GameObject[] cupFish;
    public GameObject[] startPoss;
    public GameObject[] endPos;
    public float[] Srot;
    public float[] Erot;

    // Use this for initialization
    void Start()
    {
        setFishonScreen();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void setFishonScreen()
    {
        for (int i = 0; i < cupFish.Length; i++)
        {
            cupFish[i].SetScale(-1, 1, 1);
            cupFish[i].transform.rotation = Quaternion.Euler(new Vector3(0, Srot[i], 0));
            cupFish[i].moveTo(cupFish[i], endPos[i], Random.Range(5, 10), gameObject, "resetFish", i);
        }
    }

    void resetFish(int i)
    {
        cupFish[i].SetScale(-1, 1, 1);
        cupFish[i].transform.rotation = Quaternion.Euler(new Vector3(0, Erot[i], 0));
        cupFish[i].moveTo(endPos[i], startPoss[i], Random.Range(5, 10), gameObject, "loopFish", i);
    }
    void loopFish(int i)
    {
        cupFish[i].SetScale(-1, 1, 1);
        cupFish[i].transform.rotation = Quaternion.Euler(new Vector3(0, Srot[i], 0));
        cupFish[i].moveTo(startPoss[i], endPos[i], Random.Range(5, 10), gameObject, "resetFish", i);
    }
}
