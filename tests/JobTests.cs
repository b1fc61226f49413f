/*
 * Plays the game through scripted command strings and checks one player-facing job per test: the
 * splash screen, the countdown, couch movement, jumper spawning and jumping, space bounces,
 * scoring, the multiplier boost, fatboys, removal at the ground and the top, power-ups, pausing,
 * the end of the round, the menus, sound and scenery. Most tests call StartRound first, then act
 * with Do and read scene objects by path to check them. The waits are timed to land just before or
 * just after each change, so changing a duration in the game means changing the matching wait
 * here.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test for each job of the game, played from the start's commands.
/// </summary>
public class JobTests : GameTest
{
    [Fact]
    public void SplashShowsItsLogoThenFadesAndHides()
    {
        // At 4.9 seconds the logo is still fully opaque. At 5.5 seconds the range 0.3 to 0.7
        // allows for fade timing, and by 6.1 seconds the whole splash is deactivated.
        Do("wait 4.9");
        Assert.Equal(1f, Get<Image>("SplashScreen/logo").color.a);
        Do("wait 0.6");
        Assert.InRange(Get<Image>("SplashScreen/logo").color.a, 0.3f, 0.7f);
        Do("wait 0.6");
        Assert.False(Get("SplashScreen").activeSelf);
    }

    [Fact]
    public void StartCountsDownAndBeginsTheRound()
    {
        Do("click MainMenu/Start");
        // Right after the click the menu has stopped showing but is still active. It is only
        // deactivated once the 0.5 second wait has passed.
        Assert.False(Shows("MainMenu"));
        Do("wait 0.5");
        Assert.False(Get("MainMenu").activeSelf);
        Assert.Equal("3", Text("CountDown/number"));
        // Index 2 is the menu music and index 1 is the round music. Starting the round swaps them.
        Assert.False(Music(2).isPlaying);
        Assert.True(Music(1).isPlaying);
        Do("wait 1");
        // The count reads 3 at 0.5 seconds, 2 at 1.5 seconds and GO! at 3.5 seconds. One jumper
        // already exists while the couch is still held.
        Assert.Equal("2", Text("CountDown/number"));
        Do("wait 2");
        Assert.Equal("GO!", Text("CountDown/number"));
        Assert.False(Couch.moving);
        Assert.Equal(1, Count("Jumpers"));
        Do("wait 1.5");
        Assert.False(Get("CountDown").activeSelf);
        // By 5 seconds the countdown is gone, the couch and the timer run together, and the boost
        // bar starts about half full.
        Assert.True(Couch.moving && Get<Timer>("GameHud/Time").timerRunning);
        Assert.InRange(Fill("BoostBar/Fluid"), 0.4f, 0.6f);
    }

    [Fact]
    public void ArrowsMoveTheCouchAndShiftTheBackground()
    {
        StartRound();
        Vector3 front = Get("cityBackground/landscapeFront").transform.localPosition;
        Vector3 back = Get("cityBackground/landscapeBack").transform.localPosition;
        Do("hold right 1");
        // One second held to the right puts the couch at x = 2 to two decimals. The 0.5 second
        // hold to the left then brings it back to 1, which is consistent with a speed of about 2
        // units per second.
        Assert.Equal(2f, Get("CouchSet").transform.position.x, 2);
        Assert.True(Shows("CouchSet/guyLeft", "walk") && Shows("CouchSet/guyRight", "walk"));
        // The two landscape layers move in opposite directions: the front one moves left and the
        // back one moves right as the couch goes right.
        Assert.True(Get("cityBackground/landscapeFront").transform.localPosition.x < front.x);
        Assert.True(Get("cityBackground/landscapeBack").transform.localPosition.x > back.x);
        Do("wait 0.1", "hold left 0.5");
        Assert.Equal(1f, Get("CouchSet").transform.position.x, 2);
        Do("wait 0.1");
        // About 0.1 seconds after the key is released, the walking animation has stopped.
        Assert.False(Shows("CouchSet/guyLeft", "walk"));
    }

    [Fact]
    public void JumpersSpawnAtThePlacesAndRunTowardTheEdge()
    {
        StartRound();
        string jumper = NextJumper();
        Vector3 at = Get(jumper).transform.position;
        bool atPlace = false;
        // Positions are compared by their printed strings, so differences smaller than the printed
        // precision still count as a match with a spawn place.
        foreach (Transform place in Get("Generators").transform) atPlace |= place.position.ToString() == at.ToString();
        Assert.True(atPlace);
        Do("wait 0.5");
        bool left = Get<JumperBehaviour>(jumper).startingPosition == Globals.jumperStartPos.LEFT;
        // A jumper from the left moves at +0.52 and faces +1. One from the right mirrors both, so
        // each heads across the scene.
        Assert.Equal(left ? 0.52f : -0.52f, Get<Rigidbody2D>(jumper).velocity.x, 3);
        Assert.Equal(left ? 1f : -1f, Get(jumper).transform.localScale.x);
    }

    [Fact]
    public void JumpersJumpOnceAtATriggerAndFallThroughTheRoof()
    {
        StartRound();
        string jumper = NextJumper();
        Do("contact " + jumper + "/footCollider JumpTriggers/left");
        JumperBehaviour behaviour = Get<JumperBehaviour>(jumper);
        Assert.True(behaviour.jumping);
        // The first contact with a jump trigger starts the jump, hides child 0, swaps the collider
        // material to bounce, plays a sound and stops collisions with both roofs.
        Assert.False(Get(jumper).transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal("bounce", Get<BoxCollider2D>(jumper).sharedMaterial.name);
        Assert.True(Get<AudioSource>(jumper).isPlaying);
        BoxCollider2D body = Get<BoxCollider2D>(jumper);
        Assert.True(Physics2D.GetIgnoreCollision(Get<BoxCollider2D>("roofLeft"), body));
        Assert.True(Physics2D.GetIgnoreCollision(Get<BoxCollider2D>("roofRight"), body));
        Do("contact " + jumper + "/footCollider JumpTriggers/right");
        // A second trigger touched in the same jump does not fire the jump animation again, so the
        // count stays at 1.
        Assert.Equal(1, Triggered(jumper, "jump"));
    }

    [Fact]
    public void SpaceBouncesEveryJumperOnTheCouch()
    {
        StartRound();
        FillBar();
        string first = NextJumper(), second = NextJumper();
        Land(first);
        Land(second);
        Timer timer = Get<Timer>("GameHud/Time");
        // The timer is flattened to seconds so the bonus can be read as a difference. For example,
        // 0:57 before and 0:59 after gives 2.
        int seconds = timer.timeMinutes * 60 + timer.timeSeconds;
        Do("press space");
        Assert.InRange(timer.timeMinutes * 60 + timer.timeSeconds - seconds, 1, 2);
        Assert.True(Get<JumperBehaviour>(first).headingToSpace && Get<JumperBehaviour>(second).headingToSpace);
        Assert.True(Get(first + "/burning").activeSelf);
        Assert.True(Get<Rigidbody2D>(first).velocity.y > 40f);
        // With two jumpers landed, the multiplier reads 2 and the spawn delay becomes 1.8. One
        // score sign appears and the bar empties.
        Assert.Equal("2", Text("GameHud/Multiplier/RegularText/MultText"));
        Assert.Equal(1.8f, Generator.jumperGenerationDelay, 3);
        Assert.Equal(1, Count("ScoreSigns"));
        Assert.Equal(0f, Fill("BoostBar/Fluid"));
        Do("wait 0.1");
        // Within 0.1 seconds the camera has left its resting position (0, 0, -10), and the bar has
        // begun to refill.
        Assert.NotEqual(new Vector3(0f, 0f, -10f).ToString(), Get("Main Camera").transform.position.ToString());
        Assert.True(Fill("BoostBar/Fluid") > 0f);
    }

    [Fact]
    public void JumpersLeavingTheCouchScore()
    {
        StartRound();
        FillBar();
        string jumper = NextJumper();
        Land(jumper);
        Do("end " + jumper + " CouchSet/zone");
        // A jumper that leaves the couch zone without being bounced scores 5.
        Assert.Equal("5", Text("GameHud/ScoreVal"));
        string bounced = NextJumper();
        Land(bounced);
        Do("press space", "end " + bounced + " CouchSet/zone");
        Assert.Equal("15", Text("GameHud/ScoreVal"));
        // A bounced jumper adds 10, which is shown on its own sign, so the total goes from 5 to
        // 15.
        Assert.Equal("10", Text("ScoreSigns/1/value"));
        Get<Score>("GameHud/ScoreVal").addScore(9985);
        // Adding 9985 takes the score to 10000, and the score text shrinks to size 40.
        Assert.Equal(40, Get<Text>("GameHud/ScoreVal").fontSize);
    }

    [Fact]
    public void MultiplierDrainsAndBoostsAtTen()
    {
        StartRound();
        GameRunner.Instance.increaseMultiplier();
        Do("wait 1");
        GameRunner.Instance.increaseMultiplier();
        Do("wait 1.5");
        // The second increase at 1 second keeps the value at 2 through 2.5 seconds. By 3.6
        // seconds, 2.6 seconds after the last increase, it has drained to 0.
        Assert.Equal("2", Text("GameHud/Multiplier/RegularText/MultText"));
        Do("wait 1.1");
        Assert.Equal("0", Text("GameHud/Multiplier/RegularText/MultText"));
        // Ten increases reach the boost: boost text, a full bar, boost music at full volume and a
        // greatText instance.
        for (int i = 0; i < 10; i++) GameRunner.Instance.increaseMultiplier();
        Assert.True(Get("GameHud/Multiplier/BoostText").activeSelf);
        Assert.Equal(1f, Fill("BoostBar/Fluid"));
        Assert.Equal(1f, Music(0).volume, 3);
        Assert.NotNull(Get("greatText(Clone)"));
        Do("wait 10.7");
        // 10.7 seconds later the boost is over, its music is silent and the regular text is back
        // at 0.
        Assert.False(Get<Multiplier>("GameHud/Multiplier").boost);
        Assert.Equal(0f, Music(0).volume);
        Assert.True(Get("GameHud/Multiplier/RegularText").activeSelf);
        Assert.Equal("0", Text("GameHud/Multiplier/RegularText/MultText"));
    }

    [Fact]
    public void FatboyBreaksTheCouchForTwoSeconds()
    {
        StartRound();
        string fatboy = NextJumper(true);
        int jumpers = Count("Jumpers");
        JumpOff(fatboy);
        // A fatboy hitting the couch breaks it. The couch stops, the round music stops, the bar
        // empties, the catch zone is disabled and the fatboy count drops to 0.
        Do("contact CouchSet/couch " + fatboy);
        Assert.True(Shows("CouchSet/couch", "broken"));
        Assert.False(Couch.moving);
        Assert.False(Music(1).isPlaying);
        Assert.Equal(0f, Fill("BoostBar/Fluid"));
        Assert.False(Get<BoxCollider2D>("CouchSet/zone").enabled);
        Assert.Equal(0, Generator.numOfFatboys);
        Do("wait 0.1");
        Assert.NotNull(Get("explosion(Clone)"));
        // 0.1 seconds later an explosion exists and that fatboy has been removed from the jumpers.
        Assert.Equal(jumpers - 1, Count("Jumpers"));
        Do("wait 2");
        Assert.False(Shows("CouchSet/couch", "broken"));
        // After 2 seconds the couch is whole again: it moves, the music plays and the zone is back
        // on.
        Assert.True(Couch.moving && Music(1).isPlaying && Get<BoxCollider2D>("CouchSet/zone").enabled);
        Do("press space");
        // Pressing space after the recovery fires no spaceBounce on the couch.
        Assert.Equal(0, Triggered("CouchSet/couch", "spaceBounce"));
    }

    [Fact]
    public void GroundAndTopRemoveJumpers()
    {
        StartRound();
        FillBar();
        string path = NextJumper();
        GameObject jumper = Get(path);
        JumpOff(path);
        // The 0.02 second wait lets the removal finish before the reference is checked.
        Do("contact " + path + " ground", "wait 0.02");
        // Unity's equality reports a destroyed object as null, so the reference kept from before
        // the contact compares equal to null once it is removed.
        Assert.True(jumper == null);
        Assert.NotNull(Get("bloodStain(Clone)"));
        Assert.False(Get<ParticleSystem>("sparkling").emission.enabled);
        string bounced = NextJumper();
        GameObject body = Get(bounced);
        Land(bounced);
        Do("contact " + bounced + " JumperDestroyer", "wait 0.02");
        // A jumper resting on the couch survives JumperDestroyer. Only after space sends it upward
        // does the same contact remove it.
        Assert.True(body != null);
        Do("press space", "contact " + bounced + " JumperDestroyer", "wait 0.02");
        Assert.True(body == null);
    }

    [Fact]
    public void PowerUpsDropAndAreCaught()
    {
        StartRound();
        Do("wait 14.1");
        // By 14.1 seconds into the round exactly one power-up has dropped, somewhere between x =
        // -8.9 and 8.9.
        Assert.Equal(1, Count("PowerUps"));
        Assert.InRange(Get("PowerUps/0").transform.position.x, -8.9f, 8.9f);
        PowerUpBase powerUp = Get<PowerUpBase>("PowerUps/0");
        Do("contact CouchSet/couch PowerUps/0");
        // Catching a power-up shows its icon on the pickup indicator and deactivates the power-up.
        Assert.Equal(powerUp.icon, Get<SpriteRenderer>("pickupIndicator(Clone)").sprite);
        Assert.False(powerUp.gameObject.activeSelf);
        string path = DropPowerUp(0);
        GameObject missed = Get(path);
        Do("contact " + path + " PowerUpDestroyer", "wait 0.02");
        // A missed power-up that reaches PowerUpDestroyer is removed, and its particle emission is
        // switched off.
        Assert.True(missed == null);
        Assert.False(Get<ParticleSystem>("particles").emission.enabled);
    }

    [Fact]
    public void EscapePausesAndResumes()
    {
        StartRound();
        Do("press Escape");
        // Escape freezes time at scale 0, shows the pause menu and pauses the round music.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Get("PauseMenu").activeSelf && Shows("PauseMenu"));
        Assert.False(Music(1).isPlaying);
        Do("wait 3");
        // Three seconds pass while paused, yet the seconds still read 00, so the timer did not
        // advance.
        Assert.Equal("00", Text("GameHud/Time/dec"));
        Do("press Escape");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Music(1).isPlaying && Couch.moving);
        // The Resume button restores time just as a second Escape does, and it hides the pause
        // menu.
        Do("wait 0.7", "press Escape", "click PauseMenu/Resume", "wait 0.7");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Get("PauseMenu").activeSelf);
    }

    [Fact]
    public void TheRoundEndsWhenTheTimerRunsOut()
    {
        StartRound();
        FillBar();
        string jumper = NextJumper();
        Land(jumper);
        Do("end " + jumper + " CouchSet/zone");
        Do("wait 57");
        // The score is made before the long waits. After 57 seconds the game-over menu is not up
        // yet; 2.1 seconds later it is.
        Assert.False(Get("GameOverMenu").activeSelf);
        Do("wait 2.1");
        Assert.True(Get("GameOverMenu").activeSelf);
        Assert.Equal("5", Text("GameOverMenu/ScoreBar/scoreVal"));
        Assert.False(Music(1).isPlaying);
        Do("hold right 1");
        // After game over, holding right no longer moves the couch from x = 0.
        Assert.Equal(0f, Get("CouchSet").transform.position.x);
    }

    [Fact]
    public void MenuButtonsReturnToTheMainMenu()
    {
        StartRound();
        Do("wait 12", "press Escape", "click PauseMenu/Menu", "wait 0.6");
        // Leaving through the pause menu clears all jumpers and power-ups and brings back the main
        // menu and its music.
        Assert.Equal(0, Count("Jumpers"));
        Assert.Equal(0, Count("PowerUps"));
        Assert.True(Get("MainMenu").activeSelf && Shows("MainMenu"));
        Assert.True(Music(2).isPlaying);
        Assert.False(Music(1).isPlaying);
        Do("wait 5");
        // Five more seconds spawn nothing, so generation has stopped.
        Assert.Equal(0, Count("Jumpers"));
    }

    [Fact]
    public void PlayingAgainReloadsStraightIntoARound()
    {
        StartRound();
        Do("wait 61.2", "click GameOverMenu/PlayAgain", "wait 0.02");
        Assert.False(Get("MainMenu").activeSelf);
        Assert.False(Get("SplashScreen").activeSelf);
        // Play again skips the splash and the main menu and resets the timer to one minute. The
        // countdown then restarts, and the couch moves by 4.5 seconds.
        Assert.Equal("1", Text("GameHud/Time/num"));
        Do("wait 0.5");
        Assert.Equal("3", Text("CountDown/number"));
        Do("wait 4");
        Assert.True(Couch.moving);
    }

    [Fact]
    public void InfoAndAboutOpenAndClose()
    {
        Do("click MainMenu/Info");
        // Each menu is active and showing once opened, and it is deactivated 0.5 seconds after
        // Back.
        Assert.True(Get("InfoMenu").activeSelf && Shows("InfoMenu"));
        Do("click InfoMenu/Back", "wait 0.5");
        Assert.False(Get("InfoMenu").activeSelf);
        Do("click MainMenu/About");
        Assert.True(Get("AboutMenu").activeSelf && Shows("AboutMenu"));
        Do("click AboutMenu/Back", "wait 0.5");
        Assert.False(Get("AboutMenu").activeSelf);
    }

    [Fact]
    public void SoundButtonsMuteAndRestore()
    {
        Do("click MainMenu/SoundToggle");
        // Muting sets both mixer groups to -80 dB and shows the soundOff sprite.
        Assert.Equal(-80f, Mixer("Music"));
        Assert.Equal(-80f, Mixer("SFX"));
        Assert.Equal("soundOff", Get<Image>("MainMenu/SoundToggle/Background").sprite.name);
        StartRound();
        Do("press Escape");
        // The muted state carries into the pause menu's toggle and survives a Restart.
        Assert.Equal("soundOff", Get<Image>("PauseMenu/SoundToggle/Background").sprite.name);
        Do("click PauseMenu/Restart", "wait 0.1");
        Assert.Equal(-80f, Mixer("Music"));
        Do("wait 4.5", "press Escape");
        Assert.Equal("soundOff", Get<Image>("PauseMenu/SoundToggle/Background").sprite.name);
        Do("click PauseMenu/SoundToggle");
        // Toggling from the pause menu brings both groups back to 0 dB and shows the soundOn
        // sprite.
        Assert.Equal(0f, Mixer("Music"));
        Assert.Equal(0f, Mixer("SFX"));
        Assert.Equal("soundOn", Get<Image>("PauseMenu/SoundToggle/Background").sprite.name);
    }

    [Fact]
    public void LinkOpensThePageAndQuitEnds()
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        // Console output is captured while the link is clicked. It is restored before the assert,
        // so a failure still reaches the real console.
        Console.SetOut(output);
        Do("click MainMenu/About", "click AboutMenu/Link");
        Console.SetOut(console);
        // The check is only that the captured text reports a page being opened.
        Assert.Contains("Opening http://", output.ToString());
        bool quit = false;
        Action onQuit = () => quit = true;
        // The handler is removed right after the click, so it cannot stay attached to later tests.
        Application.quitting += onQuit;
        Do("click MainMenu/Quit");
        Application.quitting -= onQuit;
        Assert.True(quit);
    }

    [Fact]
    public void SceneryDriftsPassesAndSettles()
    {
        float clouds = Get("clouds/clouds1").transform.position.x;
        float loopStart = Get("clouds/clouds2").transform.position.x;
        Do("wait 10.1");
        // In 10.1 seconds the first cloud layer moves 5.05 to the left, about 0.5 units per
        // second. Both trains have started.
        Assert.Equal(clouds - 5.05f, Get("clouds/clouds1").transform.position.x, 2);
        Assert.True(Triggered("cityBackground/trainTop", "start") > 0 && Triggered("cityBackground/trainBottom", "start") > 0);
        Do("contact clouds/clouds1 clouds");
        // Touching the clouds trigger wraps the first layer back to where the second started, to
        // one decimal.
        Assert.Equal(loopStart, Get("clouds/clouds1").transform.position.x, 1);
        Get<CameraShake>("Main Camera").enableShaking();
        Do("wait 0.1");
        Assert.NotEqual(0f, Get("Main Camera").transform.position.x);
        Do("wait 1");
        // A shake moves the camera within 0.1 seconds. After one more second it rests again at (0,
        // 0, -10), compared through the printed string.
        Assert.Equal(new Vector3(0f, 0f, -10f).ToString(), Get("Main Camera").transform.position.ToString());
        UnityEngine.Object.Instantiate(GameRunner.Instance.greatText, Vector3.zero, Quaternion.identity);
        Do("wait 2.1");
        // A greatText instance is gone after 2.1 seconds, so looking it up throws
        // ArgumentException.
        Assert.Throws<ArgumentException>(() => Get("greatText(Clone)"));
    }
}
