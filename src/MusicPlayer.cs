/*
 * Keeps one music player with three audio sources: the main and boost game tracks, which play,
 * pause and stop together, and a separate menu track.
 */
using UnityEngine;

public class MusicPlayer : MonoBehaviour {

	public static MusicPlayer Instance = null;

	private AudioSource mainMusic;
	private AudioSource boostMusic;
	private AudioSource menuMusic;

	// Use this for initialization
	void Awake () {
		// A second instance destroys its own game object, so only the first stays registered.
		if (Instance != null && Instance != this) {
			Destroy (gameObject);
		} else {
			Instance = this;
		}

		AudioSource[] audioSources = GetComponents<AudioSource> ();

		// Roles depend on the order of the AudioSource components on this object: index 0 is
		// boost, 1 is main and 2 is menu.
		mainMusic = audioSources [1];
		boostMusic = audioSources [0];
		menuMusic = audioSources [2];
	}

	public void increaseBoostMusicVolume() {
		// Each call adds 0.1, so three calls from 0 give 0.3.
		boostMusic.volume += 0.1f;
	}

	public void resetToDefault () {
		boostMusic.volume = 0;
	}

	public void pauseAllMusic () {
		mainMusic.Pause ();
		boostMusic.Pause ();
	}

	public void unPauseAllMusic () {
		mainMusic.UnPause ();
		boostMusic.UnPause ();
	}

	public void startGameMusic () {
		mainMusic.Play ();
		boostMusic.Play ();
	}

	public void stopGameMusic () {
		mainMusic.Stop ();
		boostMusic.Stop ();
	}

	public void playMenuMusic () {
		menuMusic.Play ();
	}

	public void stopMenuMusic () {
		menuMusic.Stop ();
	}
}
