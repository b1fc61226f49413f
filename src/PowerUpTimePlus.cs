using UnityEngine;

/// <summary>
/// Power-up that adds addedTime seconds, five by default, to the game timer and does nothing on
/// deactivate.
/// </summary>
public class PowerUpTimePlus : PowerUpBase {

	public int addedTime = 5;

	public override void activate() {
		GameRunner.Instance.addTimeToTimer (addedTime);
	}

	public override void deactivate() {

	}
}
