/*
 * Power-up that speeds up the couch while active and restores normal speed on deactivate.
 */
using UnityEngine;

public class PowerUpFastCouch : PowerUpBase {

	public override void activate() {
		couchScript.enableFastSpeed ();
	}

	public override void deactivate() {
		couchScript.disableFastSpeed ();
	}
}
