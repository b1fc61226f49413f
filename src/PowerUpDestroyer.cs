/*
 * Removes any power-up entering this trigger, clearing its particle system before destroying it.
 */
using UnityEngine;

public class PowerUpDestroyer : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D other) {
		if (other.tag == "PowerUp") {
			other.GetComponent<PowerUpBase> ().destroyParticleSystem ();
			Destroy (other.gameObject);
		}
	}
}
