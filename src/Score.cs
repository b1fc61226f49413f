using UnityEngine;
using UnityEngine.UI;

public class Score : MonoBehaviour {
	
	private Text scoreValText;

	public int currentScore {
		get;
		set;
	}

	void Awake () {
		scoreValText = GetComponent<Text> ();
	}

	void Start () {
		currentScore = 0;
		scoreValText.text = currentScore.ToString ();
	}

	public void addScore (int addedVal) {
		currentScore += addedVal;

		// Above 9999 the number has five digits, so a smaller font is used to fit it.
		if (currentScore > 9999) {
			scoreValText.fontSize = 40;
		}

		scoreValText.text = currentScore.ToString ();	//simply take the currentScore number, convert it to string and put it inside the text sign
	}
}
