/*
 * Drives the game without a player or a screen. Start resets Engine with a save file, registers
 * the scenes and loads scene 0. Do turns one typed command into a click, a slider move, a key
 * press, an axis hold or a collision, all through Engine. Time moves only when Run steps Engine
 * frames, so each command that acts ends with a Settle's worth of frames before it replies.
 * Reading the screen walks Engine's root objects depth first, keeps only what is shown, and prints
 * one line per recognised component, then the sounds that are playing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Plays the game from commands: runs the frames and reads the screen in the engine's place.
public static class Game
{
    //Game time that passes after each action, so that what it starts shows
    const float Settle = 0.1f;

    public static void Start(string saveFile)
    {
        Engine.Reset(saveFile);
        Scenes.Register();
        SceneManager.LoadScene(0);
        // LoadScene takes effect at the end of a frame, so these frames build scene 0 before the
        // first command reads it.
        Run(Settle);
    }

    public static string Do(string line)
    {
        // Runs of spaces collapse, so "click  Next" still works. An empty or blank line yields no
        // words, FirstOrDefault gives null and the reply is empty.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A missing second word becomes "" rather than an index error; key then fails to parse and
        // replies with its usage.
        string name = words.Length > 1 ? words[1] : "";
        switch (words.FirstOrDefault())
        {
            case null:
                return "";
            case "look":
                return Look();
            case "click":
                return Click(name);
            case "slide":
                // Requires a third word that Number can parse, so "slide MusicVolume" alone is
                // refused before Number would throw.
                if (!Numbers(words, 2, 1))
                    return "usage: slide NAME VALUE\n";
                // Find returns the first shown object with that name even when it has no Slider,
                // and then the reply is "nothing called".
                Slider slider = Find(name)?.GetComponent<Slider>();
                if (slider == null)
                    return "nothing called " + name + " to slide\n";
                slider.value = Number(words[2]);
                break;
            case "key":
                // Accepts any KeyCode name in any case, not only E and Escape; Enum.TryParse also
                // accepts a numeric string.
                if (!Enum.TryParse(name, true, out KeyCode key))
                    return "usage: key E|Escape\n";
                Engine.Press(key);
                break;
            case "walk":
                if (!Numbers(words, 1, 3))
                    return "usage: walk X Y SECONDS\n";
                // The axes stay held for the given seconds of frames and are then released, so
                // later frames do not keep moving the player.
                Engine.Hold(Number(words[1]), Number(words[2]));
                Run(Number(words[3]));
                Engine.Hold(0, 0);
                break;
            case "touch":
            case "leave":
                GameObject other = Find(name);
                if (other == null || other.GetComponent<Collider2D>() == null)
                    return "nothing called " + name + " to touch\n";
                // The first shown object tagged Player is the other party, and First throws if
                // none is shown; touch passes true and leave passes false.
                Engine.Touch(Shown().First(o => o.CompareTag("Player")), other, words[0] == "touch");
                break;
            case "wait":
                if (!Numbers(words, 1, 1))
                    return "usage: wait SECONDS\n";
                Run(Number(name));
                return "";
            default:
                return "unknown command: " + words[0] + "\n";
        }
        // Commands that acted get a Settle of frames so that what they started shows at the next
        // look; click settles inside Click instead.
        Run(Settle);
        return "";
    }

    static string Click(string name)
    {
        // Only objects carrying a Button or a Toggle qualify, so a shown Text with the same name
        // does not hide the control the way it would in Find.
        GameObject o = Shown().FirstOrDefault(g => g.name == name && (g.GetComponent<Button>() != null || g.GetComponent<Toggle>() != null));
        Selectable selectable = o == null ? null : (Selectable)o.GetComponent<Button>() ?? o.GetComponent<Toggle>();
        if (selectable == null)
            return "nothing called " + name + " to click\n";
        if (!selectable.interactable)
            return name + " cannot be clicked\n";
        if (selectable is Button button)
            button.onClick.Invoke();
        else
            ((Toggle)selectable).isOn = !((Toggle)selectable).isOn;
        Run(Settle);
        return "";
    }

    //The screen: each object shown, then the sounds playing
    static string Look()
    {
        StringBuilder screen = new StringBuilder("scene " + Engine.Scene + "\n");
        List<GameObject> shown = Shown().ToList();
        // Each shown object gives one line per component it has, in the fixed order text, image,
        // sprite, button, toggle, slider. A Text and a Button on Next print "Next: label" and then
        // "Next: button".
        foreach (GameObject o in shown)
        {
            Text text = o.GetComponent<Text>();
            Image image = o.GetComponent<Image>();
            SpriteRenderer sprite = o.GetComponent<SpriteRenderer>();
            Button button = o.GetComponent<Button>();
            Toggle toggle = o.GetComponent<Toggle>();
            Slider slider = o.GetComponent<Slider>();
            if (text != null)
                screen.Append(o.name + ": " + text.text + "\n");
            if (image != null)
                screen.Append(o.name + ": image " + image.sprite?.name + "\n");
            if (sprite != null)
                screen.Append(o.name + ": sprite " + sprite.sprite?.name + " at " + Place(o.transform.position.x) + ", " + Place(o.transform.position.y) + "\n");
            if (button != null)
                screen.Append(o.name + ": button" + (button.interactable ? "" : " (cannot be clicked)") + "\n");
            if (toggle != null)
                screen.Append(o.name + ": toggle " + (toggle.isOn ? "on" : "off") + "\n");
            if (slider != null)
                screen.Append(o.name + ": slider " + slider.value + "/" + slider.maxValue + "\n");
        }
        // Sounds come after all objects and only from shown objects whose source is playing.
        foreach (AudioSource source in shown.SelectMany(o => o.GetComponents<AudioSource>()).Where(s => s.isPlaying))
            screen.Append("sound " + source.clip.name + " volume " + source.volume + (source.mute ? " muted" : "") + "\n");
        return screen.ToString();
    }

    //What is shown: active in the hierarchy and not behind the screen on a canvas sorted below it
    static IEnumerable<GameObject> Shown() => Engine.Roots.SelectMany(Shown);

    static IEnumerable<GameObject> Shown(GameObject o)
    {
        Canvas canvas = o.GetComponent<Canvas>();
        // An inactive object, or a Canvas with a negative sortingOrder, hides itself and every
        // descendant, because the recursion stops there. The others are listed parent first, then
        // each child in order.
        if (!o.activeSelf || (canvas != null && canvas.sortingOrder < 0))
            return Enumerable.Empty<GameObject>();
        return new[] { o }.Concat(Enumerable.Range(0, o.transform.childCount).SelectMany(i => Shown(o.transform.GetChild(i).gameObject)));
    }

    static GameObject Find(string name) => Shown().FirstOrDefault(o => o.name == name);

    //A coordinate with at most one decimal, and no minus on a zero
    static string Place(float coordinate) => ((float)Math.Round(coordinate, 1) + 0f).ToString(CultureInfo.InvariantCulture);

    /// <summary>
    /// Invariant culture keeps "0.5" meaning a half on any machine. It throws on bad input, so
    /// callers check with Numbers first.
    /// </summary>
    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    //Whether the words from the first given on are that many numbers, as Number reads them
    static bool Numbers(string[] words, int first, int count) =>
        words.Length >= first + count && words.Skip(first).Take(count).All(w => float.TryParse(w, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out _));

    static void Run(float seconds)
    {
        // Steps ceil(seconds / Step) frames. The 0.001 means a quotient a hair over a whole
        // number, such as 3.0000002, still counts as 3 frames rather than 4. Zero or negative
        // seconds run none, and quitting stops the loop early.
        for (int i = (int)Math.Ceiling(seconds / Engine.Step - 0.001); i > 0 && !Engine.Quitting; i--)
            Engine.Frame();
    }
}
