/*
 * Shows the splash screen for timeToShow seconds, then fades the background and logo out together
 * over hidingTime seconds and deactivates the screen.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SplashScreenRunner : MonoBehaviour {

	private Image backGround;
	private Image logo;
	public float timeToShow = 5.0f;
	public float hidingTime = 1.0f;

	void Awake () {
		backGround = GetComponent<Image> ();
		logo = transform.FindChild ("logo").gameObject.GetComponent<Image> ();
	}

	// Use this for initialization
	void Start () {
		StartCoroutine (hideSplashScreen ());
	} 

	private IEnumerator hideSplashScreen() {
		yield return new WaitForSeconds (timeToShow);

		float elapsedTime = 0.0f;
		while (elapsedTime <= hidingTime) {
			Color bgColor = backGround.color;
			Color logoColor = logo.color;
			// Both images share this alpha; for example, 0.5 s into a 1 s fade gives 0.5, and the
			// other color channels are kept.
			float val = Mathf.Lerp (1.0f, 0, elapsedTime / hidingTime);
			bgColor.a = logoColor.a = val;

			backGround.color = bgColor;
			logo.color = logoColor;

			elapsedTime += Time.deltaTime;
			yield return null;
		}

		gameObject.SetActive(false);
	}
}
