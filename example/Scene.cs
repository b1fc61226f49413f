using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// The host's part: the game's scene, built in code with every object, component and inspector
/// value that the scripts look up, and the prefabs they copy. Art and sounds are blank
/// placeholders that carry only a name.
/// </summary>
public class Scene
{
    // Assets outlive a scene load, as in the engine.
    public readonly AudioMixer mixer = new AudioMixer();
    private readonly PhysicsMaterial2D bounceMaterial = new PhysicsMaterial2D { name = "bounce" };
    private readonly Sprite soundOn = art("soundOn");
    private readonly Sprite soundOff = art("soundOff");

    public Scene()
    {
        mixer.SetFloat("Music", 0f);
        mixer.SetFloat("SFX", 0f);
    }

    public void Build()
    {
        GameObject camera = obj("Main Camera", null, 0f, 0f, "MainCamera");
        camera.transform.localPosition = new Vector3(0f, 0f, -10f);
        add<Camera>(camera);
        add<CameraShake>(camera);
        add<ResetMaster>(obj("ResetMaster"));
        GameObject music = obj("MusicPlayer");
        sound(music, "boostMusic").volume = 0f;
        sound(music, "gameMusic");
        sound(music, "menuMusic").playOnAwake = true;
        add<MusicPlayer>(music);

        GameObject powerUpIcon = obj("PowerUpIcon", obj("UI"));
        add<Animator>(powerUpIcon).SetBool("showing", false);
        image(powerUpIcon, "background", null);
        image(powerUpIcon, "top", null);
        image(obj("mask", powerUpIcon), "Fluid", null).fillAmount = 0f;

        GameObject hud = obj("GameHud");
        Timer timer = add<Timer>(obj("Time", hud));
        timer.timeSignNum = text(timer.gameObject, "num", "1");
        timer.timeSignDec = text(timer.gameObject, "dec", "00");
        GameObject multiplier = obj("Multiplier", hud);
        add<Animator>(multiplier).SetBool("showing", false);
        image(obj("mask", multiplier), "Fluid", null).fillAmount = 0f;
        text(obj("RegularText", multiplier), "MultText", "0");
        text(multiplier, "BoostText", "BOOST").gameObject.SetActive(false);
        add<Multiplier>(multiplier);
        Text score = text(hud, "ScoreVal", "0");
        score.fontSize = 50;
        add<Score>(score.gameObject);

        GameObject boostBar = obj("BoostBar");
        add<Animator>(boostBar);
        AudioSource barSound = sound(boostBar, "boostBarFull");
        barSound.volume = 0f;
        barSound.playOnAwake = true;
        image(boostBar, "Fluid", null).fillAmount = 0f;
        add<BoostBarBehaviour>(boostBar);
        add<Animator>(text(null, "TextSpace", "PRESS SPACE").gameObject);
        GameObject countDown = obj("CountDown");
        text(countDown, "number", "3");
        add<CountDown>(countDown);
        obj("ScoreSigns");
        GameObject jumpers = obj("Jumpers");
        GameObject powerUps = obj("PowerUps");

        GameObject city = obj("cityBackground");
        add<Animator>(obj("trainTop", city));
        add<Animator>(obj("trainBottom", city));
        BackgroundMover mover = add<BackgroundMover>(city);
        mover.landscapeFront = picture(obj("landscapeFront", city, -1.4f, -1f));
        mover.landscapeBack = picture(obj("landscapeBack", city, 0f, 0f));
        add<CityBackgroundBehaviour>(city);
        GameObject clouds = obj("clouds", null, -20f, 3.5f);
        box(clouds, true);
        box(picture(obj("clouds1", clouds, 20f, 0f, "Clouds")), false);
        box(picture(obj("clouds2", clouds, 40f, 0f, "Clouds")), false);
        add<CloudsBehaviour>(clouds);

        BoxCollider2D roofLeft = box(obj("roofLeft", null, -6f, 1.5f, "TopCollider"), false);
        BoxCollider2D roofRight = box(obj("roofRight", null, 6f, 1.5f, "TopCollider"), false);
        GameObject triggers = obj("JumpTriggers");
        add<JumpTrigger>(box(obj("left", triggers, -2.5f, 2f), true).gameObject);
        add<JumpTrigger>(box(obj("right", triggers, 2.5f, 2f), true).gameObject);
        add<JumpTriggerMiddle>(box(obj("middleLeft", triggers, -1f, 2f), true).gameObject).reactToStartPos = Globals.jumperStartPos.LEFT;
        add<JumpTriggerMiddle>(box(obj("middleRight", triggers, 1f, 2f), true).gameObject).reactToStartPos = Globals.jumperStartPos.RIGHT;
        add<JumpTriggerRightDown>(box(obj("rightDown", triggers, 3f, 0f), true).gameObject);
        GameObject ground = obj("ground", null, 0f, -4.8f);
        box(ground, false);
        add<GroundBehaviour>(ground).bloodStain = prefab("bloodStain");
        add<JumperDestroyer>(box(obj("JumperDestroyer", null, 0f, 8f), true).gameObject);
        add<PowerUpDestroyer>(box(obj("PowerUpDestroyer", null, 0f, -7f), true).gameObject);

        GameObject couchSet = obj("CouchSet", null, 0f, -3.6f);
        add<Rigidbody2D>(couchSet);
        add<Animator>(obj("guyLeft", couchSet, -4.95f, 0.2f));
        add<Animator>(obj("guyRight", couchSet, 4.95f, 0.2f));
        GameObject couch = obj("couch", couchSet, -1f, 0f);
        add<Animator>(couch);
        foreach (string clip in new[] { "bounce", "spaceBounce", "emptyBounce", "crash" }) sound(couch, clip);
        box(couch, false);
        box(obj("zone", couchSet, 0f, 1f), true);
        add<CouchBehaviour>(couchSet).explosionInstance = effect("explosion", 1f);

        GameObject generators = obj("Generators");
        float[,] places = { { -10f, 2.5f }, { -4f, 2.5f }, { 4f, 2.5f }, { 10f, 2.5f }, { 10f, 3.5f } };
        for (int i = 0; i < 5; i++)
        {
            add<GeneratorPlaceInfo>(obj("place" + i, generators, places[i, 0], places[i, 1])).startPos =
                i < 2 ? Globals.jumperStartPos.LEFT : Globals.jumperStartPos.RIGHT;
        }
        GeneratorMaster generator = add<GeneratorMaster>(generators);
        generator.regularJumper1 = jumper("jumper1", JumperBehaviour.JumperType.REGULAR);
        generator.regularJumper2 = jumper("jumper2", JumperBehaviour.JumperType.REGULAR);
        generator.regularJumper3 = jumper("jumper3", JumperBehaviour.JumperType.REGULAR);
        generator.fatBoy = jumper("fatboy", JumperBehaviour.JumperType.FATBOY);
        generator.powerUps = Host.Prefab(obj("powerUps"));
        powerUp<PowerUpTimePlus>(generator.powerUps, "timePlus", PowerUpBase.PowerUpEffect.INSTANT);
        powerUp<PowerUpControlsReverse>(generator.powerUps, "controlsReverse", PowerUpBase.PowerUpEffect.LASTING);
        powerUp<PowerUpCouchExtension>(generator.powerUps, "couchExtension", PowerUpBase.PowerUpEffect.LASTING);
        powerUp<PowerUpCouchReduction>(generator.powerUps, "couchReduction", PowerUpBase.PowerUpEffect.LASTING);
        powerUp<PowerUpFastCouch>(generator.powerUps, "fastCouch", PowerUpBase.PowerUpEffect.LASTING);
        powerUp<PowerUpUnlimitedPower>(generator.powerUps, "unlimitedPower", PowerUpBase.PowerUpEffect.LASTING);

        GameRunner runner = null;
        GameObject mainMenu = menu("MainMenu", true);
        button(mainMenu, "Start", () => runner.startAfterClick());
        button(mainMenu, "Info", () => runner.showInfoMenu());
        button(mainMenu, "About", () => runner.showAboutMenu());
        button(mainMenu, "Quit", () => runner.quitGame());
        GameObject pauseMenu = menu("PauseMenu", false);
        button(pauseMenu, "Resume", () => runner.unPauseGame());
        button(pauseMenu, "Menu", () => runner.returnToMenuFromPause());
        button(pauseMenu, "Restart", () => runner.restartGame());
        GameObject gameOverMenu = menu("GameOverMenu", false);
        text(obj("ScoreBar", gameOverMenu), "scoreVal", "0");
        button(gameOverMenu, "PlayAgain", () => runner.startAfterClick());
        button(gameOverMenu, "Menu", () => runner.returnToMenuFromGameOver());
        GameObject infoMenu = menu("InfoMenu", false);
        button(infoMenu, "Back", () => runner.hideInfoMenu());
        GameObject aboutMenu = menu("AboutMenu", false);
        button(aboutMenu, "Back", () => runner.hideAboutMenu());
        LinkButton link = add<LinkButton>(obj("Link", aboutMenu));
        button(aboutMenu, "Link", () => link.goToUrl());

        GameObject splash = obj("SplashScreen");
        add<Image>(splash);
        image(splash, "logo", art("logo"));
        add<SplashScreenRunner>(splash);

        runner = add<GameRunner>(obj("GameRunner"));
        runner.topLeftCollider = roofLeft;
        runner.topRightCollider = roofRight;
        runner.pickupIndicator = effect("pickupIndicator", 1f);
        add<PickupIndicatorBehaviour>(runner.pickupIndicator);
        runner.greatText = effect("greatText", 2f);
        add<Text>(runner.greatText).text = "GREAT";
        runner.scoreSign = Host.Prefab(obj("scoreSign"));
        GameObject signValue = obj("value", runner.scoreSign);
        add<Text>(signValue);
        add<Animator>(signValue);
        add<ScoreSignBehaviour>(signValue);
        runner.wordsList = new List<string> { "WOW!", "AWESOME!", "SUPER!", "INSANE!" };
        runner.pauseMenu = pauseMenu;
        runner.mainMenu = mainMenu;
        runner.infoMenu = infoMenu;
        runner.aboutMenu = aboutMenu;
        runner.gameOverMenu = gameOverMenu;
        runner.jumperParent = jumpers;
        runner.powerUpParent = powerUps;
        runner.mainMixer = mixer;
    }

