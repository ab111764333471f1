using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The example host: does the Unity player's part for the game. It loads the menu, then runs
/// frames of 0.02 s driven by typed lines until the input ends or the game quits.
/// </summary>
public static class Host
{
    public const float Frame = 0.02f;

    /// <summary>
    /// An optional first argument seeds Random so that a run can be repeated.
    /// </summary>
    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? int.Parse(args[0]) : null);
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            Execute(line);
    }

    public static void Start(int? seed)
    {
        if (seed is int value) UnityEngine.Random.InitState(value);
        Scenes.Register();
        Engine.LoadScene(0);
    }

    /// <summary>
    /// Runs one typed line: +KEY holds a key, -KEY lets it go, KEY taps it, wait SECONDS runs
    /// frames, click NAME clicks a shown button, look prints what the screen shows.
    /// </summary>
    public static void Execute(string line)
    {
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        string command = words[0];
        string argument = words.Length > 1 ? words[1].Trim() : "";
        if (command == "wait" && float.TryParse(argument, System.Globalization.CultureInfo.InvariantCulture, out float seconds))
            Run(seconds);
        else if (command == "click" && argument != "")
            Click(argument);
        else if (command == "look" && argument == "")
            Look();
        else if (argument == "" && Enum.TryParse(command.TrimStart('+', '-'), out KeyCode key) && Enum.IsDefined(key))
        {
            if (command[0] == '+')
                Engine.Press(key);
            else if (command[0] == '-')
                Engine.Release(key);
            else
            {
                Engine.Press(key);
                Run(Frame);
                Engine.Release(key);
                Run(Frame);
            }
        }
        else
            Console.WriteLine("unknown line: " + line);
    }

    public static void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Frame) && !Engine.QuitRequested; i++)
            Engine.Step(Frame);
    }

    static void Click(string name)
    {
        Button button = GameObject.Find(name)?.GetComponent<Button>();
        if (button == null)
        {
            Console.WriteLine("no button " + name + " is shown");
            return;
        }
        button.onClick.Invoke();
        Run(Frame);
    }

    /// <summary>
    /// Prints each shown object that shows something, with its name, position and yaw.
    /// </summary>
    static void Look()
    {
        foreach (Transform obj in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            string shown = "";
            if (obj.GetComponent<Renderer>() is Renderer renderer)
                shown += " renderer " + renderer.materials[0].GetColor("_Color") + (renderer.materials[0].IsKeywordEnabled("_EMISSION") ? " glowing" : "");
            if (obj.GetComponent<Image>() is Image image)
                shown += " image " + image.color + " fill " + image.fillAmount.ToString("F2");
            if (obj.GetComponent<TextMeshProUGUI>() is TextMeshProUGUI text)
                shown += " text \"" + text.text + "\"";
            if (obj.GetComponent<CanvasGroup>() is CanvasGroup group)
                shown += " alpha " + group.alpha.ToString("F2");
            if (shown != "")
                Console.WriteLine(obj.name + " at " + obj.position + " yaw " + obj.eulerAngles.y.ToString("F0") + ":" + shown);
        }
    }
}
