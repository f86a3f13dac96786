/*
 * Runs two drag-and-drop mini-games in one component, chosen by the levelName string. In
 * "Sea-Saw", two characters are dropped onto seat markers, and then a slider is scrubbed until a
 * progress bar fills. In "PlayGround", foods and then activity items are dragged onto target
 * positions, and each drop starts a timed animation. Drags always pass through begindrag, ondrag
 * and endDrag, and endDrag sends each drop to setposObj, initiatefood or insidegirl. AnimEndCheck
 * closes every animation and decides whether to hint the next food, switch to the activity list,
 * show a popup or leave the scene, while progress across scene loads lives in static TempVars
 * fields.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class playground : MonoBehaviour {


	public GameObject anim;

	public GameObject prograssBar;
	public GameObject Bar;
	public GameObject Tool;
	public GameObject seaSaw;
	public GameObject [] Arrows;
	[Space(5)]
	public GameObject [] seasaw;
	public GameObject [] obj;

	public GameObject outerparent;
	public GameObject SlideTool;
	public GameObject Hand;
	public GameObject[] GAME;
	public float [] AnimSec;
	public GameObject Girl;
	public GameObject DoorArrow;
	public GameObject DoorClick;
	public GameObject tempclk;
	public GameObject Teddy;
	public GameObject[] playArr;
	public int[] FoodArr;
	public GameObject[] EatingArr;
	public GameObject[] Handpos;
	public GameObject[] AnimArr;
	public GameObject popUp;
	public GameObject Next;
	public GameObject Slider;
	public GameObject[] popupitem;
	public GameObject FinalImg;
	public GameObject Eye;
	public GameObject HAd;
	public GameObject[] Players;
	public GameObject[] commantspopup;
	public GameObject JumAnim;
	public GameObject[] eyes;
	public GameObject TeddyHeadAnim;
	public GameObject[] NextArr;

	float count;
	public int val;
	Vector3 pos;
	GameObject curobj;
	public string levelName;
	bool IsPlayvars;
	bool IspopUp;
	Transform tempParent;
	int tempIndex;
	int step;
	int activityHintCount;
	int seesawDrops;
	public ParticleSystem Bubbles;
	public UnityEvent OnComplete;
	public UnityEvent OnCompleteScene;
	public bool IsSittingRabbit;
	bool isBubble;
	bool Ispopupvisible;



	/// <summary>
	/// In "PlayGround", FoodArr is sized to EatingArr and filled by
	/// CommonManager.GenerateRandArray, and its entries later index popupitem, EatingArr and
	/// Handpos. playgroundCount 0 starts the feeding hints and 1 resumes the activity list, while
	/// any other value starts neither.
	/// </summary>
	void Start () {
		if (levelName == "Sea-Saw") {
			Tool.SetActive(false);
			SlideTool.SetActive(false);
			for(int k = 0; k < seasaw.Length; k++){
				seasaw[k].SetActive(false);
			}
			ExtensionMethods.arrowhandAnim(Hand,Players[0],seasaw[0],1f); 
		}
		if (levelName == "PlayGround") {
			val = 2;
			FoodArr = new int[EatingArr.Length];
			CommonManager.GenerateRandArray(FoodArr,EatingArr.Length);
			DoorArrow.SetActive(false);
			popUp.SetActive(false);
			for (int k = 0; k < AnimArr.Length; k++) {
				AnimArr [k].SetActive (false);
			}
			if(TempVars.playgroundCount == 0){
				Invoke("HandShow",1f);
			}else if(TempVars.playgroundCount == 1){
				checkActivity();
			}
		}
	}

	/// <summary>
	/// Every frame in which the teddy is free and no popup holds it schedules another HeadShake 2
	/// to 4 seconds out, because the integer Random.Range excludes 5. HeadShake re-checks both
	/// flags, so invocations that fire while the animation plays do nothing.
	/// </summary>
	void Update(){
		if (levelName == "PlayGround") {
			if (!IsSittingRabbit) {
				if(!Ispopupvisible){
					int ranVal = Random.Range (2,5);
					Invoke ("HeadShake",ranVal);

				}
			}
		}
	}

	/// <summary>
	/// Setting IsSittingRabbit stops Update from scheduling more shakes until StopHeadAnim clears
	/// it 1.4 seconds later.
	/// </summary>
	void HeadShake(){
		if (!IsSittingRabbit && !Ispopupvisible) {
			IsSittingRabbit = true;
			Teddy.SetActive (false);
			TeddyHeadAnim.SetActive (true);
			Invoke ("StopHeadAnim",1.4f);
		}
	}

	void StopHeadAnim(){
		Teddy.SetActive (true);
		TeddyHeadAnim.SetActive (false);
		IsSittingRabbit = false;

	}

	/// <summary>
	/// n is one-based here, so n must be at least 1 to index Arrows.
	/// </summary>
	public void levelLoad(int n){
		
		val = n;
		Arrows [val-1].SetActive (false);
	}

	/// <summary>
	/// The slider's GameObject name must parse as an integer, because it becomes val and later
	/// indexes TempVars.playGroundValue. Animator speed 0 freezes the clip so that Play only scrubs
	/// it to the slider's normalized position.
	/// </summary>
	public void swingcntrl(Slider myslide) {

		if (eyes.Length > 0) {
			eyes.Active (false);
		}
		if (prograssBar != null) {
			prograssBar.SetActive (true);

		}
		val = int.Parse(myslide.name);
		anim.GetComponent<Animator>().speed = 0;
		anim.GetComponent<Animator>().Play("Anim",0,myslide.normalizedValue);

		SettingsManager.Instance.PlayAtOnce1 (2);
		// Only a raw value of exactly 0 or 1 counts, so each swing must reach an end to add 0.1 to
		// the bar's x scale.
		if (myslide.value == 0 || myslide.value == 1) {
			count+=0.1f;
		}
		Bar.transform.localScale = new Vector3 (count,1,1);
		prograssBarcheck ();
	}
	/// <summary>
	/// Ten additions of 0.1f sum to just under 1.0 in floating point, so the 0.98 threshold lets
	/// the tenth end hit finish, whereas after nine the total is about 0.9. Marking
	/// playGroundValue[val] lets checkActivity count this activity as done.
	/// </summary>
	void prograssBarcheck(){
		if (count >= 0.98f) {
			count = 0;
			prograssBar.SetActive (false);
			Slider.SetActive (false);
			if (FinalImg != null) {
				FinalImg.SetActive (true);
			}
			anim.GetComponent<Image> ().gameObject.SetActive (false);
			TempVars.playGroundValue [val]=1;
			OnComplete.Invoke ();
		}
	}
	/// <summary>
	/// Position, parent and sibling index are saved so that endDrag can put a missed drop back
	/// where it started.
	/// </summary>
	public void begindrag(GameObject obj){
		if (Hand != null) {
			ExtensionMethods.HideHand(Hand);
		}
		curobj = obj;
		pos = curobj.transform.position;
		tempParent = curobj.transform.parent;
		tempIndex = curobj.transform.GetSiblingIndex ();
		curobj.transform.SetParent (outerparent.transform);
	}

	/// <summary>
	/// Needs begindrag first to set curobj, and it places the object at depth 100 in front of the
	/// main camera.
	/// </summary>
	public void ondrag(){
		curobj.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y,100f));
	}
	/// <summary>
	/// t is a seat index in "Sea-Saw" and a Handpos index in "PlayGround", and a drop counts as a
	/// hit within 3 world units.
	/// </summary>
	public void endDrag(int t){
		if (levelName == "Sea-Saw") {
			val = t;
			float dis = Vector2.Distance (curobj.transform.position, Tool.transform.position);
			if (dis < 3) {
				setposObj (val);
			} else {
				curobj.transform.SetParent (tempParent);
				curobj.transform.SetSiblingIndex (tempIndex);
				curobj.transform.position = pos;
			}
		}
		if (levelName == "PlayGround") {
			float dis = Vector2.Distance (curobj.transform.position,Handpos[t].transform.position);
			if(dis <3){
				// After BallHit has set TempVars.BallHit, drops go to insidegirl instead of
				// feeding.
				if (!TempVars.BallHit) {
					initiatefood (t);
				}else{
					print ("else drag");
					insidegirl();
				}
			}
			// PlayGround drops return to the saved position but keep the outer parent.
			curobj.transform.position = pos;
		}

		curobj.transform.position = pos;
	}

	/// <summary>
	/// step counts the characters placed. The second placement hides the seat markers and shows the
	/// swing tools.
	/// </summary>
	void setposObj(int m){
		curobj.SetActive(false);
		seaSaw.SetActive (false);
		SettingsManager.Instance.DropSnd ();
		// Only seasaw[m] stays visible, and step rises once per call when m is inside the array.
		for(int k = 0; k < seasaw.Length; k++){
			if(k == m){
				step++;
				seasaw[m].SetActive (true);
			}else if(k != m){
				seasaw[k].SetActive (false);
			}
		}
		if (step == 2) {
			Tool.SetActive(true);
			SlideTool.SetActive(true);
			for(int k = 0; k < seasaw.Length; k++){
				seasaw[k].SetActive (false);
			}
		}
	}

	/// <summary>
	/// Before TempVars.Checkvars is set, this hints the food FoodArr[step]: foods 1 and 4 also
	/// freeze the teddy and block head shakes, and food 3 freezes it without blocking them.
	/// Afterwards, while playgroundCount is below 2, it enables and points at obj[playgroundTemp]
	/// instead.
	/// </summary>
	void HandShow(){
		if (!TempVars.Checkvars) {
			print ("step---------->" + step);
			if (popupitem.Length > 0) {
				popupitem[FoodArr[step]].SetActive (true);
				if (FoodArr [step] == 1 || FoodArr [step] == 4) {
					IsSittingRabbit = true;
					Ispopupvisible = true;
					if (TeddyHeadAnim) {
						TeddyHeadAnim.SetActive (false);
						Teddy.SetActive (true);
					}

				} else {
					if (FoodArr [step] == 3) {
						IsSittingRabbit = true;
						TeddyHeadAnim.SetActive (false);
						Teddy.SetActive (true);
					}
					Ispopupvisible = false;
				}
			}
			ExtensionMethods.EnableDrag (EatingArr [FoodArr [step]], true);
			ExtensionMethods.arrowhandAnim (Hand, EatingArr [FoodArr [step]], Handpos [FoodArr [step]], 1.5f);
		} else if (TempVars.playgroundCount < 2) {
			print ("else----->" + TempVars.playgroundTemp);
			activityHintCount++;
			ExtensionMethods.EnableDrag (obj [TempVars.playgroundTemp], true);
			// On the second activity hint, head shakes stop for good.
			if (activityHintCount == 2) {
				print ("activityHintCount" + activityHintCount);
				Ispopupvisible = true;
				TeddyHeadAnim.SetActive (false);
				Teddy.SetActive (true);
			}
			ExtensionMethods.arrowhandAnim (Hand, obj [TempVars.playgroundTemp], Handpos [TempVars.playgroundTemp], 1f);

		}
	}
	void HandShowStep(){
		ExtensionMethods.arrowhandAnim (Hand, Girl, seasaw[4] , 1f);
	}


	/// <summary>
	/// Unfinished activities show their arrow and become draggable, and finished ones are counted
	/// in i.
	/// </summary>
	void checkActivity(){
		int i = 0;
		for (int k = 0; k < TempVars.playGroundValue.Length; k++) {
			if (TempVars.playGroundValue [k] == 0) {
				Arrows [k].SetActive (true);
				ExtensionMethods.EnableDrag (GAME [k], true);
			} else {
				i++;
				obj [k].SetActive (false);
			}
		}
		for(int k1 = 0; k1 < obj.Length-2; k1++){
			obj [k1].SetActive (false);
		}
		// Worked trace: feeding ends with playgroundTemp 4, and two finished activities raise it
		// to 5, so the hint uses obj[5] and the next drop in initiatefood shows seasaw[0] and
		// playArr[0].
		if (i >= 2) {
			i++;
			if (TempVars.playgroundTemp < 7) {
				Invoke ("HandShow", 1f);
				commantspopup [1].SetActive (true);
				TempVars.playgroundTemp++;
				print ("TempVars------->" + TempVars.playgroundTemp);
			}
		}
	}

	/// <summary>
	/// Runs twice: the first call sets isBubble and calls itself again 1.5 seconds later, and the
	/// second restores the teddy and hides the jump animation, 25 particles each time.
	/// </summary>
	void BubblesStart(){
		if (Bubbles != null) {
			IsSittingRabbit = true;
			if (TeddyHeadAnim) {
				TeddyHeadAnim.SetActive (false);
			}
			Teddy.SetActive (false);
			JumAnim.SetActive (true);
			Bubbles.Emit (25);
			if (!isBubble) {
				IsSittingRabbit = false;
				isBubble = true;
				Invoke ("BubblesStart",1.5f);
			} else {
				Teddy.SetActive (true);
				JumAnim.SetActive (false);
			}
		}
	}
	/// <summary>
	/// The feeding branch hides either the teddy, for foods 1 and 4, or the Girl, and AnimEndCheck
	/// shows both again. n picks the sound and AnimArr[n], and n 3 also starts bubbles after 2
	/// seconds.
	/// </summary>
	void initiatefood(int n){
		if (step < 5 && !TempVars.Checkvars) {
			popupitem [FoodArr [step]].SetActive (false);
			curobj.SetActive (false);
			if (FoodArr [step] == 1 || FoodArr [step] == 4) {
				IsSittingRabbit = true;
				if (TeddyHeadAnim) {
					TeddyHeadAnim.SetActive (false);
				}
				Teddy.SetActive (false);

			} else {
				Girl.SetActive (false);
			}
			if (n == 0 || n == 1) {
				SettingsManager.Instance.PlayParticleSnd (9);
			}
			if (n == 2 || n == 4) {
				SettingsManager.Instance.PlayParticleSnd (8);
			}
			if (n == 3) {
				if (TeddyHeadAnim) {
					TeddyHeadAnim.SetActive (false);
					Teddy.SetActive (true);
				}
				IsSittingRabbit = true;
				Ispopupvisible = true;
				Invoke ("BubblesStart",2f);
				SettingsManager.Instance.PlayParticleSnd (10);
			}
			AnimArr [n].SetActive (true);
			StartCoroutine (AnimEndCheck (n));
		}
		// Continuing the trace, the first drop raises playgroundTemp to 6 and hints again. The
		// second makes seesawDrops 2, which sets playgroundCount to 2 and plays animation 5.
		if (TempVars.playgroundTemp > 4) {
			curobj.SetActive (false);
			IsSittingRabbit = true;
			Ispopupvisible = true;
			if (TeddyHeadAnim) {
				TeddyHeadAnim.SetActive (false);
				Teddy.SetActive (true);
			}
			SettingsManager.Instance.DropSnd ();
			seasaw [TempVars.playgroundTemp - 5].SetActive (false);
			playArr [TempVars.playgroundTemp - 5].SetActive (true);
			seesawDrops++;
			if (seesawDrops > 1) {
				for (int k = 0; k < playArr.Length; k++) {
					playArr [k].SetActive (false);
				}
				TempVars.playgroundCount = seesawDrops;
				Teddy.SetActive (false);
				Invoke ("SetSounds",1f);
				SettingsManager.Instance.DropSnd ();
				Eye.SetActive (false);
				AnimArr [5].SetActive (true);
				StartCoroutine (AnimEndCheck (5));
			} else {
				TempVars.playgroundTemp++;
				Invoke ("HandShow", 0.5f);
			}
		}
	}
	void SetSounds(){
		SettingsManager.Instance.BtnClickSnd ();
	}

	/// <summary>
	/// AnimSec needs an entry for every index played, 0 to 6. IsPlayvars is set only by insidegirl,
	/// so animation 6 leads to NextScene.
	/// </summary>
	IEnumerator AnimEndCheck(int n){
		yield return new WaitForSeconds (AnimSec [n]);
		if (!IsPlayvars) {
			print ("AnimEnd");
			AnimArr [n].SetActive (false);
			SettingsManager.Instance.StopSounds ();
			Girl.SetActive (true);
			IsSittingRabbit = false;
			Teddy.SetActive (true);
			// step runs over five foods, 0 to 4. After the last one the state is saved in TempVars
			// and the activity list is shown.
			if (step < 4 && !TempVars.Checkvars) {
				print ("1111");
				step++;
				Invoke ("HandShow", 0.5f);
			} else if (!TempVars.Checkvars) {
				SettingsManager.Instance.StopSounds ();
				TempVars.playgroundCount = 1;
				TempVars.playgroundTemp = step;
				print ("playgroundTemp---->" + TempVars.playgroundTemp);
				TempVars.Checkvars = true;

				// popvar is kept in TempVars, so popup 0 shows only once across scene loads.
				if (!TempVars.popvar) {
					TempVars.popvar = true;
					commantspopup [0].SetActive (true);
				}

				checkActivity ();
			} else if (!IspopUp) {
				SettingsManager.Instance.StopSounds ();
				print ("popUp");
				commantspopup [2].SetActive (true);
				IspopUp = true;
			}
		} else {

			NextScene ();
		}


	}

	/// <summary>
	/// Switches endDrag to the insidegirl path and hints the Girl toward Handpos[7].
	/// </summary>
	public void BallHit(){
		TempVars.BallHit = true;
		ExtensionMethods.arrowhandAnim (Hand,Girl,Handpos[7],1f);
		ExtensionMethods.EnableDrag (Girl,true);
	}
	void insidegirl(){
		curobj.SetActive (false);
		AnimArr [6].SetActive (true);
		IsPlayvars = true;
		StartCoroutine (AnimEndCheck (6));
	}
	public void NextScene(){
		DoorArrow.SetActive (false);
		OnCompleteScene.Invoke ();
		if (HAd != null) {
			HAd.SetActive (true);
		}
	}
	/// <summary>
	/// Any mode string other than "STORY" or "LEVEL" shows neither next button.
	/// </summary>
	public void LevelScene(){
		if (CommonManager.IsGameMode == "STORY") {
			NextArr [0].SetActive (true);
		} else if (CommonManager.IsGameMode == "LEVEL") {
			NextArr [1].SetActive (true);
		}
	}
}
