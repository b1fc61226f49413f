/*
 * Fires the "start" trigger on the top and bottom train animators at random intervals of 1.5 to
 * animStartMaxVal seconds, with each train on its own loop.
 */
using UnityEngine;
using System.Collections;

public class CityBackgroundBehaviour : MonoBehaviour {

	public float animStartMaxVal = 10f;

	private Animator topTrainAnimator;
	private Animator bottomTrainAnimator;

	void Awake () {
		topTrainAnimator = transform.FindChild ("trainTop").GetComponent<Animator> ();	
		bottomTrainAnimator = transform.FindChild ("trainBottom").GetComponent<Animator> ();	
	}

	void Start () {
		StartCoroutine (runTopTrainAnim ());
		StartCoroutine (runBottomTrainAnim ());
	}

	IEnumerator runTopTrainAnim(){
		yield return new WaitForSeconds (Random.Range (1.5f, animStartMaxVal));
		topTrainAnimator.SetTrigger ("start");
		// Starts a new copy of itself after firing, so the loop repeats for as long as the object
		// runs coroutines.
		StartCoroutine (runTopTrainAnim ());
	}

	IEnumerator runBottomTrainAnim(){
		yield return new WaitForSeconds (Random.Range (1.5f, animStartMaxVal));
		bottomTrainAnimator.SetTrigger ("start");
		StartCoroutine (runBottomTrainAnim ());
	}
}
