using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one static world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test boots the start's own scene afresh and plays it with the start's commands.
/// </summary>
public abstract class GameTest
{
    protected readonly Game game = new Game(1);

    protected void Do(params string[] commands)
    {
        foreach (string command in commands) Assert.Equal("", game.Execute(command));
    }

    protected GameObject Get(string path) { return game.Find(path); }

    protected T Get<T>(string path) { return game.Find(path).GetComponent<T>(); }

    protected string Text(string path) { return Get<Text>(path).text; }

    protected float Fill(string path) { return Get<Image>(path).fillAmount; }

    protected bool Shows(string path, string flag = "showing") { return Get<Animator>(path).GetBool(flag); }

    protected int Count(string path) { return Get(path).transform.childCount; }

    protected CouchBehaviour Couch { get { return Get<CouchBehaviour>("CouchSet"); } }

    protected GeneratorMaster Generator { get { return Get<GeneratorMaster>("Generators"); } }

    // The music player's sources: 0 boost, 1 game and 2 menu music.
    protected AudioSource Music(int index) { return Get("MusicPlayer").GetComponents<AudioSource>()[index]; }

    protected int Triggered(string path, string trigger)
    {
        object count = Get<Animator>(path).parameterValues.FirstOrDefault(p => p.Key == trigger).Value;
        return count == null ? 0 : (int)count;
    }

    protected float Mixer(string group)
    {
        float value;
        game.scene.mixer.GetFloat(group, out value);
        return value;
    }

    // The countdown ends 4.52 s after the boot and the round begins; the boost bar is full 1.02 s
    // later.
    protected void StartRound() { Do("click MainMenu/Start", "wait 4.5"); }

    protected void FillBar() { Do("wait 1.1"); }

    /// <summary>
    /// Waits for the generator's next jumper, a fatboy or not, and its Start; returns its path.
    /// </summary>
    protected string NextJumper(bool fatboy = false)
    {
        Generator.fatboyProbability = fatboy ? 1f : 0f;
        int before = Count("Jumpers");
        for (int i = 0; i < 200 && Count("Jumpers") == before; i++) Host.RunFrame();
        Host.RunFrame();
        Assert.Equal(before + 1, Count("Jumpers"));
        return "Jumpers/" + before;
    }

    // The jumper jumps off the roof and leaves it.
    protected void JumpOff(string jumper)
    {
        Do("contact " + jumper + "/footCollider JumpTriggers/left", "end " + jumper + "/edgeCollider roofLeft");
    }

    protected void Land(string jumper)
    {
        JumpOff(jumper);
        Do("contact " + jumper + " CouchSet/zone");
    }

    /// <summary>
    /// Drops a power-up of one kind, by its place among the generator's six, into the field.
    /// </summary>
    protected string DropPowerUp(int kind)
    {
        GameObject copy = (GameObject)Object.Instantiate(Generator.powerUps.transform.GetChild(kind).gameObject, new Vector3(0f, 7f, 0f), Quaternion.identity);
        copy.transform.SetParent(Get("PowerUps").transform);
        return "PowerUps/" + (Count("PowerUps") - 1);
    }
}
