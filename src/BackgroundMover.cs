/*
 * Shifts two landscape layers sideways in opposite directions to make a parallax effect while the
 * couch walks. The front layer moves 1.7 times as far as the back one, and each layer is clamped
 * to its own range. Nothing happens per frame here: the movement methods are called from outside
 * with a time step.
 */
using UnityEngine;

public class BackgroundMover : MonoBehaviour {

	public GameObject landscapeFront;
	public GameObject landscapeBack;



	/// <summary>
	/// Local x limits for each layer: the front layer stays within -1.8 to -1 and the back layer
	/// within -0.3 to 0.3.
	/// </summary>
	public float leftBorderFront = -1.8f;
	public float leftBorderBack = -0.3f;
	public float rightBorderFront = -1f;
	public float rightBorderBack = 0.3f;

	public float moveVal = 0.02f;

	void Start () {
	
	}

	void Update () {
	
	}

	/// <summary>
	/// Moving right pushes the front layer left and the back layer right. With moveVal 0.02 and a
	/// step of 0.02, the front layer shifts by 0.02 * 1.7 * 0.02 = 0.00068 per call and the back
	/// layer by 0.0004.
	/// </summary>
	public void reactToMovementRight(float deltaTime){
		Vector3 tempPos = new Vector3 (landscapeFront.transform.localPosition.x - moveVal * 1.7f * deltaTime,
			landscapeFront.transform.localPosition.y, landscapeFront.transform.localPosition.z);
		landscapeFront.transform.localPosition = new Vector3 (Mathf.Clamp (tempPos.x, leftBorderFront, rightBorderFront),
			tempPos.y, tempPos.z);

		tempPos = new Vector3 (landscapeBack.transform.localPosition.x + moveVal * deltaTime,
			landscapeBack.transform.localPosition.y, landscapeBack.transform.localPosition.z);
		landscapeBack.transform.localPosition = new Vector3 (Mathf.Clamp (tempPos.x, leftBorderBack, rightBorderBack),
			tempPos.y, tempPos.z);
	}

	/// <summary>
	/// This is the mirror of reactToMovementRight, with the signs swapped and the same clamps.
	/// </summary>
	public void reactToMovementLeft(float deltaTime){
		Vector3 tempPos = new Vector3 (landscapeFront.transform.localPosition.x + moveVal * 1.7f * deltaTime,
			landscapeFront.transform.localPosition.y, landscapeFront.transform.localPosition.z);
		landscapeFront.transform.localPosition = new Vector3 (Mathf.Clamp (tempPos.x, leftBorderFront, rightBorderFront),
			tempPos.y, tempPos.z);

		tempPos = new Vector3 (landscapeBack.transform.localPosition.x - moveVal * deltaTime,
			landscapeBack.transform.localPosition.y, landscapeBack.transform.localPosition.z);
		landscapeBack.transform.localPosition = new Vector3 (Mathf.Clamp (tempPos.x, leftBorderBack, rightBorderBack),
			tempPos.y, tempPos.z);
	}
}
