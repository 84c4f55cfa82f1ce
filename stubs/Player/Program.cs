// The Player: the game as its user runs it. It loads MainMenu, runs frames paced in real time, prints the
// screen once it has settled and takes one command a line: a button's number or path, "type <path> <text>",
// "wait <seconds>", "tilt <x> <y>", "pause", "resume", "quit" (or the end of input).
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;

namespace Player
{
    static class Program
    {
        static int Main(string[] args)
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            string prefs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Amnesia", "PlayerPrefs.txt");
            for (int i = 0; i < args.Length - 1; i++)
            {
                if (args[i] == "--prefs")
                {
                    prefs = args[i + 1];
                }
            }
            Engine.Log = TextWriter.Null;
            if (Environment.GetEnvironmentVariable("AMNESIA_LOG") == "1")
            {
                Engine.Log = Console.Error;
            }
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            Game.Start(prefs);
            Settle();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0)
                {
                    continue;
                }
                Console.WriteLine("> " + line);
                if (line == "quit")
                {
                    break;
                }
                if (!Command(line))
                {
                    Console.WriteLine("? no such button, field or command: " + line);
                    continue;
                }
                Settle();
            }
            // the app goes to the background before it ends, as on a phone
            Engine.Pause(true);
            PlayerPrefs.Save();
            return 0;
        }

        static bool Command(string line)
        {
            string[] words = line.Split(' ', 3);
            switch (words[0])
            {
                case "type":
                    return words.Length == 3 && Display.Type(words[1], words[2]);
                case "wait":
                    RunFor(float.Parse(words[1], CultureInfo.InvariantCulture));
                    return true;
                case "tilt":
                    UnityEngine.Input.acceleration = new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture), 0);
                    return true;
                case "pause":
                    Engine.Pause(true);
                    return true;
                case "resume":
                    Engine.Pause(false);
                    return true;
                default:
                    return Display.Tap(line);
            }
        }

        static void Frame()
        {
            Stopwatch watch = Stopwatch.StartNew();
            Engine.Step(Game.FrameTime);
            int rest = (int)(Game.FrameTime * 1000 - watch.ElapsedMilliseconds);
            if (rest > 0)
            {
                Thread.Sleep(rest);
            }
        }

        static void RunFor(float seconds)
        {
            for (float t = 0; t < seconds; t += Game.FrameTime)
            {
                Frame();
            }
        }

        // runs frames until the screen has not changed for a second (ten seconds at most), then prints it
        static void Settle()
        {
            string screen = Display.Screen();
            int stable = 0;
            for (int frame = 0; frame < 300 && stable < 30; frame++)
            {
                Frame();
                string now = Display.Screen();
                stable = now == screen ? stable + 1 : 0;
                screen = now;
            }
            Console.Write(screen);
            foreach (string e in Engine.Events)
            {
                Console.WriteLine("* " + e);
            }
            Engine.Events.Clear();
        }
    }
}
