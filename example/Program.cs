using System;
using System.Globalization;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The host: starts the game as Unity would and reads typed commands, one a line:
    /// tap NAME | tapxy X Y (screen pixels from the top left, as OnGUI) | drag NAME NAME |
    /// key KEYCODE | wait SECONDS | pause | state NAME (the GUI goes to that state) | look | quit.
    /// Start options: --scene NAME, --state NAME (main_beta's initial GUI state, e.g. MainMenu).
    /// </summary>
    static class Program
    {
        static void Main(string[] args)
        {
            string scene = "initial", state = "Intro";
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--scene") scene = args[i + 1];
                else if (args[i] == "--state") { state = args[i + 1]; scene = global::Scenes.MAIN; }
            }
            Session session = new Session();
            session.Start(scene, state);
            string line;
            while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
            {
                string[] w = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
                if (w.Length == 0 || w[0].StartsWith("#")) continue;
                string arg = w.Length > 1 ? w[1].Trim() : "";
                try
                {
                    switch (w[0])
                    {
                        case "tap": session.Tap(arg); break;
                        case "tapxy":
                            string[] xy = arg.Split(' ');
                            session.TapAt(new Vector2(Number(xy[0]), Screen.height - Number(xy[1])));
                            break;
                        case "drag":
                            string[] names = arg.Split(' ');
                            session.Drag(names[0], names[1]);
                            break;
                        case "key": session.Key((KeyCode)Enum.Parse(typeof(KeyCode), arg, true)); break;
                        case "wait": session.Wait(Number(arg)); break;
                        case "pause": session.Pause(); break;
                        case "state": session.State(arg); break;
                        case "look": Console.WriteLine(session.Look()); break;
                        case "quit": return;
                        default: Console.WriteLine("? commands: tap NAME, tapxy X Y, drag NAME NAME, key KEY, wait SECONDS, pause, state NAME, look, quit"); break;
                    }
                }
                catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException)
                {
                    Console.WriteLine("? " + e.Message);
                }
            }
        }

        static float Number(string s)
        {
            return float.Parse(s, CultureInfo.InvariantCulture);
        }
    }
}
