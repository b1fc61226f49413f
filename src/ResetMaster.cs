/*
 * Persists across scene loads as a single instance, remembering whether the player is in the menu
 * or the game and the chosen sound state, so a reloaded scene can skip the menu.
 */
using UnityEngine;

public class ResetMaster : MonoBehaviour {

	public static ResetMaster Instance;
	private GameObject mainMenu;
	private GameObject splashScreen;

	public SoundButtonBehaviour.State currentSoundState{
		get;
		set;
	}

	private enum CurrentMode {
		MENU,
		GAME
	};

	private CurrentMode currentMode;

	void Awake () {
		DontDestroyOnLoad (this);

		if (Instance == null) {
			Instance = this;
		} else {
			DestroyObject (gameObject);
		}

		mainMenu = GameObject.Find ("MainMenu");
		splashScreen = GameObject.Find ("SplashScreen");
	}

	void Start () {
		currentMode = CurrentMode.MENU;
		currentSoundState = SoundButtonBehaviour.State.UNDEFINED;
	}

	/// <summary>
	/// After a load, the stored references point into the unloaded scene, so the menu and splash
	/// screen are found again; in GAME mode both are hidden and play starts at once.
	/// </summary>
	void OnLevelWasLoaded (int level) {
		mainMenu = GameObject.Find ("MainMenu");
		splashScreen = GameObject.Find ("SplashScreen");

		if (currentMode == CurrentMode.GAME) {
			mainMenu.SetActive (false);
			splashScreen.SetActive (false);

			GameRunner.Instance.startAfterClick ();
		}
	}

	public void setModeToGame () {
		currentMode = CurrentMode.GAME;
	}

	public void setModeToMenu () {
		currentMode = CurrentMode.MENU;
	}

	public void setCurrentSoundState (SoundButtonBehaviour.State state) {
		currentSoundState = state;
	}
}
