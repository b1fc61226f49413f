/*
 * Runs the boost bar UI. A coroutine fills the fluid image from empty to full over timeToFill
 * seconds. When it finishes, it enables the couch's bounce, starts the bar and "TextSpace"
 * animations and turns the bar's sound up. The couch restarts the fill after each bounce. It can
 * also fill or empty the bar at once; both of those methods first stop a running fill so that it
 * cannot overwrite the fill amount.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BoostBarBehaviour : MonoBehaviour {

	public float initialFillTime = 1f;
	/// <summary>
	/// Seconds for a full fill. It starts at initialFillTime and drops by 0.05 with each
	/// increaseFillSpeed call, with no lower bound here.
	/// </summary>
	private float timeToFill;

	private Image fluidImg;
	private CouchBehaviour couchScript;

	/// <summary>
	/// True only while FillTheBar runs, so the immediate methods know whether fillCR needs
	/// stopping.
	/// </summary>
	private bool filling;
	private IEnumerator fillCR;
	private Animator textSpaceAnim;
	private Animator barAnim;

	private AudioSource sound;


	void Awake () {
		barAnim = GetComponent<Animator> ();
		fluidImg = transform.FindChild ("Fluid").GetComponent<Image>();
		couchScript = GameObject.Find ("CouchSet").GetComponent<CouchBehaviour>();
		textSpaceAnim = GameObject.Find ("TextSpace").GetComponent<Animator>();
		sound = GetComponent<AudioSource> ();
	}

	void Start () {
		timeToFill = initialFillTime;
	}

	public void increaseFillSpeed(){
		timeToFill -= 0.05f;
	}

	public void resetFillSpeed(){
		timeToFill = initialFillTime;
	}

	public void fillTheBarImmediately(){
		if (filling) {
			StopCoroutine (fillCR);
		}
		fluidImg.fillAmount = 1;
		sound.volume = 0.6f;
		barAnim.SetBool ("boost", true);
		textSpaceAnim.SetBool ("blinking", true);
	}

	public void stopFillingImmediately(){
		if (filling) {
			StopCoroutine (fillCR);
		}
		fluidImg.fillAmount = 0;
		sound.volume = 0;
		barAnim.SetBool ("boost", false);
		textSpaceAnim.SetBool ("blinking", false);
	}

	/// <summary>
	/// Resets the bar to empty and silent and starts a fresh fill. The couch's bounce is enabled
	/// again only when that fill completes.
	/// </summary>
	public void restartFilling(){
		sound.volume = 0;
		fluidImg.fillAmount = 0;
		barAnim.SetBool ("boost", false);
		textSpaceAnim.SetBool ("blinking", false);
		fillCR = FillTheBar ();
		StartCoroutine (fillCR);
	}

	IEnumerator FillTheBar(){
		filling = true;
		float elapsedTime = 0f;
		fluidImg.fillAmount = 0;
		sound.volume = 0;

		// The fraction elapsedTime/timeToFill climbs from 0 toward 1. For example, with timeToFill
		// 1 at 60 frames per second, the bar gains about 1/60 each frame.
		while (elapsedTime <= timeToFill) {
			fluidImg.fillAmount = Mathf.Lerp (0, 1, elapsedTime/timeToFill);		
			elapsedTime += Time.deltaTime;
			yield return null;
		}

		couchScript.enableBounce ();
		barAnim.SetBool ("boost", true);
		textSpaceAnim.SetBool ("blinking", true);
		sound.volume = 0.6f;
		filling = false;
	}

	/// <summary>
	/// Pauses and resumes only the bar's audio.
	/// </summary>
	public void pauseBoostBar(){
		sound.Pause ();
	}

	public void unPauseBoostBar(){
		sound.UnPause ();
	}
}
