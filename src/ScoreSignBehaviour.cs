/*
 * Floating score label that is moved under ScoreSigns, drifts upward at a random speed and size,
 * then plays its disappear animation and destroys itself after a delay.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreSignBehaviour : MonoBehaviour {

	private Text value;
	private Animator anim;

	public float moveSpeed = 0.005f;
	public float destroyTime = 3.0f;
	// Use this for initialization

	void Awake () {
		transform.parent.transform.SetParent (GameObject.Find ("ScoreSigns").transform);
		value = GetComponent<Text> ();
		anim = GetComponent<Animator> ();
		// Drawn here, as Initialize schedules the destroy before Start runs.
		destroyTime += Random.Range (0, 2.5f);
	}

	void Start () {
		float scale = Random.Range (0.7f, 1.3f);
		moveSpeed *= scale;
		transform.parent.localScale = new Vector3 (scale, scale, 1);

		// For example, a scale of 1.0 keeps 0.005, and a draw of 0.4 then gives 0.405 units per
		// second.
		moveSpeed += Random.Range (0, 0.8f);
		anim.SetFloat ("shakeVal", Random.Range (0.7f, 1.3f));
	}

	public void Initialize(string value, bool prolongTime) {
		this.value.text = value;

		if (prolongTime) {
			destroyTime += 2;
		}

		// The delay is 3 plus up to 2.5, plus 2 more when prolonged; for example, 3 + 1 + 2 = 6
		// seconds.
		Invoke ("playAnimAndDie", destroyTime);
	}

	void Update () {
		transform.position = new Vector3 (transform.position.x, transform.position.y + moveSpeed * Time.deltaTime, transform.position.z);
	}

	private void playAnimAndDie () {
		anim.SetTrigger ("disappear");
		Destroy (gameObject, anim.GetCurrentAnimatorStateInfo (0).length);	//destroy the sign
	}
}
