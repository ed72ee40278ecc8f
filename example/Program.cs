/*
 * Runs the game headless from standard input. Main registers the scenes, gives the host a data
 * folder under the temp directory, loads Menu and runs one frame, then passes each input line to
 * Run until input ends. Run splits a line into words and turns each command into Host calls, most
 * of them followed by frames. An error on one line is printed and the next line is read.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// The start: does the host's part. It builds the scenes, loads Menu, then reads one command a line
/// and plays it; what the game, the Android bridge and the ads print meanwhile shows on the console.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Host.DataPath(Path.Combine(Path.GetTempPath(), "lane-game"));
        Host.Load("Menu");
        Host.Frames(1);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
    }

    /// <summary>tap X Y, key KEY, click OBJECT METHOD [ARG], wait SECONDS, ad RESULT or show.</summary>
    public static void Run(string line)
    {
        // RemoveEmptyEntries drops the empty words that repeated spaces would leave. An empty line
        // gives no words, so FirstOrDefault yields null and the line falls to the unknown-command
        // error.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "tap":
                // The press and the release each get their own frame at the same point, so a
                // script sees the press and the release one frame apart.
                Host.Mouse(true, Number(words[1]), Number(words[2]));
                Host.Frames(1);
                Host.Mouse(false, Number(words[1]), Number(words[2]));
                Host.Frames(1);
                break;
            case "key":
                Host.Key(Enum.Parse<KeyCode>(words[1]));
                Host.Frames(1);
                break;
            case "click":
                var target = GameObject.Find(words[1]) ?? throw new ArgumentException("no active object " + words[1]);
                // Any words after the method are joined into one string argument, so "click A M x
                // y" sends "x y". With no extra words, null is passed and SendMessage calls the
                // method with no arguments.
                target.SendMessage(words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null);
                Host.Frames(1);
                break;
            case "wait":
                Host.Seconds(Number(words[1]));
                break;
            case "ad":
                Host.Viewer = Enum.Parse<ShowResult>(words[1]);
                break;
            case "show":
                Show();
                break;
            default:
                throw new ArgumentException("unknown command: " + line);
        }
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse the same whatever the machine's locale is.
    /// </summary>
    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    static void Show()
    {
        Console.WriteLine("scene " + Host.Scene);
        foreach (var obj in Host.Objects)
        {
            var text = obj.GetComponent<UnityEngine.UI.Text>();
            var sprite = obj.GetComponent<SpriteRenderer>();
            var animator = obj.GetComponent<Animator>();
            Console.WriteLine("  " + obj.name + " [" + obj.tag + "] " + obj.transform.position
                + (text != null ? " text \"" + text.text + "\"" : "")
                + (sprite != null ? " sprite " + sprite.sprite.name : "")
                + (animator != null && animator.state != null ? " animation " + animator.state : ""));
        }
        Console.WriteLine("prefs " + string.Join(" ", Host.Prefs.Select(p => p.Key + "=" + p.Value)));
    }
}
