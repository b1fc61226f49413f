/*
 * Checks the rules under the jobs: the bounds of the spawn delay, the first jumper and the fatboy
 * cap, each kind of jump trigger, how space interacts with the multiplier, the boost and unlimited
 * power, each power-up's effect and duration, the timer's minute carry, the background's borders,
 * pausing during the countdown, the game-over menu and the sound toggle's fallback. Three helpers
 * read the couch's x, catch a power-up of a given kind, and measure a half-second step, so speed
 * effects can be compared with a normal step of about 1.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules, branches and edges that the jobs rest on.
/// </summary>
public class RuleTests : GameTest
{
    private float couchX { get { return Get("CouchSet").transform.position.x; } }

    /// <summary>
    /// The power-up of the given kind is dropped and made to touch the couch at once, so its effect
    /// starts immediately.
    /// </summary>
    private void Catch(int kind) { Do("contact CouchSet/couch " + DropPowerUp(kind)); }

    // How far the couch goes in half a second to the right.
    private float Step()
    {
        float x = couchX;
        // The short wait lets the last movement settle before x is read. At normal speed the step
        // is about 1, reversed controls give about -1 and the speed power-up gives about 2.
        Do("hold right 0.5", "wait 0.02");
        return couchX - x;
    }

    [Fact]
    public void SpawnDelayStaysWithinItsBounds()
    {
        StartRound();
        Generator.jumperGenerationDelay = 0.25f;
        GameRunner.Instance.increaseGenerationRate();
        // The spawn delay has a floor of 0.2: lowering from 0.25 stops there, and lowering again
        // keeps it.
        Assert.Equal(0.2f, Generator.jumperGenerationDelay);
        GameRunner.Instance.increaseGenerationRate();
        Assert.Equal(0.2f, Generator.jumperGenerationDelay);
        Generator.jumperGenerationDelay = 1.9f;
        GameRunner.Instance.decreaseGenerationRate();
        // The delay has a ceiling of 2: raising from 1.9 stops at 2.
        Assert.Equal(2f, Generator.jumperGenerationDelay);
    }

    [Fact]
    public void TheFirstJumperIsNeitherAFatboyNorInsideTheScene()
    {
        for (int seed = 1; seed <= 20; seed++)
        {
            // Each seed builds a fresh game driven with Execute. Fatboys are forced to probability
            // 1, yet the first jumper is still regular, starts away from both spawn places and has
            // its collider off.
            Game g = new Game(seed);
            g.Find("Generators").GetComponent<GeneratorMaster>().fatboyProbability = 1f;
            g.Execute("click MainMenu/Start");
            g.Execute("wait 2.5");
            GameObject first = g.Find("Jumpers/0");
            Assert.Equal(JumperBehaviour.JumperType.REGULAR, first.GetComponent<JumperBehaviour>().type);
            Assert.NotEqual(g.Find("Generators/place1").transform.position.ToString(), first.transform.position.ToString());
            Assert.NotEqual(g.Find("Generators/place2").transform.position.ToString(), first.transform.position.ToString());
            Assert.False(first.GetComponent<BoxCollider2D>().enabled);
        }
    }

    [Fact]
    public void AtMostThreeFatboysLiveAtOnce()
    {
        StartRound();
        for (int i = 0; i < 4; i++) NextJumper(true);
        // Four fatboy requests give only 3 fatboys. The fourth jumper is regular.
        Assert.Equal(3, Generator.numOfFatboys);
        Assert.Equal(JumperBehaviour.JumperType.REGULAR, Get<JumperBehaviour>("Jumpers/" + (Count("Jumpers") - 1)).type);
        string fatboy = "Jumpers/" + (Count("Jumpers") - 2);
        JumpOff(fatboy);
        Do("contact " + fatboy + " ground", "wait 0.02");
        // Removing one fatboy at the ground lowers the count to 2, and the next fatboy request
        // gives a fatboy again.
        Assert.Equal(2, Generator.numOfFatboys);
        Assert.Equal(JumperBehaviour.JumperType.FATBOY, Get<JumperBehaviour>(NextJumper(true)).type);
    }

    [Fact]
    public void JumpTriggersOfEachKind()
    {
        StartRound();
        string jumper = NextJumper();
        bool left = Get<JumperBehaviour>(jumper).startingPosition == Globals.jumperStartPos.LEFT;
        // The middle trigger on the far side does not start a jump. Only the one on the jumper's
        // own side does.
        Do("contact " + jumper + "/footCollider JumpTriggers/" + (left ? "middleRight" : "middleLeft"));
        Assert.False(Get<JumperBehaviour>(jumper).jumping);
        Do("contact " + jumper + "/footCollider JumpTriggers/" + (left ? "middleLeft" : "middleRight"), "wait 0.4");
        Assert.True(Get<JumperBehaviour>(jumper).jumping);
        Assert.NotEqual("Foreground", Get<SpriteRenderer>(jumper).sortingLayerName);
        Do("wait 0.1");
        // After a jump from a middle trigger, the jumper reaches the Foreground sorting layer
        // between 0.4 and 0.5 seconds.
        Assert.Equal("Foreground", Get<SpriteRenderer>(jumper).sortingLayerName);
        string other = NextJumper();
        Do("wait 0.02", "contact " + other + "/footCollider JumpTriggers/rightDown");
        Assert.Equal("Foreground", Get<SpriteRenderer>(other).sortingLayerName);
        // A rightDown trigger puts the jumper in the foreground at once, but its body collider
        // stays off until its edge collider leaves roofRight. After that the body collider is on
        // and the edge collider is hidden.
        Assert.False(Get<BoxCollider2D>(other).enabled);
        Do("end " + other + "/edgeCollider roofRight");
        Assert.True(Get<BoxCollider2D>(other).enabled);
        Assert.False(Get(other + "/edgeCollider").activeSelf);
    }

    [Fact]
    public void SpaceWithNobodyOnTheCouchResetsTheMultiplier()
    {
        StartRound();
        FillBar();
        GameRunner.Instance.increaseMultiplier();
        GameRunner.Instance.increaseMultiplier();
        Do("press space");
        // Space with nobody on the couch still empties the bar, and the multiplier falls to 0
        // within 0.6 seconds.
        Assert.Equal(0f, Fill("BoostBar/Fluid"));
        Do("wait 0.6");
        Assert.Equal("0", Text("GameHud/Multiplier/RegularText/MultText"));
    }

    [Fact]
    public void TheBoostIsNeitherRaisedNorResetByBounces()
    {
        StartRound();
        for (int i = 0; i < 11; i++) GameRunner.Instance.increaseMultiplier();
        Do("press space");
        // Eleven increases stop at 10. During the boost, space leaves both the value and the full
        // bar untouched.
        Assert.Equal(10, Get<Multiplier>("GameHud/Multiplier").currentValue);
        Assert.Equal(1f, Fill("BoostBar/Fluid"));
    }

    [Fact]
    public void UnlimitedPowerIsSharedByThePowerUpAndTheBoost()
    {
        StartRound();
        Catch(5);
        for (int i = 0; i < 10; i++) GameRunner.Instance.increaseMultiplier();
        Do("wait 8.1", "press space");
        // With unlimited power caught first, the bar is still full 8.1 seconds into the boost and
        // starts to drop 2 seconds later.
        Assert.Equal(1f, Fill("BoostBar/Fluid"));
        Do("wait 2");
        Assert.True(Fill("BoostBar/Fluid") < 1f);
        for (int i = 0; i < 10; i++) GameRunner.Instance.increaseMultiplier();
        Do("wait 5");
        Catch(5);
        Do("wait 5.1", "press space");
        // Unlimited power caught 5 seconds into a second boost keeps the bar full at 10.1 seconds,
        // and it drops within 3 seconds after that.
        Assert.Equal(1f, Fill("BoostBar/Fluid"));
        Do("wait 3");
        Assert.True(Fill("BoostBar/Fluid") < 1f);
        int bounces = Triggered("CouchSet/couch", "spaceBounce");
        Do("press space");
        // Once the bar has started to drop, another press fires no spaceBounce.
        Assert.Equal(bounces, Triggered("CouchSet/couch", "spaceBounce"));
    }

    [Fact]
    public void AFatboyBouncesOffTheCouchWithUnlimitedPower()
    {
        StartRound();
        Catch(5);
        string fatboy = NextJumper(true);
        Land(fatboy);
        Do("contact CouchSet/couch " + fatboy);
        // Under unlimited power a fatboy bounces off the couch instead of breaking it. Space then
        // sends it upward, and its sign shows a word from wordsList.
        Assert.False(Shows("CouchSet/couch", "broken"));
        Assert.Equal(1, Triggered("CouchSet/couch", "bounce"));
        Do("press space");
        Assert.True(Get<JumperBehaviour>(fatboy).headingToSpace);
        Assert.Contains(Text("ScoreSigns/0/value"), GameRunner.Instance.wordsList);
    }

    [Fact]
    public void EachPowerUpAppliesItsEffectUntilItsTimeIsUp()
    {
        StartRound();
        Catch(0);
        // Kind 0 adds 5 seconds, taking 1:00 to 1:05, and shows no power-up icon.
        Assert.Equal("1", Text("GameHud/Time/num"));
        Assert.Equal("05", Text("GameHud/Time/dec"));
        Assert.False(Shows("UI/PowerUpIcon"));
        Catch(1);
        // Kind 1 reverses the controls for less than 7.5 seconds.
        Assert.Equal(-1f, Step(), 1);
        Do("wait 7.5");
        Assert.Equal(1f, Step(), 1);
        Catch(2);
        Do("wait 0.6");
        // Kinds 2 and 3 scale the couch to 1.5 and 0.5 after a 0.6 second change. Within 8 seconds
        // it is back at 1.
        Assert.Equal(1.5f, Get("CouchSet/couch").transform.localScale.x, 2);
        Do("wait 8");
        Assert.Equal(1f, Get("CouchSet/couch").transform.localScale.x, 2);
        Catch(3);
        Do("wait 0.6");
        Assert.Equal(0.5f, Get("CouchSet/couch").transform.localScale.x, 2);
        Do("wait 8");
        Assert.Equal(1f, Get("CouchSet/couch").transform.localScale.x, 2);
        Catch(4);
        // Kind 4 doubles the step for less than 7.5 seconds.
        Assert.Equal(2f, Step(), 1);
        Do("wait 7.5");
        Assert.Equal(1f, Step(), 1);
    }

    [Fact]
    public void APowerUpOfTheSameKindRestartsItsTimeAndAnotherReplacesIt()
    {
        StartRound();
        Catch(4);
        Do("wait 4");
        Catch(4);
        Do("wait 0.02");
        Assert.True(Fill("UI/PowerUpIcon/mask/Fluid") > 0.95f);
        Do("wait 5");
        // The second catch at 4 seconds refills the icon. Nine seconds after the first catch the
        // speed is still doubled, so the time restarted.
        Assert.Equal(2f, Step(), 1);
        Catch(1);
        Assert.Equal(-1f, Step(), 1);
        // A different kind replaces the active one at once: the controls reverse and its
        // background sprite shows.
        Assert.Equal("controlsReverseBackground", Get<Image>("UI/PowerUpIcon/background").sprite.name);
    }

    [Fact]
    public void AddedTimeCarriesIntoTheMinute()
    {
        StartRound();
        Do("wait 2.1");
        Assert.Equal("58", Text("GameHud/Time/dec"));
        GameRunner.Instance.addTimeToTimer(5);
        // 0:58 plus 5 seconds is 63 seconds, so the minute carries over and the timer reads 1:03.
        Assert.Equal("1", Text("GameHud/Time/num"));
        Assert.Equal("03", Text("GameHud/Time/dec"));
    }

    [Fact]
    public void TheBackgroundStopsAtItsBorders()
    {
        StartRound();
        Do("hold right 16");
        // Long holds pin the layers exactly at their borders: front between -1.8 and -1, back
        // between 0.3 and -0.3.
        Assert.Equal(-1.8f, Get("cityBackground/landscapeFront").transform.localPosition.x);
        Assert.Equal(0.3f, Get("cityBackground/landscapeBack").transform.localPosition.x);
        Do("hold left 40");
        Assert.Equal(-1f, Get("cityBackground/landscapeFront").transform.localPosition.x);
        Assert.Equal(-0.3f, Get("cityBackground/landscapeBack").transform.localPosition.x);
    }

    [Fact]
    public void PausingDuringTheCountdownKeepsTheCouchStill()
    {
        Do("click MainMenu/Start", "wait 1.5", "press Escape", "press Escape");
        // Pausing and resuming 1.5 seconds into the countdown does not release the couch early. It
        // moves once the countdown is over.
        Assert.False(Couch.moving);
        Do("wait 3");
        Assert.True(Couch.moving);
    }

    [Fact]
    public void GameOverMenuReturnsToTheMainMenu()
    {
        StartRound();
        Do("wait 61.2", "click GameOverMenu/Menu", "wait 0.6");
        // The game-over Menu button hides that menu, shows the main menu with its music and leaves
        // no jumpers.
        Assert.False(Shows("GameOverMenu"));
        Assert.True(Get("MainMenu").activeSelf && Shows("MainMenu"));
        Assert.True(Music(2).isPlaying);
        Assert.Equal(0, Count("Jumpers"));
    }

    [Fact]
    public void AnUndefinedSoundStateTurnsTheSoundOn()
    {
        Do("click MainMenu/SoundToggle");
        Get<SoundButtonBehaviour>("MainMenu/SoundToggle").status = SoundButtonBehaviour.State.UNDEFINED;
        // From the UNDEFINED state a click turns the sound on: 0 dB and the soundOn sprite.
        Do("click MainMenu/SoundToggle");
        Assert.Equal(0f, Mixer("Music"));
        Assert.Equal("soundOn", Get<Image>("MainMenu/SoundToggle/Background").sprite.name);
    }
}
