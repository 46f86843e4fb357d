using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the scene, then runs the frames that each typed command asks for and prints a status line.
/// </summary>
public static class Program
{
    static readonly Vector3 pressPos = new Vector3(667, 375, 0);

    public static void Main(string[] args)
    {
        Application.persistentDataPath = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("SHEEP_DATA") ?? Application.persistentDataPath;
        MainScene.Build();
        Host.Frame();
        Console.WriteLine(Status());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Run(line));
        }
    }

    /// <summary>
    /// click &lt;field&gt;, drag &lt;dx&gt; &lt;dy&gt; &lt;seconds&gt; or wait &lt;seconds&gt;; anything else is skipped.
    /// </summary>
    public static string Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float[] numbers = Array.ConvertAll(words, w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : float.NaN);
        var field = words.Length == 2 && words[0] == "click" ? typeof(UIController).GetField(words[1]) : null;
        if (field != null && field.FieldType == typeof(Button))
        {
            ((Button)field.GetValue(UIController.instance)).onClick.Invoke();
            Host.Frame();
        }
        else if (words.Length == 4 && words[0] == "drag" && !float.IsNaN(numbers[1] + numbers[2] + numbers[3]))
        {
            Input.SetMouse(true, pressPos);
            Host.Frame();
            Input.SetMouse(true, pressPos + new Vector3(numbers[1], numbers[2], 0));
            Host.Run(numbers[3]);
            Input.SetMouse(false, Input.mousePosition);
            Host.Frame();
        }
        else if (words.Length == 2 && words[0] == "wait" && !float.IsNaN(numbers[1]))
        {
            Host.Run(numbers[1]);
        }
        else
        {
            return "unknown command: " + line + " (click <field>, drag <dx> <dy> <seconds>, wait <seconds>)";
        }
        return Status();
    }

    public static string Status()
    {
        GameManager game = GameManager.instance;
        UIController ui = UIController.instance;
        int icons = 0;
        Transform canvas = game.canvas.transform;
        for (int i = 0; i < canvas.childCount; i++)
        {
            icons += canvas.GetChild(i).name == "lostSheep(Clone)" && canvas.GetChild(i).gameObject.activeSelf ? 1 : 0;
        }
        return $"level {game.currentLevel} | in {game.CurrentNum}/{game.currentCreat.GetNum()} | start panel {OnOff(ui.startPanel.activeSelf)}"
            + $" | end panel {OnOff(ui.endPanel.activeSelf)} | dog {Dog.instance.transform.position} | music {OnOff(game.MusicOn)}"
            + $" | sound {OnOff(game.SoundOn)} | lost icons {icons}";
    }

    static string OnOff(bool on) => on ? "on" : "off";
}
