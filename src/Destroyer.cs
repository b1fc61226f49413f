/*
 * Destroys its GameObject destroyTime seconds after Start.
 */
using UnityEngine;

public class Destroyer : MonoBehaviour {

	public float destroyTime;

	void Start () {
		Destroy (gameObject, destroyTime);
	}
}
