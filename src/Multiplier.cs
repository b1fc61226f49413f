using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Combo counter that rises with each increaseMultiplier call; reaching MAXVALUE switches it into a
/// timed boost phase.
/// </summary>
public class Multiplier : MonoBehaviour {

	private GameObject regularFont;
	private GameObject boostFont;
	private Text multText;
	private Image fluidImg;
	private bool showing;					//bool to hold if the multiplier is showing or not
	private bool timeRunning = false;

	public float timeOutDuration = 2.0f;
	public float boostDuration = 10.0f;
	public int MAXVALUE = 10;

	public int currentValue {				//the current value of the multiplier
		get;
		set;
	}

	public bool boost {						//is the multiplier boost on?
		get;
		set;
	}

	private IEnumerator currentCoroutine;
	private BoostBarBehaviour boostBarScript;
	private Animator anim;

	void Start () {
		boost = false;						//first of all, set the boost to false
		currentValue = 0;					//set the current value of the multiplier to zero
	}

	void Awake () {
		fluidImg = transform.Find ("mask").transform.Find ("Fluid").GetComponent<Image> ();
		regularFont = transform.Find ("RegularText").gameObject;
		multText = regularFont.transform.Find ("MultText").GetComponent<Text>();

		boostFont = transform.Find ("BoostText").gameObject;
		boostBarScript = GameObject.Find ("BoostBar").GetComponent<BoostBarBehaviour> ();
		anim = GetComponent<Animator> ();
	}

	public void increaseMultiplier() {		//increase the multiplier in the game
		if (!showing) {						//if the multiplier is not showing
			showing = true;					//set the showing flag to true
			anim.SetBool ("showing", showing);
		}

		// Only one countdown may drain the fluid, so a running timeout is stopped before a new one
		// starts and the window restarts at full.
		if (timeRunning) {					//do we have a time running?
			StopCoroutine(currentCoroutine);
			timeRunning = false;			//a stopped timeout no longer runs
		}

		currentValue++;						//increase the current value by one

		// After a boost the regular text may still be hidden while the delayed reset is pending;
		// cancel that Invoke and restore the fonts now.
		if (!boost && !regularFont.activeInHierarchy) {
			CancelInvoke ();
			boostFont.SetActive (false);
			regularFont.SetActive (true);
		}

		updateMultText ();					//update the multiplier value sign

		// Equality, not >=, so the boost starts exactly once; later calls go on counting past
		// MAXVALUE and take the timeout path.
		if (currentValue == MAXVALUE) {		//check if we increased to the max value
			startBoost();					//if so, start the boost
			// The boost coroutine never sets timeRunning, so a hit during the boost does not stop
			// it.
			currentCoroutine = runBoost();
		} else {							//else
			currentCoroutine = runTimeOut();//run the timeout if we have not reached the value yet
		}

		StartCoroutine (currentCoroutine);
	}

	private void startBoost () {			//start the 'boost phase'
		regularFont.SetActive (false);
		boostFont.SetActive (true);			//make sure we set each image accordinglly

		boost = true;						//set the boost flag to true
		anim.SetBool ("boost", boost);
		GameRunner.Instance.activateMultiplierBoost ();
	}

	private void endBoost() {				//end the 'boost phase'
		
		boost = false;						//set the boost flag to false
		showing = false;					//set the showing flag to false
		currentValue = 0;					//reset the multiplier value to zero

		boostBarScript.resetFillSpeed ();

		anim.SetBool ("boost", false);
		anim.SetBool ("showing", false);

		GameRunner.Instance.deactivateMultiplierBoost ();

		// Waits for the current animator state to finish shrinking before swapping the fonts back.
		Invoke ("resetMultiplierAfterBoost", anim.GetCurrentAnimatorStateInfo (0).length);
	}

	private void updateMultText () {
		multText.text = currentValue.ToString();
	}

	private void resetMultiplierAfterBoost () {
		boostFont.SetActive (false);
		regularFont.SetActive (true);

		updateMultText ();
	}

	public void resetMultiplier() {			//reset the multiplier (if the time is over before the multiplier is fully charged)

		showing = false;					//set the showing flag to false and reset the current value to zero
		currentValue = 0;

		boostBarScript.resetFillSpeed ();

		anim.SetBool ("showing", false);	//change the anim bool so that it starts shrinking

		// The text keeps the old value until the shrink animation has played, then shows zero.
		Invoke ("updateMultText", anim.GetCurrentAnimatorStateInfo (0).length);
	}

	private IEnumerator runTimeOut() {
		timeRunning = true;								//make sure we don't run more than one coroutine

		float elapsedTime = 0.0f;
		fluidImg.fillAmount = 1;

		// With timeOutDuration 2 the fluid drops from 1 to 0.5 after one second, then to 0.
		while (elapsedTime <= timeOutDuration) {		//run the fluid down for the given timeOutDuration

			fluidImg.fillAmount = Mathf.Lerp(1.0f, 0, elapsedTime / timeOutDuration);

			elapsedTime += Time.deltaTime;
			yield return null;
		}

		timeRunning = false;							//timer has ended - set the timeRunning flag to false

		GameRunner.Instance.resetMultiplier ();
	}

	/// <summary>
	/// Drains the fluid over boostDuration, then ends the boost and resets the counter.
	/// </summary>
	private IEnumerator runBoost() {
		float elapsedTime = 0.0f;
		fluidImg.fillAmount = 1;

		while (elapsedTime <= boostDuration) {			//run the fluid down for the given boostDuration

			fluidImg.fillAmount = Mathf.Lerp(1.0f, 0, elapsedTime / boostDuration);

			elapsedTime += Time.deltaTime;
			yield return null;
		}

		endBoost ();									//end the boost phase
	}
}
