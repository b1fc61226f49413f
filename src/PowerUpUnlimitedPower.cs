/*
 * Power-up that turns on the couch's unlimited power while active and turns it off on deactivate.
 */
using UnityEngine;

public class PowerUpUnlimitedPower : PowerUpBase {

	public override void activate() {
		couchScript.enableUnlimitedPowerPowerUp ();
	}

	public override void deactivate() {
		couchScript.disableUnlimitedPowerPowerUp ();
	}
}
