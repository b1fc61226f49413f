/*
 * When a "TopCollider"-tagged object leaves this trigger, enables the nearest BoxCollider2D found
 * from here upward and deactivates this object.
 */
using UnityEngine;

public class EnterColliderBehaviour : MonoBehaviour {

	void OnTriggerExit2D(Collider2D other){
		if (other.tag == "TopCollider") {
			gameObject.GetComponentInParent<BoxCollider2D> ().enabled = true;
			gameObject.SetActive (false);
		}
	}
}
