// The program's start (the host's part): registers the scenes, loads Splash and runs the frame
// loop. Each typed line is `wait S` (run S seconds of game time) or `NAME METHOD [ARG]` (send
// METHOD, with an optional int or text ARG, to the active object NAME, then run one second); after
// each line it prints the loaded scene and the panels and texts on screen.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Host.Load("Splash");
        Host.Frame();
        Show();
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            Console.WriteLine("> " + line);
            if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], out float seconds))
                Host.Run(seconds);
            else if (words.Length >= 2)
            {
                GameObject target = GameObject.Find(words[0]);
                if (target == null) Console.WriteLine("No active object named " + words[0]);
                else
                {
                    string arg = words.Length > 2 ? string.Join(" ", words.Skip(2)) : null;
                    object value = arg == null ? null : int.TryParse(arg, out int n) ? n : (object)arg;
                    target.SendMessage(words[1], value);
                    Host.Run(1);
                }
            }
            else Console.WriteLine("Type `wait S` or `NAME METHOD [ARG]`");
            Show();
        }
        PlayerPrefs.Save();
    }

    static void Show()
    {
        var canvases = UnityEngine.Object.FindObjectsOfType<Canvas>().Where(c => c.enabled);
        var panels = canvases.SelectMany(c => c.transform.Cast<Transform>()).Where(t => t.gameObject.activeInHierarchy).Select(t => t.name);
        Console.WriteLine("[scene " + Host.LoadedScene + "] panels: " + string.Join(", ", panels));
        foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.text != ""))
            Console.WriteLine("  " + t.name + ": " + t.text);
        var locked = UnityEngine.Object.FindObjectsOfType<Button>().Where(b => !b.enabled).Select(b => b.name).ToList();
        if (locked.Count > 0) Console.WriteLine("  locked buttons: " + string.Join(", ", locked));
    }
}
