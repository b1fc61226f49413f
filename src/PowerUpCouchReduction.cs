/*
 * Power-up that shrinks the couch while active and restores its size on deactivate.
 */
using UnityEngine;

public class PowerUpCouchReduction : PowerUpBase {

	public override void activate() {
		couchScript.reduceCouch ();
	}

	public override void deactivate() {
		couchScript.reduceCouchBack ();
	}
}
