/*
 * Coordinates one play session as a scene-wide singleton. Awake finds the HUD, couch, generator,
 * boost bar, countdown and score components once, and the runner then drives them through the
 * menu, countdown, play, pause and time-out phases. A start click leads to a delayed callback that
 * starts the countdown and generators. Play proper begins when the countdown calls
 * startAfterCountDown. Menus run their animations first and are deactivated after a fixed Invoke
 * delay. Power-up pickups are routed here, and at most one lasting power-up is tracked and drained
 * at a time. The sound on/off state is mirrored into ResetMaster, and Start restores it from
 * there.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;

public class GameRunner : MonoBehaviour
{

    /// <summary>
    /// Set in Awake, so ground, trigger and jumper scripts can reach the runner without holding a
    /// reference.
    /// </summary>
    public static GameRunner Instance;

    /// <summary>
    /// Each jumper stops colliding with these two colliders once it jumps, so it can fall through
    /// them; see disableTopCollidersForThis.
    /// </summary>
    public BoxCollider2D topLeftCollider;
    public BoxCollider2D topRightCollider;
    public GameObject pickupIndicator;
    public GameObject greatText;
    public GameObject scoreSign;
    /// <summary>
    /// Pool for createWordSign, which must not run while the list is empty, because indexing an
    /// empty list throws.
    /// </summary>
    public List<string> wordsList = new List<string>();
    public GameObject pauseMenu;
    public GameObject mainMenu;
    public GameObject infoMenu;
    public GameObject aboutMenu;
    public GameObject gameOverMenu;
    /// <summary>
    /// This parent and powerUpParent collect spawned objects; returnToMenu destroys all their
    /// children.
    /// </summary>
    public GameObject jumperParent;
    public GameObject powerUpParent;
    /// <summary>
    /// Its exposed "Music" and "SFX" parameters are set by turnOnTheSound and turnOffTheSound.
    /// </summary>
    public AudioMixer mainMixer;

    /// <summary>
    /// The lasting power-up currently in effect, or null; instant ones are never stored here.
    /// </summary>
    private PowerUpBase actualPowerUp;
    private Animator powerUpIconAnim;
    private Image powerUpIconBackground;
    private Image powerUpIconForeground;
    private Image powerUpIconFill;
    private Sprite defaultPowerUpIcon;
    /// <summary>
    /// The drain coroutine of actualPowerUp, kept so that a new pickup can stop it before starting
    /// its own.
    /// </summary>
    private IEnumerator currentCoroutine;

    private Timer timerScript;
    /// <summary>
    /// Set by timeOut; from then on Escape neither pauses nor unpauses.
    /// </summary>
    private bool timeEnd;

    /// <summary>
    /// True when a lasting power-up of a different type replaced the previous one, so
    /// startNextFrame delays the icon sprite swap.
    /// </summary>
    private bool changingToNextPowerUp;

    /// <summary>
    /// Starts true because the scene opens on the main menu; while it is true, Escape is ignored.
    /// </summary>
    private bool inMenu = true;

    private Multiplier multScript;
    private CouchBehaviour couchScript;
    private GeneratorMaster generatorScript;
    private BoostBarBehaviour boostBarScript;
    private CountDown countDownScript;
    /// <summary>
    /// Unpausing resumes couch movement only once this is set, so pausing during the countdown
    /// leaves the couch still.
    /// </summary>
    private bool afterCountDown;
    /// <summary>
    /// After the first start click, any later start click reloads the scene instead of replaying
    /// the menu transition.
    /// </summary>
    private bool gameStarted;
    private Score scoreScript;

    /// <summary>
    /// Pushed into whichever menu's sound toggle is being shown, so all three toggles agree.
    /// </summary>
    private SoundButtonBehaviour.State audioStatus;
    private SoundButtonBehaviour menuSoundToggle;
    private SoundButtonBehaviour pauseSoundToggle;
    private SoundButtonBehaviour gameOverSoundToggle;

    // Use this for initialization
    void Awake()
    {
        // Keeps one runner per scene by destroying a duplicate's GameObject.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
        }
        Instance = this;

        // The lookups rely on fixed names: UI > PowerUpIcon, with the children background, top and
        // mask/Fluid for the icon layers and the draining fill; a renamed object makes these lines
        // throw.
        GameObject powerUpIcon = GameObject.Find("UI").transform.FindChild("PowerUpIcon").gameObject;
        this.powerUpIconAnim = powerUpIcon.GetComponent<Animator>();
        this.powerUpIconBackground = powerUpIcon.transform.Find("background").GetComponent<Image>();
        this.powerUpIconForeground = powerUpIcon.transform.Find("top").GetComponent<Image>();
        this.powerUpIconFill = powerUpIcon.transform.Find("mask").transform.FindChild("Fluid").GetComponent<Image>();
        this.timerScript = GameObject.Find("GameHud").transform.FindChild("Time").GetComponent<Timer>();
        this.multScript = GameObject.Find("GameHud").transform.FindChild("Multiplier").GetComponent<Multiplier>();
        this.couchScript = GameObject.Find("CouchSet").GetComponent<CouchBehaviour>();
        this.generatorScript = GameObject.Find("Generators").GetComponent<GeneratorMaster>();
        this.boostBarScript = GameObject.Find("BoostBar").GetComponent<BoostBarBehaviour>();
        this.countDownScript = GameObject.Find("CountDown").GetComponent<CountDown>();
        this.scoreScript = GameObject.Find("ScoreVal").GetComponent<Score>();
        // The three menu fields must be assigned in the inspector before Awake, since their
        // SoundToggle children are looked up here.
        this.menuSoundToggle = this.mainMenu.transform.Find("SoundToggle").GetComponent<SoundButtonBehaviour>();
        this.pauseSoundToggle = this.pauseMenu.transform.Find("SoundToggle").GetComponent<SoundButtonBehaviour>();
        this.gameOverSoundToggle = this.gameOverMenu.transform.Find("SoundToggle").GetComponent<SoundButtonBehaviour>();
    }

    void Start()
    {
        // UNDEFINED means ResetMaster holds no stored choice yet, so the game defaults to ON;
        // otherwise the stored choice carries over a reload.
        if (ResetMaster.Instance.currentSoundState == SoundButtonBehaviour.State.UNDEFINED)
        {
            this.audioStatus = SoundButtonBehaviour.State.ON;
        }
        else
        {
            this.audioStatus = ResetMaster.Instance.currentSoundState;
        }

        // Only OFF needs mixer action here; ON leaves the mixer at its current levels.
        if (this.audioStatus == SoundButtonBehaviour.State.OFF)
        {
            this.turnOffTheSound();
        }

    }

    // Update is called once per frame
    void Update()
    {
        // Pause the game
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape toggles pause only during play and before time-out; the pause menu's active
            // state decides which way it toggles.
            if (!inMenu && !pauseMenu.activeInHierarchy && !timeEnd)
            {
                pauseGame();
            }
            else if (!inMenu && pauseMenu.activeInHierarchy && !timeEnd)
            {
                unPauseGame();
            }
        }
    }

    // ---------------------- START AND RESET -------------------------

    // This is the first callback of the pipeline starting with the click event 
    public void startAfterClick()
    {
        this.inMenu = false;

        // A second start, such as from the game-over menu, reloads the whole scene instead of
        // resetting state piece by piece.
        if (this.gameStarted)
        {
            restartGame();
        }
        else
        {
            this.gameStarted = true;
            this.mainMenu.GetComponent<Animator>().SetBool("showing", false);
            this.mainMenu.GetComponent<Animator>().SetTrigger("move");

            // The 0.5 s delay lets the menu's exit animation play before the callback deactivates
            // the menu.
            Invoke("startAfterClickCallback", 0.5f);
        }

    }

    // Second pipeline element
    private void startAfterClickCallback()
    {
        // The countdown, game music and jumper generation start together; the timer, boost bar and
        // couch wait for startAfterCountDown.
        this.countDownScript.startCountDown();
        MusicPlayer.Instance.stopMenuMusic();
        MusicPlayer.Instance.startGameMusic();
        this.generatorScript.startGenerating();
        this.mainMenu.SetActive(false);

        ResetMaster.Instance.setModeToGame();
    }

    // This is called by count down controller when countdown ends
    // Final pipeline element
    public void startAfterCountDown()
    {
        timerScript.startTimer();
        boostBarScript.restartFilling();
        couchScript.moving = true;
        this.afterCountDown = true;
    }

    // ------------------- PAUSE -------------------------

    // This is the first callback of the pause pipeline
    void pauseGame()
    {
        // A timeScale of 0 freezes physics, WaitForSeconds and Invoke delays until unPauseGame or
        // returnToMenu sets it back to 1.
        Time.timeScale = 0;

        this.pauseMenu.SetActive(true);
        // Syncs this menu's toggle with the current audio state before it is shown.
        this.pauseSoundToggle.setStatus(this.audioStatus);
        this.pauseMenu.GetComponent<Animator>().SetBool("showing", true);
        this.pauseMenu.GetComponent<Animator>().SetTrigger("move");
        this.boostBarScript.pauseBoostBar();
        // pause the music aboslutely i. e. the music will stay the same
        MusicPlayer.Instance.pauseAllMusic();
        // The couch flag is cleared as well, so its movement also halts.
        this.couchScript.moving = false;
    }

    // This is the first callback of the unpause pipeline
    public void unPauseGame()
    {
        this.pauseMenu.GetComponent<Animator>().SetBool("showing", false);
        this.pauseMenu.GetComponent<Animator>().SetTrigger("move");
        
        // Pause has to be disabled first in order for anims to work
        Time.timeScale = 1;
        this.boostBarScript.unPauseBoostBar();
        // Couch movement resumes only if the countdown had already finished when the game was
        // paused.
        if (this.afterCountDown)
        {
            this.couchScript.moving = true;
        }
        MusicPlayer.Instance.unPauseAllMusic();
        // Invoke counts scaled time, so this 0.6 s delay elapses only because timeScale was
        // restored above; the panel then hides after its animation.
        Invoke("unPauseGameCallback", 0.6f);
    }

    // This is the last method in unpause pipeline
    private void unPauseGameCallback()
    {
        this.pauseMenu.SetActive(false);
    }

    // -------------------- MISC -----------------------
    // Return to menu from the pause menu
    public void returnToMenuFromPause()
    {
        // Starts the pause menu's hide animation, then follows the shared return path.
        this.pauseMenu.GetComponent<Animator>().SetBool("showing", false);
        this.pauseMenu.GetComponent<Animator>().SetTrigger("move");
        returnToMenu();
    }

    // Return to menu from the game over menu
    public void returnToMenuFromGameOver()
    {
        // Starts the game-over menu's hide animation, then follows the shared return path.
        this.gameOverMenu.GetComponent<Animator>().SetBool("showing", false);
        this.gameOverMenu.GetComponent<Animator>().SetTrigger("move");
        returnToMenu();
    }

    // This is the first callback in info menu in pipeline
    public void showInfoMenu()
    {
        this.infoMenu.SetActive(true);
        
        this.infoMenu.GetComponent<Animator>().SetBool("showing", true);
        this.infoMenu.GetComponent<Animator>().SetTrigger("move");
    }

    // This is the first callback in hide info menu in pipeline
    public void hideInfoMenu()
    {
        this.infoMenu.GetComponent<Animator>().SetBool("showing", false);
        this.infoMenu.GetComponent<Animator>().SetTrigger("move");
        // The panel stays active for 0.5 s so its hide animation can play.
        Invoke("hideInfoMenuCallback", 0.5f);
    }

    // This is the second callback in hide info menu in pipeline
    private void hideInfoMenuCallback()
    {
        this.infoMenu.SetActive(false);
    }

    // This is the first callback in about menu in pipeline
    public void showAboutMenu()
    {
        this.aboutMenu.SetActive(true);

        this.aboutMenu.GetComponent<Animator>().SetBool("showing", true);
        this.aboutMenu.GetComponent<Animator>().SetTrigger("move");
    }

    // This is the first callback in hide about menu in pipeline
    public void hideAboutMenu()
    {
        this.aboutMenu.GetComponent<Animator>().SetBool("showing", false);
        this.aboutMenu.GetComponent<Animator>().SetTrigger("move");
        // The same 0.5 s hide delay as the info panel.
        Invoke("hideAboutMenuCallback", 0.5f);
    }

    // This is the second callback in hide about menu in pipeline
    private void hideAboutMenuCallback()
    {
        this.aboutMenu.SetActive(false);
    }

    // This is the first callback in pipeline of menu return
    public void returnToMenu()
    {
        this.inMenu = true;
        MusicPlayer.Instance.stopGameMusic();
        this.generatorScript.stopGenerating();
        this.couchScript.moving = false;
        // stopCounting is called only when the countdown object is active, which is the case when
        // leaving during the countdown.
        if (this.countDownScript.gameObject.activeInHierarchy)
        {
            this.countDownScript.stopCounting();
        }
        // Clears every spawned jumper and power-up, so the next round starts empty.
        destroyChildren(this.jumperParent);
        destroyChildren(this.powerUpParent);
        this.timerScript.stopTimer();
        // Restores normal time when coming from the pause menu; otherwise the 0.6 s Invoke below
        // would never fire.
        Time.timeScale = 1;
        Invoke("returnToMenuCallback", 0.6f);
    }

    // Destroys all children of the given object
    private void destroyChildren(GameObject parentObj)
    {
        // Destroy takes effect at the end of the frame, so iterating the children while destroying
        // them does not skip any.
        foreach (Transform child in parentObj.transform)
        {
            Destroy(child.gameObject);
        }
    }

    // This is the second callback in pipeline of menu return
    private void returnToMenuCallback()
    {
        // The pause menu is hidden whichever menu started the return, then the main menu is shown
        // with the current sound state.
        this.pauseMenu.SetActive(false);
        this.mainMenu.SetActive(true);

        this.menuSoundToggle.setStatus(this.audioStatus);

        this.mainMenu.GetComponent<Animator>().SetBool("showing", true);
        this.mainMenu.GetComponent<Animator>().SetTrigger("move");
        MusicPlayer.Instance.playMenuMusic();
    }

    // Reset the game
    public void restartGame()
    {
        // Time.timeScale is global and survives a scene load, so it is reset before reloading in
        // case the game was paused.
        Time.timeScale = 1;
        // Reloading by build index recreates every scene object, which resets the runner's own
        // fields.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    // Quit game
    public void quitGame()
    {
        Application.Quit();
    }

    // Is called by timer script when time is up
    public void timeOut()
    {
        MusicPlayer.Instance.stopGameMusic();
        this.boostBarScript.pauseBoostBar();
        // Once timeEnd is set, Update no longer pauses or unpauses on Escape.
        this.timeEnd = true;
        this.couchScript.endGame();
        // the text to be changed inside UI canvas -> child -> child
        gameOverMenu.transform.FindChild("ScoreBar").transform.FindChild("scoreVal").GetComponent<Text>().text = this.scoreScript.currentScore.ToString();
        gameOverMenu.SetActive(true);
        this.gameOverSoundToggle.setStatus(this.audioStatus);
    }

    // Disable top colliders to be able to fall though once jumped
    public void disableTopCollidersForThis(BoxCollider2D collToDisable)
    {
        // Collisions are ignored only between this one collider and the two top colliders; other
        // jumpers still land on them.
        Physics2D.IgnoreCollision(topLeftCollider, collToDisable, true);
        Physics2D.IgnoreCollision(topRightCollider, collToDisable, true);
    }

    // PowerUps 
    public void activatePowerUp(PowerUpBase powerUpObj, Transform pos)
    {
        powerUpObj.destroyParticleSystem();

        // If a lasting power-up is running, its drain is stopped. A different type is fully
        // deactivated and flagged so the icon waits for its hide animation. The same type only has
        // its old object destroyed, without deactivate, so the new pickup simply restarts the
        // timer.
        if (this.actualPowerUp != null)
        {
            StopCoroutine(this.currentCoroutine);

            if (powerUpObj.GetType() != actualPowerUp.GetType())
            {
                deactivatePowerUp();
                this.changingToNextPowerUp = true;
            }
            else
            {
                Destroy(this.actualPowerUp.gameObject);
            }
        }

        // Every pickup is activated and spawns an indicator with its icon at the pickup position.
        powerUpObj.activate();

        GameObject pickUpIndicatorPicInstance = Instantiate(this.pickupIndicator, pos.position, Quaternion.identity) as GameObject;
        pickUpIndicatorPicInstance.GetComponent<PickupIndicatorBehaviour>().Initialize(powerUpObj.icon);

        // Only LASTING effects are kept and timed; any other effect is destroyed right after it
        // activates.
        if (powerUpObj.effect == PowerUpBase.PowerUpEffect.LASTING)
        {
            this.actualPowerUp = powerUpObj;
            StartCoroutine(startNextFrame());
            // For example, a duration of 5 drains the fill from 1 to 0 over about 5 s of game
            // time, then deactivatePowerUp runs.
            this.currentCoroutine = ExecuteAfterTime(this.actualPowerUp.duration);
            StartCoroutine(this.currentCoroutine);
        }
        else
        {
            this.actualPowerUp = null;
            Destroy(powerUpObj.gameObject);
        }

    }

    public void deactivatePowerUp()
    {
        // This hides the icon, reverts the effect and clears both tracking fields; actualPowerUp
        // must be non-null when it is called.
        this.powerUpIconAnim.SetBool("showing", false);
        this.actualPowerUp.deactivate();
        Destroy(this.actualPowerUp.gameObject);
        this.actualPowerUp = null;
        this.changingToNextPowerUp = false;
    }

    IEnumerator startNextFrame()
    {
        // Waits one frame before showing the icon, so it follows any hide triggered this frame by
        // deactivatePowerUp.
        yield return null;
        this.powerUpIconAnim.SetBool("showing", true);

        // When replacing a power-up, the new sprites are applied after the animator's current
        // state length, so the old icon is not swapped while it is still visible.
        if (this.changingToNextPowerUp)
        {
            Invoke("setNewSprites", this.powerUpIconAnim.GetCurrentAnimatorStateInfo(0).length);
        }
        else
        {
            setNewSprites();
        }
        this.changingToNextPowerUp = false;
    }

    private void setNewSprites()
    {
        this.powerUpIconBackground.sprite = this.actualPowerUp.background;
        this.powerUpIconForeground.sprite = this.actualPowerUp.top;
    }


    IEnumerator ExecuteAfterTime(float time)
    {
        float elapsedTime = 0;

        this.powerUpIconFill.fillAmount = 1f;

        // Fill = Lerp(1, 0, elapsed/time); with time 4 and 1 s elapsed, the fill is 0.75.
        // Time.deltaTime is 0 while paused, so the drain halts with the game. time must be
        // positive.
        while (elapsedTime <= time)
        {
            this.powerUpIconFill.fillAmount = Mathf.Lerp(1f, 0f, elapsedTime / time);
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        deactivatePowerUp();
    }

    // Timer
    public void addTimeToTimer(int time)
    {
        timerScript.addTime(time);
    }

    //Generator
    public void increaseGenerationRate()
    {
        generatorScript.increaseJumperGenerationRate();
    }

    public void decreaseGenerationRate()
    {
        generatorScript.decreaseJumperGenerationRate();
    }

    /// <summary>
    /// Frees one slot under the generator's MAXFATBOYS cap; it must run for each fat jumper
    /// removed, or fat jumpers stop spawning.
    /// </summary>
    public void decreaseNumOfFatboys()
    {
        generatorScript.numOfFatboys--;
    }

    // Multiplier

    public void increaseMultiplier()
    {
        // While the multiplier boost is active, pickups neither raise nor reset the multiplier,
        // and the music is left alone.
        if (!multScript.boost)
        {
            multScript.increaseMultiplier();
            boostBarScript.increaseFillSpeed();
            MusicPlayer.Instance.increaseBoostMusicVolume();
        }
    }

    public void resetMultiplier()
    {
        if (!multScript.boost)
        {
            multScript.resetMultiplier();
            MusicPlayer.Instance.resetToDefault();
        }
    }

    // CouchBehavior

    public void activateMultiplierBoost()
    {
        couchScript.enableMultiplierBoost();
        // Spawns the greatText prefab at the fixed world point (0, 1.6, 0).
        Instantiate(greatText, new Vector3(0f, 1.6f, 0f), Quaternion.identity);
    }

    public void deactivateMultiplierBoost()
    {
        couchScript.disableMultiplierBoost();
        MusicPlayer.Instance.resetToDefault();
    }

    // ScoreSigns
    public void createScoreSign(int value, Vector3 position)
    {
        GameObject signPicInstance = Instantiate(this.scoreSign, position, Quaternion.identity) as GameObject;
        // false marks a numeric sign; createWordSign passes true with a random word.
        signPicInstance.GetComponentInChildren<ScoreSignBehaviour>().Initialize(value.ToString(), false);
    }

    public void createWordSign(Vector3 position)
    {
        GameObject signPicInstance = Instantiate(this.scoreSign, position, Quaternion.identity) as GameObject;
        signPicInstance.GetComponentInChildren<ScoreSignBehaviour>().Initialize(this.wordsList[Random.Range(0, wordsList.Count)], true);
    }

    // sound and toggle button
    public void turnOnTheSound()
    {
        // 0 dB leaves the Music and SFX groups at unity gain, while -80 dB in turnOffTheSound
        // effectively mutes them.
        this.mainMixer.SetFloat("Music", 0f);
        this.mainMixer.SetFloat("SFX", 0f);
    }

    public void turnOffTheSound()
    {
        this.mainMixer.SetFloat("Music", -80f);
        this.mainMixer.SetFloat("SFX", -80f);
    }

    public SoundButtonBehaviour.State getAudioStatus()
    {
        return this.audioStatus;
    }

    public void setAudioStatus(SoundButtonBehaviour.State status)
    {
        // Stored both here and in ResetMaster, which Start reads again after the scene reloads.
        this.audioStatus = status;
        ResetMaster.Instance.setCurrentSoundState(status);
    }

}
