// Plays Unity's part: loads the first scene, runs frames and turns typed commands into what a user
// does.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Printed for any line that matches no command, including a click, type or set whose target is
    /// missing or has no matching component.
    /// </summary>
    const string Usage = "commands: click NAME | type NAME TEXT | set NAME VALUE | wait N | show";

    static void Main()
    {
        // Registers the scene builders under the names that Start and later loads use, so it has
        // to come before Start.
        Scenes.Register();
        Start();
        string line;
        // Host.quit is checked before each read, so a command that sets it ends the loop without
        // waiting for more input; end of input ends it too.
        while (!Host.quit && (line = Console.ReadLine()) != null)
        {
            Execute(line);
        }
    }

    public static void Start()
    {
        Host.Load("Loading");
        RunFrames();
    }

    public static void Execute(string line)
    {
        // A limit of three parts keeps the spaces in the last word, so "type LicenseKey AB CD"
        // gives "type", "LicenseKey" and "AB CD".
        var words = line.Split(' ', 3);
        var target = words.Length > 1 ? GameObject.Find(words[1]) : null;
        var frames = 1;
        // A click whose target has no Button falls through the later branches and ends in Usage.
        if (words[0] == "click" && target?.GetComponent<Button>() is Button button)
        {
            // A click on an inactive button does nothing, but frames still run below.
            if (button.interactable) button.onClick.Invoke();
        }
        else if (words[0] == "type" && words.Length == 3 && target?.GetComponent<InputField>() is InputField input)
        {
            // Selecting before the edit and clearing the selection after it mimics a user focusing
            // the field and then leaving it.
            EventSystem.current.SetSelectedGameObject(target);
            input.text = words[2];
            // onEndEdit is raised by hand with the final text, as a user pressing Enter would
            // raise it.
            input.onEndEdit.Invoke(input.text);
            EventSystem.current.SetSelectedGameObject(null);
        }
        else if (words[0] == "set" && words.Length == 3 && target != null
            && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out var value))
        {
            EventSystem.current.SetSelectedGameObject(target);
            // A dropdown gets the value cast to int, which truncates, so "set X 2.9" picks option
            // 2; a target with neither control is only selected and deselected.
            if (target.GetComponent<Slider>() is Slider slider) slider.value = value;
            else if (target.GetComponent<Dropdown>() is Dropdown dropdown) dropdown.value = (int)value;
            EventSystem.current.SetSelectedGameObject(null);
        }
        else if (words[0] == "wait" && words.Length == 2 && int.TryParse(words[1], out frames))
        {
            // RunFrames below runs them.
        }
        else if (line == "show")
        {
            foreach (var shown in Host.SceneObjects) Console.WriteLine(Describe(shown));
        }
        else
        {
            Console.WriteLine(Usage);
        }
        // frames stays 1 except after "wait N". A "wait" whose N fails to parse has already set it
        // to 0, and a negative N acts the same, so only frames a busy coroutine needs are run.
        RunFrames(frames);
    }

    // At least the given frames, then more while a coroutine waits, for five seconds at most.
    static void RunFrames(int frames = 1)
    {
        var clock = Stopwatch.StartNew();
        var last = clock.Elapsed;
        // && binds tighter than ||, so the five-second cap limits only the extra frames for
        // Host.Busy: "wait 1000" still runs all 1000 frames.
        for (var frame = 0; frame < frames || Host.Busy && !Host.quit && clock.Elapsed.TotalSeconds < 5; frame++)
        {
            Thread.Sleep(10);
            // The delta is the real time since the previous frame, about the 10 ms sleep plus the
            // frame's own work.
            Host.Frame((float)(clock.Elapsed - last).TotalSeconds);
            last = clock.Elapsed;
        }
    }

    static string Describe(GameObject shown)
    {
        var path = shown.name;
        // Prepends each parent's name, so Close under InternetPanel shows as
        // "InternetPanel/Close".
        for (var parent = shown.transform.parent; parent != null; parent = parent.parent) path = parent.name + "/" + path;
        var text = shown.GetComponent<Text>();
        var input = shown.GetComponent<InputField>();
        var slider = shown.GetComponent<Slider>();
        var dropdown = shown.GetComponent<Dropdown>();
        var image = shown.GetComponent<Image>();
        var button = shown.GetComponent<Button>();
        // A part is null when its component is missing; a dropdown with no options is left out
        // rather than indexed.
        var seen = new[]
        {
            text != null ? "\"" + text.text + "\"" : null,
            input != null ? "[" + input.text + "]" : null,
            slider != null ? slider.value.ToString(CultureInfo.InvariantCulture) : null,
            dropdown != null && dropdown.options.Count > 0 ? "<" + dropdown.options[dropdown.value].text + ">" : null,
            image != null ? HEXConverter.colorToHex(image.color) : null,
            button != null ? (button.interactable ? "(button)" : "(button, inactive)") : null,
        };
        // Only the parts present are joined, e.g. "LicenseOk (button, inactive)" for the licence
        // button before it is enabled.
        return string.Join(" ", new[] { path }.Concat(seen.Where(part => part != null)));
    }
}