    private static Sprite art(string name) { return new Sprite { name = name }; }

    private static T add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

    private static GameObject obj(string name, GameObject parent = null, float x = 0f, float y = 0f, string tag = "Untagged")
    {
        GameObject go = new GameObject(name) { tag = tag };
        if (parent != null) go.transform.SetParent(parent.transform);
        go.transform.localPosition = new Vector3(x, y, 0f);
        return go;
    }

    private static Text text(GameObject parent, string name, string value)
    {
        Text t = add<Text>(obj(name, parent));
        t.text = value;
        return t;
    }

    private static Image image(GameObject parent, string name, Sprite sprite)
    {
        Image i = add<Image>(obj(name, parent));
        i.sprite = sprite;
        return i;
    }

    private static AudioSource sound(GameObject go, string clip)
    {
        AudioSource source = add<AudioSource>(go);
        source.clip = new AudioClip { name = clip };
        return source;
    }

    private static BoxCollider2D box(GameObject go, bool trigger)
    {
        BoxCollider2D collider = add<BoxCollider2D>(go);
        collider.isTrigger = trigger;
        return collider;
    }

    private static void button(GameObject parent, string name, Action click)
    {
        Transform existing = parent.transform.Find(name);
        GameObject go = existing != null ? existing.gameObject : obj(name, parent);
        add<Button>(go).onClick.AddListener(click);
    }

