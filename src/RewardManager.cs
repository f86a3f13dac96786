/*
 * Locks a set of reward objects behind rewarded ads and keeps which ones are unlocked as a string
 * of '0'/'1' flags saved in PlayerPrefs under rewardName. Start builds or reuses one button per
 * object, names it RewardBtn-index and writes an all-zero default when nothing is saved;
 * checkReward applies the saved flags; rewardAdClick starts an ad through RewardAdsManager, and
 * onVideoComplete unlocks the object and saves its flag.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using GoogleMobileAds.Api;

public class RewardManager : MonoBehaviour
{
	public GameObject[] rewardBtns;
	public GameObject[] rewardObjs;
	public GameObject curRewardBtn;
    public GameObject RewardBtnD;
	public ParticleSystem rewardPart;
	public string rewardName, rewardDefault;
	int rewardLength;
	int curRewardId;
	bool isAvailable;
    string[] levelsComplete;
	public bool isTesting, resetAll, rewardOnStart;
    public bool alignWithObj, ObjIsButton, DontHideButton, repeatButton;
	public bool IsImportant;
	public Rect BtnOffset;

    public UnityEvent OnComplete, OnRewarded;

    // *****************************
    // INITIALIZE rewardbtns and rewards
    // *****************************

	void Start()
	{
		// When GAME_UNLOCK is 1 the whole component is switched off unless IsImportant.
		if (PlayerPrefs.GetInt ("GAME_UNLOCK", 0) == 1 && !IsImportant) {
			gameObject.SetActive (false);
			return;
		}
		rewardLength = rewardObjs.Length;
		rewardBtns = new GameObject[rewardLength];

        if (ObjIsButton)
        {
        	for (int i = 0; i < rewardLength; i++)
            {
                rewardBtns[i] = rewardObjs[i];
            }
        }
        else
        {
			for (int i = 0; i < rewardLength; i++)
			{
				// Each button is a clone of RewardBtnD using its sprite and position; the template
				// itself is switched off at the end of Start.
				GameObject btn = CommonManager.CreateGameObject (RewardBtnD, RewardBtnD.GetSprite(), RewardBtnD.GetPosition(), transform, 100f);
				rewardBtns[i] = btn;
			}
		}

		//Reward AI
		rewardDefault = string.Empty;
        for (int i = 0; i < rewardLength; i++)
        {
            rewardDefault += "0";
            rewardBtns[i].name = "RewardBtn-" + i;

            //ALIGN the placement with rewardObjs
            if (alignWithObj)
            {
            	// The button moves under the object's parent to its position, then shifts by
            	// BtnOffset x and y.
            	rewardBtns[i].transform.SetParent(rewardObjs[i].transform.parent);
            	rewardBtns[i].SetPosition(rewardObjs[i]);
            	Vector3 pos = rewardBtns[i].GetPosition();
            	rewardBtns[i].SetPosition(pos.x + BtnOffset.x, pos.y + BtnOffset.y, pos.z);
            }
        }
        
		levelsComplete = new string[rewardLength];
		if (resetAll) {
			// Deleting the key lets the default below rewrite all flags as zero.
			PlayerPrefs.DeleteKey (rewardName);
		}
		if (isTesting) {
			isAvailable = true;
		}

        //set default value
		if (PlayerPrefs.GetString (rewardName) == string.Empty) {
            PlayerPrefs.SetString (rewardName, rewardDefault);
		}

        // check Rewards
        if (rewardOnStart) {
            checkReward();
        }

        //Disable the RewardBtnD
        RewardBtnD.SetActive(false);
	}
	// *****************************
	// CHECK REWARDS 
	// *****************************
	void checkReward()
	{
		string s = PlayerPrefs.GetString(rewardName);
		if (isTesting) {
			print ("Start Check: " + s);
		}
        for (int i = 0; i < levelsComplete.Length; i++)
        {
            // The saved string must be at least rewardLength long, or indexing throws; with three
            // objects the default is "000".
            levelsComplete[i] = s[i].ToString();
        }

		for (int i = 0; i < levelsComplete.Length; i++) {
			if (levelsComplete [i] == "1") {
				// An unlocked object can be dragged and its button is hidden; a locked one shows
				// its button and cannot be dragged, unless DontHideButton or ObjIsButton skip
				// those steps. OnRewarded fires once per unlocked flag.
				if (!DontHideButton)
					rewardBtns [i].SetActive (false);

				if(!ObjIsButton)
				rewardObjs[i].EnableDrag(true);

				// Fires when a persistent listener is attached.
				if (OnRewarded.GetPersistentEventCount() > 0) {
						OnRewarded.Invoke ();
                }

            } else {

                if (!DontHideButton)
                    rewardBtns[i].SetActive(true);


				if(!ObjIsButton)
				rewardObjs[i].EnableDrag(false);

				
            }
        }
    }
    // *****************************
    // PLAY VIDEO AD CLICK HANDLE
    // *****************************
	public void rewardAdClick(GameObject rew)
	{
		if(isTesting)
		{
			curRewardId = 0;
			curRewardBtn = rew;
			onVideoComplete ();
		}
		else
		{
			string[] id = rew.name.Split('-');
			// The index comes from the button name set in Start: RewardBtn-2 gives 2.
			curRewardId = int.Parse(id[1]);
			curRewardBtn = rew;
			// The handler is set, not added, so only the reward button clicked last gets the reward.
			RewardAdsManager.Instance.OnVideoComplete = videoEndedSuccessfully;
			RewardAdsManager.Instance.RewardVideoPlay ();
		}
    }
    // *****************************
    // ON VIDEO COMPLETE SUCCESS
    // *****************************
    public void videoEndedSuccessfully()
    {
		// Removing the handler leaves OnVideoComplete without it, so a later reward from another
		// caller does not run it again.
		RewardAdsManager.Instance.OnVideoComplete -= videoEndedSuccessfully;
        onVideoComplete();
    }
    // *****************************
    // AFTER VIDEO PLAYED COMPLETE
    // *****************************
	public void onVideoComplete()
	{
		rewardPart.gameObject.SetPosition(curRewardBtn);
		rewardPart.Play();
		rewardObjs [curRewardId].EnableDrag(true);
		levelsComplete[curRewardId] = "1";
		// With saved "000" and curRewardId 1 the joined string is "010"; with repeatButton it is
		// not saved and the button stays visible.
		string s = string.Empty;
		// Without rewardOnStart, checkReward never filled levelsComplete: the saved state stands in.
		string saved = PlayerPrefs.GetString (rewardName);

		for (int i = 0; i < levelsComplete.Length; i++) {
			s += levelsComplete [i] ?? saved [i].ToString ();
		}

        if (!repeatButton) {
			PlayerPrefs.SetString (rewardName, s);
			curRewardBtn.VisibleObj (false);
        }

		if (OnComplete.GetPersistentEventCount() > 0) {
			OnComplete.Invoke ();
		}
		if (isTesting) {
			print ("End Check: " + s);
		}
	}
}
