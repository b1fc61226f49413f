using UnityEngine;

/// <summary>
/// A falling power-up that the couch catches. GameRunner activates it, and a LASTING one is
/// deactivated after duration seconds while its icon drains.
/// </summary>
public abstract class PowerUpBase : MonoBehaviour {

	public enum PowerUpEffect {
		LASTING,
		INSTANT
	}

	public PowerUpEffect effect;
	public float duration;

	// icon is shown by the pickup indicator, background and top by the power-up icon
	public Sprite icon;
	public Sprite background;
	public Sprite top;

	protected CouchBehaviour couchScript;

	void Awake () {
		couchScript = GameObject.Find ("CouchSet").GetComponent<CouchBehaviour> ();
	}

	public abstract void activate ();

	public abstract void deactivate ();

	/// <summary>
	/// Detaches the particles and stops their emission, so they settle before they are destroyed
	/// apart from the power-up.
	/// </summary>
	public void destroyParticleSystem () {
		ParticleSystem partSys = GetComponentInChildren<ParticleSystem> ();
		partSys.transform.parent = null;
		ParticleSystem.EmissionModule emissionModule = partSys.emission;
		emissionModule.enabled = false;
		Destroy (partSys.gameObject, partSys.startLifetime);
	}
}
