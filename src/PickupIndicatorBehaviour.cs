using UnityEngine;

/// <summary>
/// Shows the icon of a caught power-up where it was caught.
/// </summary>
public class PickupIndicatorBehaviour : MonoBehaviour {

	public void Initialize (Sprite icon) {
		GetComponent<SpriteRenderer> ().sprite = icon;
	}
}
