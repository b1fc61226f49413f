/*
 * Power-up that enlarges the couch while active and shrinks it back on deactivate.
 */
using UnityEngine;

public class PowerUpCouchExtension : PowerUpBase {

	public override void activate() {
		couchScript.enlargeCouch ();
	}

	public override void deactivate() {
		couchScript.enlargeCouchBack ();
	}
}
