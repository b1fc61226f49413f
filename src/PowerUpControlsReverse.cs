/*
 * Power-up that reverses the couch controls while active and restores them on deactivate.
 */
using UnityEngine;

public class PowerUpControlsReverse : PowerUpBase {

	public override void activate() {
		couchScript.reverseControlOn ();
	}

	public override void deactivate() {
		couchScript.reverseControlOff ();
	}
}
