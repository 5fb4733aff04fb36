/*
 * Starts the game and then drives it from the command line and standard input. An optional
 * "--screen WxH" argument sets the screen size. The scenes are registered and the engine is
 * started. Each input line is then cleaned, echoed and handed to Run as words. Run turns the words
 * into EngineHost calls. Player preferences are saved once the input ends.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Starts the game as the engine would, then reads the player's commands from standard input, one
/// a line, until the input ends.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // The bound i + 1 < args.Length makes sure a value follows the flag, so a trailing
        // "--screen" is ignored. For example, "--screen 800x600" splits into "800" and "600" and
        // calls SetScreenSize(800, 600).
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--screen")
            {
                string[] size = args[i + 1].Split('x');
                EngineHost.SetScreenSize(int.Parse(size[0]), int.Parse(size[1]));
            }
        }

        // The scene table is filled before the engine is started.
        Scenes.Register();
        EngineHost.Start();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Everything after '#' is dropped, so "tap 1 2 # corner" runs as "tap 1 2". A line
            // left empty after trimming is skipped, which keeps words[0] present in Run.
            int comment = line.IndexOf('#');
            if (comment >= 0) line = line.Substring(0, comment);
            line = line.Trim();
            if (line.Length == 0) continue;
            Console.WriteLine("> " + line);
            Run(line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Parsing uses the invariant culture, so "0.5" reads the same whatever the machine's locale
    /// is.
    /// </summary>
    static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

    /// <summary>
    /// A missing argument raises IndexOutOfRangeException and a non-numeric one raises
    /// FormatException. Both print "bad command" with the line. Any other exception is not caught
    /// here.
    /// </summary>
    static void Run(string[] words)
    {
        try
        {
            switch (words[0])
            {
                case "frames": EngineHost.Frames(int.Parse(words[1])); break;
                case "wait": EngineHost.Wait(Number(words[1])); break;
                case "press": EngineHost.Press(Number(words[1]), Number(words[2])); break;
                case "move": EngineHost.Move(Number(words[1]), Number(words[2])); break;
                case "release": EngineHost.Release(Number(words[1]), Number(words[2])); break;
                // A tap presses and releases at the same point, with one frame after each, so the
                // press and the release land on separate frames.
                case "tap":
                    EngineHost.Press(Number(words[1]), Number(words[2]));
                    EngineHost.Frame();
                    EngineHost.Release(Number(words[1]), Number(words[2]));
                    EngineHost.Frame();
                    break;
                // The optional third word is a count; without it the count is 1.
                case "click": EngineHost.Click(words[1], words.Length > 2 ? int.Parse(words[2]) : 1); break;
                case "scroll": EngineHost.Scroll(words[1], Number(words[2])); break;
                case "screen": Console.Write(EngineHost.PrintScreen()); break;
                default: Console.WriteLine("unknown command: " + words[0]); break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
        {
            Console.WriteLine("bad command: " + string.Join(" ", words));
        }
    }
}
