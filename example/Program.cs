/*
 * Starts the game server when its address is free, boots the MainBonsai scene with its saves in
 * one folder, then reads one command per line from standard input. Each line is split into a
 * command word and an argument and handed to Run. An accepted action is followed by one
 * 1/30-second engine tick, wait runs many ticks, and show prints without ticking. The loop ends on
 * quit, at end of input or when the game requests a quit, and then the prefs are saved and the
 * server stopped.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

// The console host: starts the game and reads a player's commands from standard input.
public static class Program
{
    /// <summary>
    /// One frame of the host's clock, so thirty ticks make one second.
    /// </summary>
    const float FRAME = 1f / 30f;

    public static int Main(string[] args)
    {
        string dataDir = "bonsai-save";
        // Stopping one short of the end ignores a trailing --data with no value, and a later
        // --data overrides an earlier one.
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--data")
            {
                dataDir = args[i + 1];
            }
        }
        // Resolved once against the working directory, so the server's folder and the game's
        // persistentDataPath name the same place.
        dataDir = Path.GetFullPath(dataDir);

        GameServer server = MainBonsaiScene.StartGameServer(dataDir);
        Console.WriteLine(server != null ? "[server] game server on " + Constant.API_BASE_URL : "[server] something already listens on " + Constant.API_BASE_URL);
        Console.WriteLine("[host] save folder " + dataDir);
        MainBonsaiScene.Boot(dataDir);
        Engine.Tick(FRAME);

        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are skipped without an echo, so a script of
            // commands can carry its own notes.
            if (line == "" || line.StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line);
            // At most two pieces: "touch Leaf_3" gives command "touch" and arg "Leaf_3", and
            // everything after the first space stays in the argument, spaces included.
            string[] words = line.Split(' ', 2);
            string arg = words.Length > 1 ? words[1].Trim() : "";
            // A failing command, such as a number that does not parse or an unknown key name, is
            // printed and the loop reads the next line.
            try
            {
                if (!Run(words[0], arg))
                {
                    break;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("[host] error: " + e);
            }
        }
        PlayerPrefs.Save();
        server?.Stop();
        return 0;
    }

    static bool Run(string command, string arg)
    {
        string refused = null;
        switch (command)
        {
            case "wait":
                // Seconds become whole frames, so wait 0.5 gives 15 ticks; the loop stops early
                // once the game requests a quit.
                int frames = (int)Math.Round(float.Parse(arg) / FRAME);
                for (int i = 0; i < frames && !Application.quitRequested; i++)
                {
                    Engine.Tick(FRAME);
                }
                return true;
            case "tap":
                MainBonsaiScene.Tap();
                break;
            case "touch":
                refused = MainBonsaiScene.Touch(arg);
                break;
            case "click":
                refused = MainBonsaiScene.Click(arg);
                break;
            case "key":
                // Enum.Parse matches the KeyCode name case-sensitively and throws on an unknown
                // one, which Main catches.
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg));
                break;
            case "show":
                Show(arg);
                return true;
            case "quit":
                return false;
            default:
                Console.WriteLine("[host] commands: wait SECONDS, tap, touch NAME, click PATH, key Escape, show PATH, quit");
                return true;
        }
        // A refused action prints why and does not advance a frame.
        if (refused != null)
        {
            Console.WriteLine("[host] refused: " + refused);
            return true;
        }
        Engine.Tick(FRAME);
        return true;
    }

    static void Show(string path)
    {
        GameObject obj = MainBonsaiScene.Find(path);
        if (obj == null)
        {
            Console.WriteLine(path + ": not in the scene");
            return;
        }
        Console.WriteLine(Describe(path, obj));
        // Only direct children are listed, one level deep.
        foreach (Transform child in obj.transform)
        {
            Console.WriteLine("  " + Describe(child.gameObject.name, child.gameObject));
        }
    }

    static string Describe(string name, GameObject obj)
    {
        var text = new StringBuilder(name).Append(obj.activeInHierarchy ? " [active]" : " [hidden]");
        UILabel label = obj.FindComponent<UILabel>();
        if (label != null)
        {
            // Line breaks in the label are written as \n so each object stays on one output line.
            text.Append(" \"").Append(label.text.Replace("\n", "\\n")).Append('"');
        }
        return text.ToString();
    }
}