    private GameObject menu(string name, bool active)
    {
        GameObject m = obj(name);
        // A menu's animator starts it shown; the power-up icon's and the multiplier's start hidden.
        add<Animator>(m).SetBool("showing", true);
        GameObject toggleObj = obj("SoundToggle", m);
        SoundButtonBehaviour toggle = add<SoundButtonBehaviour>(toggleObj);
        toggle.onSprite = soundOn;
        toggle.offSprite = soundOff;
        image(toggleObj, "Background", soundOn);
        button(m, "SoundToggle", () => toggle.toggleTheButton());
        m.SetActive(active);
        return m;
    }

    private static GameObject picture(GameObject go)
    {
        add<SpriteRenderer>(go).sprite = art(go.name);
        return go;
    }

    private static GameObject prefab(string name)
    {
        return picture(Host.Prefab(obj(name)));
    }

    // A short-lived effect that destroys itself.
    private static GameObject effect(string name, float lifetime)
    {
        GameObject go = prefab(name);
        add<Animator>(go);
        add<Destroyer>(go).destroyTime = lifetime;
        return go;
    }

    private GameObject jumper(string name, JumperBehaviour.JumperType type)
    {
        GameObject go = Host.Prefab(obj(name, null, 0f, 0f, "Jumper"));
        add<Rigidbody2D>(go);
        add<BoxCollider2D>(go).enabled = false;
        add<Animator>(go);
        add<SpriteRenderer>(go);
        JumperBehaviour behaviour = add<JumperBehaviour>(go);
        behaviour.type = type;
        behaviour.bounceMaterial = bounceMaterial;
        if (type == JumperBehaviour.JumperType.FATBOY)
        {
            sound(go, "fatboyBounce");
            sound(go, "fatboyJump");
        }
        else
        {
            sound(go, "yell");
            for (int i = 1; i <= 3; i++) behaviour.yells.Add(new AudioClip { name = "yell" + i });
        }
        obj("jetpack", go);
        add<ParticleSystem>(obj("burning", go)).gameObject.SetActive(false);
        add<ParticleSystem>(obj("sparkling", go)).gameObject.SetActive(false);
        GameObject edge = obj("edgeCollider", go);
        add<EdgeCollider2D>(edge).isTrigger = true;
        add<EnterColliderBehaviour>(edge);
        add<CircleCollider2D>(obj("footCollider", go, 0f, -0.5f));
        return go;
    }

    private static void powerUp<T>(GameObject parent, string name, PowerUpBase.PowerUpEffect effect) where T : PowerUpBase
    {
        GameObject go = obj(name, parent, 0f, 0f, "PowerUp");
        add<Rigidbody2D>(go).velocity = new Vector2(0f, -1.5f);
        box(go, false);
        picture(go);
        T powerUp = add<T>(go);
        powerUp.effect = effect;
        powerUp.duration = 8f;
        powerUp.icon = art(name + "Icon");
        powerUp.background = art(name + "Background");
        powerUp.top = art(name + "Top");
        add<ParticleSystem>(obj("particles", go));
    }
}
