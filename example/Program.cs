/*
 * Runs the game from standard input. Main sets the culture to invariant, registers the scene
 * builders and loads the Entry scene. It then hands each line to Command inside Engine.Guard, so a
 * command that throws prints its exception and reading goes on. Command turns one line into one of
 * these: frame steps, input-action values, a UI selection, a moved or aimed object, legacy Input
 * state, or a listing of active objects printed by Look.
 */
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The host's part: loads the Entry scene, then takes the player's input as commands on standard
/// input, one a line, and runs the frames.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // Invariant culture makes float parsing, and the vectors and numbers that Look prints, use
        // '.' whatever the machine's locale; the float.Parse calls for put depend on it.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        Engine.Load("Entry");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Engine.Guard(() => Command(line));
        }
    }

    public static void Command(string line)
    {
        string[] words = line.Trim().Split(' ');
        // Everything after the first word; for "value XRI RightHand/Build 0.5", rest is "XRI
        // RightHand/Build 0.5" and head becomes "XRI RightHand/Build".
        string rest = line.Trim().Substring(words[0].Length).Trim();
        // The name before the last word, and that word as a number.
        string head = rest.Contains(' ') ? rest.Substring(0, rest.LastIndexOf(' ')) : rest;
        // A failed parse leaves number at 0, so "wait" with no number runs no frames and "axis
        // Horizontal" sets the axis to 0.
        float.TryParse(words.Last(), NumberStyles.Float, CultureInfo.InvariantCulture, out float number);
        // The second word names the object, so a name with a space can't be targeted; with a
        // single word, rest is empty and the lookup is for an empty name.
        GameObject target = Engine.objects.FirstOrDefault(o => o.name == (words.Length > 1 ? words[1] : rest));
        // For value the last word is the number, so only head names the action; press and release
        // use the whole rest.
        string path = words[0] == "value" ? head : rest;
        // The map is the text before the first '/' and the action the text after the last one, so
        // "XRI RightHand/Build" gives map "XRI RightHand" and action "Build"; the result is null
        // before the castle's asset exists or when either name is unknown.
        var action = Scenes.inputActions?.FindActionMap(path.Split('/')[0])?.FindAction(path.Split('/').Last());
        switch (words[0])
        {
            case "":
            case "#":
                break;
            case "wait":
                // Engine.Run rounds seconds over the 0.02 s frame, so "wait 1" runs 50 frames and
                // "wait 0.01" runs none.
                Engine.Run(number);
                break;
            case "press" when action != null:
            case "release" when action != null:
                // Press writes 1 and release writes 0 before the action fires, so code reading the
                // value during Perform or Cancel sees the new state.
                action.value = words[0] == "press" ? 1f : 0f;
                Engine.Guard(words[0] == "press" ? action.Perform : action.Cancel);
                break;
            case "value" when action != null:
                action.value = number;
                break;
            case "select" when target != null && EventSystem.current != null:
                Engine.Guard(() => EventSystem.current.SetSelectedGameObject(target));
                break;
            case "aim" when target != null && GameObject.Find("RightHand") != null:
                var hand = GameObject.Find("RightHand").transform;
                hand.rotation = Quaternion.LookRotation(target.transform.position - hand.position);
                break;
            case "put" when target != null && words.Length == 5:
                // Needs exactly three coordinates after the name; a word that isn't a number makes
                // float.Parse throw, which the outer Guard prints.
                target.transform.position = new Vector3(float.Parse(words[2]), float.Parse(words[3]), float.Parse(words[4]));
                break;
            // Only a KeyCode member name matches; any other text falls through to default.
            case "key" when Enum.TryParse(rest, out KeyCode key):
                Input.keysUp.Add(key);
                break;
            case "button":
                Input.buttonsDown.Add(rest);
                break;
            case "axis":
                Input.axes[head] = number;
                break;
            case "scroll":
                Input.mouseScrollDelta = new Vector2(0, number);
                break;
            case "look":
                Look();
                break;
            // Also reached when a guarded case fails, e.g. press with an unknown action or select
            // with no such object.
            default:
                Console.WriteLine("unknown command or name: " + line);
                break;
        }
    }

    /// <summary>
    /// Prints one line per object active in the hierarchy, in Engine.objects order: its name and
    /// world position, its parent's name, and the text, slider value, renderer colour or canvas
    /// state wherever it has those components.
    /// </summary>
    static void Look()
    {
        foreach (var o in Engine.objects.Where(o => o.activeInHierarchy))
        {
            string s = o.name + " " + o.transform.position;
            if (o.transform.parent != null) s += " under " + o.transform.parent.gameObject.name;
            if (o.GetComponent<TMP_Text>() != null) s += " text \"" + o.GetComponent<TMP_Text>().text + "\"";
            if (o.GetComponent<Slider>() != null) s += " value " + o.GetComponent<Slider>().value;
            if (o.GetComponent<Renderer>() != null) s += " colour " + o.GetComponent<Renderer>().material.color;
            if (o.GetComponent<Canvas>() != null) s += o.GetComponent<Canvas>().enabled ? " shown" : " hidden";
            Console.WriteLine(s);
        }
    }
}
