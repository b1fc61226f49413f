/*
 * Counts a minutes-and-seconds clock down once per second while running, updating its two text
 * signs and reporting a time-out to GameRunner when it runs past zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour {

	public int timeSeconds;
	public UnityEngine.UI.Text timeSignNum;
	public UnityEngine.UI.Text timeSignDec;

	public int timeMinutes = 1;
	private float currentTime;
	public bool timerRunning {
		get;
		set;
	}

	void Update () {
		if (timerRunning) {
			currentTime += Time.deltaTime;

			if (currentTime >= 1.0f) {
				// The time past the second is kept for the next tick.
				currentTime -= 1.0f;

				timeSeconds--;
				// When seconds drop below zero, a minute is borrowed, so 1:00 becomes 0:59; at
				// 0:00 the minutes drop to -1, which ends the timer instead of being shown.
				if (timeSeconds < 0) {
					timeMinutes--;
					timeSeconds = 59;
				}

				if (timeMinutes < 0) {
					stopTimer ();
					GameRunner.Instance.timeOut ();
				} else {
					applyTimeToSign ();
				}
			}
		}
	}

	public void startTimer () {
		timerRunning = true;
	}

	public void stopTimer () {
		timerRunning = false;
	}

	private void applyTimeToSign () {
		timeSignNum.text = timeMinutes.ToString();
		// "00" pads the seconds to two digits, so 5 shows as 05.
		timeSignDec.text = timeSeconds.ToString ("00");
	}

	public void addTime (int seconds) {
		timeSeconds += seconds;
		// For example, 58 + 5 = 63 becomes one more minute and 3 seconds.
		if (timeSeconds >= 60) {
			timeMinutes++;
			timeSeconds -= 60;
		}

		applyTimeToSign ();
	}
}
