using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: loads the scene and plays it from typed commands, one a line.
/// </summary>
public class Game
{
    public readonly Scene scene = new Scene();

    public Game(int seed)
    {
        UnityEngine.Random.InitState(seed);
        Host.Boot(scene.Build);
        // The first frame runs before any input, as on screen.
        Host.RunFrame();
    }

    public static void Main(string[] args)
    {
        Application.quitting += () => { Console.WriteLine("Quit"); Environment.Exit(0); };
        Game game = new Game(args.Length > 0 ? int.Parse(args[0]) : 1);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string answer = game.Execute(line);
            if (answer.Length > 0) Console.WriteLine(answer);
        }
    }

    /// <summary>
    /// Runs one command and returns what it shows, or what was wrong with it.
    /// </summary>
    public string Execute(string line)
    {
        string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return "";
        try
        {
            switch (w[0])
            {
                case "wait":
                    Host.Run(seconds(w[1]));
                    return "";
                case "click":
                    return click(w[1]);
                case "press":
                    if (w[1] != "Escape" && w[1] != "space") return "press takes Escape or space";
                    Host.Press(w[1] == "space" ? "Jump" : w[1]);
                    Host.RunFrame();
                    return "";
                case "hold":
                    if (w[1] != "left" && w[1] != "right") return "hold takes left or right";
                    Host.Hold(w[1] == "left" ? -1f : 1f);
                    Host.Run(seconds(w[2]));
                    Host.Hold(0f);
                    return "";
                case "contact":
                case "end":
                    Collider2D a = collider(w[1]), b = collider(w[2]);
                    if (w[0] == "contact") Host.BeginContact(a, b); else Host.EndContact(a, b);
                    return "";
                case "show":
                    return Show();
                default:
                    return "unknown command " + w[0] + ": try wait, click, press, hold, contact, end or show";
            }
        }
        catch (IndexOutOfRangeException)
        {
            return w[0] + " misses an argument";
        }
        catch (ArgumentException e)
        {
            return e.Message;
        }
    }

    private static float seconds(string s)
    {
        float value;
        if (!float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value) || value < 0f) throw new ArgumentException("not a number of seconds: " + s);
        return value;
    }

    private string click(string path)
    {
        GameObject go = Find(path);
        if (!onScreen(go)) return path + " is hidden";
        Button button = go.GetComponent<Button>();
        if (button == null) return path + " is not a button";
        button.onClick.Invoke();
        return "";
    }

    private Collider2D collider(string path)
    {
        Collider2D c = Find(path).GetComponent<Collider2D>();
        if (c == null) throw new ArgumentException(path + " has no collider");
        return c;
    }

    /// <summary>
    /// Finds a scene object by its path from a root, inactive ones too; a part can be a child's
    /// place under its parent, so "Jumpers/0" is the first jumper.
    /// </summary>
    public GameObject Find(string path)
    {
        string[] parts = path.Split('/');
        GameObject root = Host.roots.FirstOrDefault(o => o.name == parts[0]);
        Transform t = root == null ? null : root.transform;
        int index;
        for (int i = 1; t != null && i < parts.Length; i++)
        {
            t = t.Find(parts[i]) ?? (int.TryParse(parts[i], out index) && index >= 0 && index < t.childCount ? t.GetChild(index) : null);
        }
        if (t == null) throw new ArgumentException("nothing at " + path);
        return t.gameObject;
    }

    /// <summary>
    /// What the screen holds: each active object's texts, images, sprites, animator values,
    /// sounds playing and moving bodies, then the mixer's levels.
    /// </summary>
    public string Show()
    {
        List<string> lines = new List<string>();
        foreach (GameObject root in Host.roots) describe(root, root.name, lines);
        float music, sfx;
        scene.mixer.GetFloat("Music", out music);
        scene.mixer.GetFloat("SFX", out sfx);
        lines.Add("mixer: Music " + number(music) + " dB, SFX " + number(sfx) + " dB" + (Time.timeScale == 0f ? ", time stopped" : ""));
        return string.Join(Environment.NewLine, lines);
    }

    // An object is off screen while it or a parent is inactive, or has its animator's "showing"
    // set false, as the scene's animations move or shrink it out of sight.
    private static bool onScreen(GameObject go)
    {
        return go.activeInHierarchy && (go.transform.parent == null || onScreen(go.transform.parent.gameObject)) && !hiding(go);
    }

    private static bool hiding(GameObject go)
    {
        Animator animator = go.GetComponent<Animator>();
        return animator != null && animator.parameterValues.Any(p => p.Key == "showing" && false.Equals(p.Value));
    }

    private static void describe(GameObject go, string path, List<string> lines)
    {
        if (!go.activeSelf || hiding(go)) return;
        List<string> parts = new List<string>();
        if (go.name.EndsWith("(Clone)")) parts.Add(go.name);
        Vector3 scale = go.transform.localScale;
        if (scale.x != 1f || scale.y != 1f) parts.Add("scale " + number(scale.x) + " x " + number(scale.y));
        foreach (Component c in go.GetComponents<Component>())
        {
            Text text = c as Text;
            if (text != null) parts.Add("\"" + text.text + "\"" + (text.fontSize != 14 ? " size " + text.fontSize : ""));
            Image image = c as Image;
            if (image != null) parts.Add("fill " + number(image.fillAmount) + (image.sprite != null ? " sprite " + image.sprite.name : "") + (image.color.a < 1f ? " alpha " + number(image.color.a) : ""));
            SpriteRenderer sprite = c as SpriteRenderer;
            if (sprite != null && sprite.sprite != null) parts.Add("sprite " + sprite.sprite.name);
            if (sprite != null && sprite.sortingLayerName != "Default") parts.Add("layer " + sprite.sortingLayerName);
            if (c is Animator) parts.AddRange(((Animator)c).parameterValues.Select(p => p.Key + "=" + p.Value));
            AudioSource source = c as AudioSource;
            if (source != null && source.isPlaying) parts.Add("playing " + source.clip.name + " at " + number(source.volume));
            if (c is Collider2D && !((Collider2D)c).enabled) parts.Add("collider off");
            ParticleSystem particles = c as ParticleSystem;
            if (particles != null) parts.Add(particles.emission.enabled ? "particles" : "particles settling");
        }
        Rigidbody2D body = go.GetComponent<Rigidbody2D>();
        if ((body != null && !body.isKinematic) || go.GetComponent<SpriteRenderer>() != null || go.GetComponent<Camera>() != null) parts.Add("at " + go.transform.position);
        if (parts.Count > 0) lines.Add(path + ": " + string.Join(", ", parts));
        for (int i = 0; i < go.transform.childCount; i++)
        {
            GameObject child = go.transform.GetChild(i).gameObject;
            describe(child, path + "/" + (child.name.EndsWith("(Clone)") ? i.ToString() : child.name), lines);
        }
    }

    private static string number(float value) { return value.ToString("0.##", CultureInfo.InvariantCulture); }
}
