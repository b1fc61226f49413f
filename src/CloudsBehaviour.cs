/*
 * Scrolls two cloud layers left at movementSpeed units per second. When a "Clouds"-tagged layer
 * enters this object's trigger, it is moved back to the second layer's starting position, so the
 * two layers take turns wrapping.
 */
using UnityEngine;

public class CloudsBehaviour : MonoBehaviour {

	private GameObject clouds1;
	private GameObject clouds2;
	private Vector3 clouds2StartPos;
	public float movementSpeed = 0.5f;

	void Awake () {
		clouds1 = transform.FindChild ("clouds1").gameObject;
		clouds2 = transform.FindChild ("clouds2").gameObject;
	}

	void Start () {
		// Captured in Start, before any Update has moved it.
		clouds2StartPos = clouds2.transform.position;
	}

	void Update () {
		clouds1.transform.Translate (-Vector3.right * movementSpeed * Time.deltaTime);
		clouds2.transform.Translate (-Vector3.right * movementSpeed * Time.deltaTime);
	}

	void OnTriggerEnter2D(Collider2D other){
		if (other.tag == "Clouds") {
			// Anything tagged "Clouds" that is not clouds1 resets clouds2.
			if (other.gameObject == clouds1) {
				clouds1.transform.position = clouds2StartPos;
			} else {
				clouds2.transform.position = clouds2StartPos;
			}
		}
	}
}
