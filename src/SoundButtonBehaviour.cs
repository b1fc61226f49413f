/*
 * Shows a sound on/off button whose sprite follows its State; toggling switches the game's sound
 * and reports the new state to GameRunner.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundButtonBehaviour : MonoBehaviour {

	public enum State {
		ON,
		OFF,
		UNDEFINED
	};

	public Sprite onSprite;
	public Sprite offSprite;
	public State status;
	private Image buttonImg;

	void Awake () {
		buttonImg = transform.Find ("Background").GetComponent<Image> ();
	}

	/// <summary>
	/// Only changes the shown state and sprite, without turning the sound on or off.
	/// </summary>
	public void setStatus(State newStatus) {
		status = newStatus;
		changeSprite ();
	}

	public void toggleTheButton () {
		// OFF and UNDEFINED both take the else branch and turn the sound on.
		if (status == State.ON) {
			GameRunner.Instance.turnOffTheSound ();
			status = State.OFF;
		} else {
			GameRunner.Instance.turnOnTheSound ();
			status = State.ON;
		}

		changeSprite ();
		GameRunner.Instance.setAudioStatus (status);
	}

	private void changeSprite () {
		if (status == State.ON) {
			buttonImg.sprite = onSprite;
		} else {
			buttonImg.sprite = offSprite;
		}
	}
}
