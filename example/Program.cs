// The start: launches the game at its splash, runs the player loop on simulated time, reads one command a
// line (wait SECONDS, tap NAME, swipe up|down, key escape) and prints what the screen shows after each.
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        int proxy = Array.IndexOf(args, "--proxy");
        if (proxy >= 0 && proxy + 1 < args.Length) HttpClient.DefaultProxy = new WebProxy(args[proxy + 1]);
        Scenes.Register();
        Engine.Boot("Splash");
        Console.Write(Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Append("").ToArray();
            if (words.Length == 1) continue;
            if (words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) Engine.Wait(seconds);
            else if (words[0] == "tap") { if (!Engine.Tap(words[1])) Console.WriteLine($"(nothing to tap named {words[1]})"); }
            else if (words[0] == "swipe" && (words[1] == "up" || words[1] == "down")) Engine.Swipe(words[1] == "up" ? 100 : -100);
            else if (words[0] == "key" && words[1] == "escape") Engine.Key(KeyCode.Escape);
            else Console.WriteLine("commands: wait SECONDS, tap NAME, swipe up|down, key escape");
            Console.Write(Screen());
        }
    }

    /// <summary>The scene's name, then each active object that shows a text or a sprite, in hierarchy order.</summary>
    public static string Screen()
    {
        var screen = new StringBuilder($"== {Engine.SceneName} ==\n");
        foreach (var go in Engine.ActiveObjects())
        {
            string text = go.GetComponent<Text>()?.text;
            string sprite = (go.GetComponent<Image>()?.sprite ?? go.GetComponent<SpriteRenderer>()?.sprite)?.name;
            if (string.IsNullOrWhiteSpace(text) && sprite == null) continue;
            screen.Append(go.name);
            if (!string.IsNullOrWhiteSpace(text)) screen.Append($" \"{text}\"");
            if (sprite != null) screen.Append($" [{sprite}]");
            screen.Append('\n');
        }
        return screen.ToString();
    }
}
