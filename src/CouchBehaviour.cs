/*
 * Controls the player's couch: horizontal movement from input, a jump-button bounce that launches
 * the jumpers on the couch, crashes from FATBOY hits, and resizing power-ups. Jumpers join
 * jumpersList through the trigger and leave it on exit. A bounce needs bounceEnabled, which the
 * boost bar sets when full and each bounce clears unless unlimited power is on. Scoring and timers
 * go through GameRunner.Instance, and music goes through MusicPlayer.Instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CouchBehaviour : MonoBehaviour {

	/// <summary>
	/// Local x offsets applied to the couch child when it crashes while enlarged or reduced. They
	/// are undone when it recovers or goes back to normal size.
	/// </summary>
	private const float ENLARGECONST = 1.05f;
	private const float REDUCECONST = 0.95f;

	public GameObject explosionInstance;
	/// <summary>
	/// Current horizontal speed. It starts at maxSpeed and is maxExtraSpeed while fast speed is on.
	/// </summary>
	private float defaultSpeed;
	public float maxSpeed = 2f;
	public float maxExtraSpeed = 4f;
	private Animator leftBoyAnimator;
	private Animator rightBoyAnimator;
	private Animator couchAnimator;
	private BoostBarBehaviour boostBar;
	public bool moving { get; set;}
	public Collider2D[] allColliders;
	public float nonActiveTime = 2f;

	/// <summary>
	/// Jumpers now inside the couch trigger. Destroyed jumpers can leave null entries, which the
	/// bounce skips and trigger exit removes.
	/// </summary>
	public List<GameObject> jumpersList = new List<GameObject>();

	private bool gamePaused;

	/// <summary>
	/// Used by index, so the couch child needs at least four sources: 0 for landing hits and
	/// boosted empty bounces, 1 for each bounced jumper, 2 for an empty bounce, 3 for a crash.
	/// </summary>
	private AudioSource[] sfx;

	private BackgroundMover backgroundMover;
	private Rigidbody2D rb;

	private bool bounceEnabled;
	private bool controlReversed;
	private GameObject couch;
	private Vector3 defaultCouchScale;
	private GameObject leftGuy;
	private GameObject rightGuy;
	private bool enlarged;
	private bool reduced;
	public static float COUCHREDUCTIONTIME = 0.5f;
	/// <summary>
	/// Record that deactivateCouch shifted the couch, so that each offset is reversed only once.
	/// </summary>
	private bool enlargedCouchMoved;
	private bool reducedCouchMoved;
	/// <summary>
	/// While set, bounce stays enabled after every bounce and any jumper type can be added to the
	/// list. Either the power-up or the multiplier boost can turn it on.
	/// </summary>
	private bool unlimitedPower;
	private bool multiplierBoost;
	private bool powerUpActive;
	private bool gameEnded;


	void Awake () {
		rb = GetComponent<Rigidbody2D> ();
		leftBoyAnimator = transform.FindChild ("guyLeft").GetComponent<Animator> ();
		rightBoyAnimator = transform.FindChild ("guyRight").GetComponent<Animator> ();
		couchAnimator = transform.FindChild ("couch").GetComponent<Animator> ();
		boostBar = GameObject.Find ("BoostBar").GetComponent<BoostBarBehaviour>();
		backgroundMover = GameObject.Find ("cityBackground").GetComponent<BackgroundMover>();
		couch = transform.FindChild ("couch").gameObject;

		sfx = couch.GetComponents<AudioSource> ();

		leftGuy = transform.FindChild ("guyLeft").gameObject;
		rightGuy = transform.FindChild ("guyRight").gameObject;
	}

	void Start () {
		moving = false;
		// Collected here so that a crash can switch off every child collider together.
		allColliders = GetComponentsInChildren<Collider2D> ();
		// Captured before any resize, so every "back" method returns to this scale.
		defaultCouchScale = couch.transform.localScale;
		defaultSpeed = maxSpeed;
	}

	void FixedUpdate () {
		if (!gameEnded && moving && !gamePaused) {
			float moveAmount = Input.GetAxis ("Horizontal");

			if (controlReversed) {
				moveAmount = -moveAmount;
			}
		
			// Only x velocity is driven; y keeps what physics gives it. At maxSpeed 2, a full axis
			// value of 1 gives 2 units per second.
			rb.velocity = new Vector2 (moveAmount * defaultSpeed, rb.velocity.y);
		
			if (moveAmount != 0) {
				// The axis value can stay nonzero for a moment after release. This check keeps the
				// background from drifting then, while the walk animation still runs.
				if (Input.GetButton ("Horizontal")) {
					if (moveAmount > 0) {
						backgroundMover.reactToMovementRight (Time.fixedDeltaTime);
					} else {
						backgroundMover.reactToMovementLeft (Time.fixedDeltaTime);
					}
				}
				leftBoyAnimator.SetBool ("walk", true);
				rightBoyAnimator.SetBool ("walk", true);			
			} else {
				leftBoyAnimator.SetBool ("walk", false);
				rightBoyAnimator.SetBool ("walk", false);			
			}
		}
	}

	void Update () {
		if (Input.GetButtonDown ("Jump") && !gameEnded && moving && !gamePaused && bounceEnabled) {
			couchAnimator.SetTrigger ("spaceBounce");
			if (jumpersList.Count > 0) {

				foreach (GameObject go in jumpersList) {
					if (go != null) {
						Rigidbody2D jumperRB = go.GetComponent<Rigidbody2D> ();
						JumperBehaviour jumperScript = go.GetComponent<JumperBehaviour>();

						// Normalizing (0, 100, 0) gives (0, 1, 0), so each jumper receives an
						// upward force of 2500.
						Vector3 bounceForce = new Vector3 (0, 100f, 0);
						bounceForce.Normalize ();
						jumperRB.AddForce (bounceForce * 2500f);

						jumperScript.bounce ();

						if (jumperScript.type == JumperBehaviour.JumperType.FATBOY) {
							GameRunner.Instance.createWordSign (go.transform.position);
						}

						GameRunner.Instance.increaseGenerationRate ();
						GameRunner.Instance.addTimeToTimer (1);
						GameRunner.Instance.increaseMultiplier ();
						sfx[1].Play();
					}
				}

				// Bouncing more than one jumper at once also spawns a word sign at the couch.
				if(jumpersList.Count > 1){
					GameRunner.Instance.createWordSign (transform.position);
				}
			} else if(!multiplierBoost){
				GameRunner.Instance.resetMultiplier ();
				sfx [2].Play ();
			} else if(multiplierBoost) {
				sfx[0].Play ();
			}

			// Without unlimited power, each bounce uses up the bar and must wait for a refill.
			if (!unlimitedPower) {
				disableBounce ();
				boostBar.restartFilling ();
			}
		}
	}
		
	/// <summary>
	/// Without unlimited power only REGULAR jumpers can be bounced; others still collide.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other){
		if (other.tag == "Jumper") {
			// The Contains checks keep a jumper listed once, even if it enters again or through
			// another child collider.
			if (unlimitedPower && !jumpersList.Contains (other.gameObject)) {
				jumpersList.Add (other.gameObject);
			} else if (other.gameObject.GetComponent <JumperBehaviour> ().type == JumperBehaviour.JumperType.REGULAR
				&& !jumpersList.Contains (other.gameObject)) {
				jumpersList.Add (other.gameObject);
			}
		} 
	}

	void OnTriggerExit2D(Collider2D other){
		if (other.tag == "Jumper") {
			// A jumper leaving the trigger scores, unless the game has ended. The loop that
			// follows runs backwards so that RemoveAt does not skip the entry after a removed
			// null.
			if (!gameEnded) {
				other.GetComponent<JumperBehaviour> ().addScore ();
			}
			jumpersList.Remove (other.gameObject);
			for (int i = jumpersList.Count - 1; i >= 0; i--) {
				if (jumpersList [i] == null) {
					jumpersList.RemoveAt (i);
				}
			}
		} 
	}

	void OnCollisionEnter2D(Collision2D other){
		if (other.gameObject.tag == "Jumper") {
			JumperBehaviour jumperScript = other.gameObject.GetComponent<JumperBehaviour>();

			// A FATBOY crashes the couch unless unlimited power is on; in that case it lands like
			// any other jumper.
			if (jumperScript.type == JumperBehaviour.JumperType.FATBOY) {
				if (!unlimitedPower) {
					Camera.main.GetComponent<CameraShake> ().enableShaking ();
					deactivateCouch ();   
					GameRunner.Instance.decreaseNumOfFatboys ();
					GameRunner.Instance.decreaseGenerationRate ();
					GameRunner.Instance.resetMultiplier ();
					jumperScript.destroyOnGround ();
				} else {
					couchAnimator.SetTrigger ("bounce");
					sfx[0].Play();
				}
			} else {
				couchAnimator.SetTrigger ("bounce");
				sfx[0].Play();
			}
		} else if(other.gameObject.tag == "PowerUp"){
			GameRunner.Instance.activatePowerUp (other.gameObject.GetComponent<PowerUpBase> (), couch.transform);
			// Deactivating the power-up object keeps it from being collected twice.
			other.gameObject.SetActive (false);
		}
	}

	public void endGame(){
		moving = false;
		gameEnded = true;
		// Making the body kinematic with zero velocity freezes the couch for the end of the game.
		rb.isKinematic = true;
		rb.velocity = Vector3.zero;
		leftBoyAnimator.SetBool ("walk", false);
		rightBoyAnimator.SetBool ("walk", false);
	}

	public void enableBounce(){
		bounceEnabled = true;
	}

	public void disableBounce(){
		bounceEnabled = false;
	}
		
	/// <summary>
	/// powerUpActive and multiplierBoost each hold a claim on unlimited power, and each pair
	/// changes unlimitedPower only when the other claim is not held. Example: the power-up starts,
	/// the boost starts, then the power-up ends. Power stays on because multiplierBoost is set.
	/// When the boost ends, powerUpActive is false, so power turns off.
	/// </summary>
	public void enableUnlimitedPowerPowerUp(){
		powerUpActive = true;
		if (!multiplierBoost) {
			enableUnlimitedPower ();
		}
	}

	public void disableUnlimitedPowerPowerUp(){
		if (!multiplierBoost) {
			disableUnlimitedPower ();
		}
		powerUpActive = false;
	}

	/// <summary>
	/// Fills the bar at once so the UI matches the always-enabled bounce.
	/// </summary>
	public void enableUnlimitedPower(){
		boostBar.fillTheBarImmediately ();
		bounceEnabled = true;
		unlimitedPower = true;
	}

	public void disableUnlimitedPower(){
		unlimitedPower = false;
		bounceEnabled = false;
		boostBar.restartFilling ();
	}
		
	public void enableMultiplierBoost(){
		multiplierBoost = true;
		if (!powerUpActive) {
			enableUnlimitedPower ();
		}
	}

	public void disableMultiplierBoost(){
		multiplierBoost = false;
		if (!powerUpActive) {
			disableUnlimitedPower ();
		}
	}

	public void enableFastSpeed(){
		defaultSpeed = maxExtraSpeed;
	}

	public void disableFastSpeed(){
		defaultSpeed = maxSpeed;
	}

	/// <summary>
	/// Crash sequence: shift a resized couch, play effects, empty the bar, stop movement and switch
	/// off all colliders. After nonActiveTime, ExecuteAfterTime calls activateCouch.
	/// </summary>
	void deactivateCouch(){


		// The enlarged flag is checked first, so a couch flagged both ways gets only the enlarge
		// offset.
		if (enlarged) {
			couch.transform.localPosition = new Vector3 (couch.transform.localPosition.x - ENLARGECONST, 
				couch.transform.localPosition.y, couch.transform.localPosition.z);
			enlargedCouchMoved = true;
		} else if (reduced) {
			couch.transform.localPosition = new Vector3 (couch.transform.localPosition.x + REDUCECONST, 
				couch.transform.localPosition.y, couch.transform.localPosition.z);
			reducedCouchMoved = true;
		}

		sfx [3].Play ();
		MusicPlayer.Instance.pauseAllMusic (); 
		couchAnimator.SetBool ("broken", true);
		rightBoyAnimator.SetBool ("fall", true);
		leftBoyAnimator.SetBool ("fall", true);
		boostBar.stopFillingImmediately ();
		disableBounce ();

		Instantiate (explosionInstance, new Vector3 (couch.transform.position.x + 0.3f, 
			couch.transform.position.y, couch.transform.position.z), Quaternion.identity);

		moving = false;
		rb.velocity = Vector2.zero;
		foreach (Collider2D col in allColliders) {
			col.enabled = false;
		}
		StartCoroutine (ExecuteAfterTime (nonActiveTime));
	}

	/// <summary>
	/// Reverses the crash, including the position shift, then restarts the bar fill and movement.
	/// </summary>
	void activateCouch(){
		if (enlargedCouchMoved) {
			couch.transform.localPosition = new Vector3 (couch.transform.localPosition.x + ENLARGECONST, 
				couch.transform.localPosition.y, couch.transform.localPosition.z);
			enlargedCouchMoved = false;
		} else if(reducedCouchMoved) {
			couch.transform.localPosition = new Vector3 (couch.transform.localPosition.x - REDUCECONST, 
				couch.transform.localPosition.y, couch.transform.localPosition.z);
			reducedCouchMoved = false;
		}


		MusicPlayer.Instance.unPauseAllMusic (); 
		couchAnimator.SetBool ("broken", false);
		rightBoyAnimator.SetBool ("fall", false);
		leftBoyAnimator.SetBool ("fall", false);
		boostBar.restartFilling ();
		moving = true;
		foreach (Collider2D col in allColliders) {
			col.enabled = true;
		}
	}

	IEnumerator ExecuteAfterTime(float time){
		yield return new WaitForSeconds (time);
		activateCouch ();
	}

	public void reverseControlOn(){
		controlReversed = true;
	}

	public void reverseControlOff(){
		controlReversed = false;
	}

	/// <summary>
	/// Halves the couch's x scale and moves the guys to 1.85 and 3.9 from the couch. The reduced
	/// flag stops repeated calls from starting more shrinks.
	/// </summary>
	public void reduceCouch(){
		if (!reduced) {
			StartCoroutine (reduceToSmaller (new Vector3(defaultCouchScale.x / 2, defaultCouchScale.y, defaultCouchScale.z), 1.85f, 3.9f));
			reduced = true;
		}
	}

	/// <summary>
	/// Runs whether or not the couch is reduced. Because it clears reducedCouchMoved after undoing
	/// a crash offset, activateCouch will not undo that offset a second time.
	/// </summary>
	public void reduceCouchBack(){
		StartCoroutine (enlarge (defaultCouchScale, 3.97f, 5.95f));
		reduced = false;
		if (reducedCouchMoved) {
			couch.transform.localPosition = new Vector3 (couch.transform.localPosition.x - REDUCECONST, 
				couch.transform.localPosition.y, couch.transform.localPosition.z);
			reducedCouchMoved = false;
		}
	}

	public void enlargeCouch(){
		if (!enlarged)
		{
			// Widens the couch to 1.5 times its default x scale and moves the guys further out.
			StartCoroutine (enlarge (new Vector3 (defaultCouchScale.x * 1.5f, defaultCouchScale.y, defaultCouchScale.z), 6.1f, 8f));
			enlarged = true;
		}
	}

	public void enlargeCouchBack(){
		StartCoroutine (reduceToSmaller (defaultCouchScale, 3.95f, 5.95f));
		enlarged = false;
		if (enlargedCouchMoved) {
			couch.transform.localPosition = new Vector3 (couch.transform.localPosition.x + ENLARGECONST, 
				couch.transform.localPosition.y, couch.transform.localPosition.z);
			enlargedCouchMoved = false;
		}
	}

	/// <summary>
	/// Each pass lerps from the current value toward the target by elapsedTime /
	/// COUCHREDUCTIONTIME, so the change speeds up over time. For example, with 0.5 s and 0.1 s
	/// frames, the guys move 20% of the remaining gap on the first pass and 40% on the next.
	/// </summary>
	IEnumerator reduceToSmaller(Vector3 finalScale, float leftGuyOffset, float rightGuyOffset){
		float rightGuyXPos = rightGuy.transform.localPosition.x;
		float leftGuyXPos = leftGuy.transform.localPosition.x;

		float elapsedTime = 0f;
		while (elapsedTime <= COUCHREDUCTIONTIME) {
			couch.transform.localScale = Vector3.Lerp (couch.transform.localScale, finalScale, elapsedTime / COUCHREDUCTIONTIME);

			elapsedTime += Time.deltaTime;
			rightGuyXPos = Mathf.Lerp (rightGuyXPos, couch.transform.localPosition.x + rightGuyOffset, elapsedTime / COUCHREDUCTIONTIME);
			rightGuy.transform.localPosition = new Vector3 (rightGuyXPos, rightGuy.transform.localPosition.y, rightGuy.transform.localPosition.z);
			leftGuyXPos = Mathf.Lerp (leftGuyXPos, couch.transform.localPosition.x - leftGuyOffset, elapsedTime / COUCHREDUCTIONTIME);
			leftGuy.transform.localPosition = new Vector3 (leftGuyXPos, leftGuy.transform.localPosition.y, leftGuy.transform.localPosition.z);
			yield return null;
		}
	}

	/// <summary>
	/// Takes the same steps as reduceToSmaller; only the arguments the callers pass differ.
	/// </summary>
	IEnumerator enlarge(Vector3 finalScale, float leftGuyOffset, float rightGuyOffset){
		float rightGuyXPos = rightGuy.transform.localPosition.x;
		float leftGuyXPos = leftGuy.transform.localPosition.x;
		float elapsedTime = 0f;
		while (elapsedTime <= COUCHREDUCTIONTIME) {
			couch.transform.localScale = Vector3.Lerp (couch.transform.localScale, finalScale, elapsedTime / COUCHREDUCTIONTIME);

			elapsedTime += Time.deltaTime;
			rightGuyXPos = Mathf.Lerp (rightGuyXPos, couch.transform.localPosition.x + rightGuyOffset, elapsedTime / COUCHREDUCTIONTIME);
			rightGuy.transform.localPosition = new Vector3 (rightGuyXPos, rightGuy.transform.localPosition.y, rightGuy.transform.localPosition.z);
			leftGuyXPos = Mathf.Lerp (leftGuyXPos, couch.transform.localPosition.x - leftGuyOffset, elapsedTime / COUCHREDUCTIONTIME);
			leftGuy.transform.localPosition = new Vector3 (leftGuyXPos, leftGuy.transform.localPosition.y, leftGuy.transform.localPosition.z);
			yield return null;
		}
	}
}
