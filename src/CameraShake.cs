/*
 * Shakes the camera for shakeDuration seconds after enableShaking. Each frame it adds a random
 * offset, inside a circle of radius shakeAmount, to the camera position. Afterwards it restores
 * the duration and puts the camera back at (0, 0, -10).
 */
using UnityEngine;

public class CameraShake : MonoBehaviour {

	private bool shaking;
	/// <summary>
	/// Keeps the configured duration so that every shake restarts with the full time.
	/// </summary>
	private float originalShakeVal;
	public float shakeDuration = 1f;
	public float shakeAmount = 2f;

	void Start () {
		originalShakeVal = shakeDuration;
	}

	void Update () {
		if (shaking) {
			shakeCamera ();
		}
	}

	void shakeCamera(){
		if (shakeDuration > 0) {
			Vector2 randomCircle = Random.insideUnitCircle * shakeAmount;
			transform.localPosition = new Vector3 (transform.localPosition.x + randomCircle.x,
				transform.localPosition.y + randomCircle.y, transform.localPosition.z);

			shakeDuration -= Time.deltaTime;
		} else {
			shakeDuration = originalShakeVal;
			shaking = false;
			transform.localPosition = new Vector3 (0, 0, -10);
		}
	}

	public void enableShaking(){
		shaking = true;
	}
}
