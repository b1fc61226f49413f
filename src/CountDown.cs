/*
 * Counts down from COUNT to 1, one number per timeGap seconds, then shows startText for
 * startTextDuration seconds. After that it tells GameRunner to start and hides itself. Each step
 * is a coroutine that starts the next one and stores it in currentCoroutine, so stopCounting can
 * halt whichever step is running.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class CountDown : MonoBehaviour {

	public int COUNT = 3;
	public float timeGap = 1f;
	public String startText = "GO!";
	public float startTextDuration = 1f;

	private int currentNumber;
	private Text currentTextNumber;
	private IEnumerator currentCoroutine;

	void Awake () {
		currentTextNumber = GetComponentInChildren<Text>();
	}

	void Start () {
		currentNumber = COUNT;
		currentTextNumber.text = currentNumber.ToString ();
	}

	public void startCountDown(){
		currentCoroutine = showNextNumber ();
		StartCoroutine (currentCoroutine);
	}

	IEnumerator showNextNumber(){
		currentTextNumber.text = currentNumber.ToString ();
		yield return new WaitForSeconds (timeGap);
		// With COUNT 3, the text shows 3, 2, 1 and then "GO!".
		currentNumber--;
		if (currentNumber > 0) {
			currentCoroutine = showNextNumber ();
		} else {
			currentCoroutine = showStartText ();
		}
		StartCoroutine (currentCoroutine);
	}

	IEnumerator showStartText(){
		currentTextNumber.text = startText;
		yield return new WaitForSeconds (startTextDuration);
		startGame ();
	}

	void startGame(){
		GameRunner.Instance.startAfterCountDown ();
		gameObject.SetActive (false);
	}

	/// <summary>
	/// Stops only the current step. currentNumber keeps its value, so a later startCountDown
	/// carries on from there.
	/// </summary>
	public void stopCounting(){
		StopCoroutine (currentCoroutine);
	}
}
