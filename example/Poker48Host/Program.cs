/*
 * Builds a scene chosen on the command line and then drives it from standard input. Options are
 * read as name and value pairs; the platform is set on Application before anything is built, and
 * the scene name is checked against the three Scenes constants. Each non-blank input line is
 * echoed with "> " and run by Commands.Execute, and any output is printed. This repeats until a
 * quit command sets Quit or input ends.
 */
using System;
using UnityEngine;

namespace Poker48Host
{
    /// <summary>
    /// Does the engine's part for the game's scripts: builds a scene, runs the frame loop and takes commands from stdin
    /// (see Commands). Options: --scene main|test|redgift (main by default), --platform android|iphone.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            Console.InputEncoding = System.Text.Encoding.UTF8;
            string scene = Scenes.Main;
            for (int i = 0; i < args.Length; i++)
            {
                // This is "" when the option is the last argument, so "--scene" alone sets scene
                // to "" and fails the check below.
                string value = i + 1 < args.Length ? args[i + 1] : "";
                if (args[i] == "--scene") { scene = value; i++; }
                else if (args[i] == "--platform")
                {
                    if (value == "android") Application.platform = RuntimePlatform.Android;
                    else if (value == "iphone") Application.platform = RuntimePlatform.IPhonePlayer;
                    else return Usage("unknown platform " + value);
                    i++;
                }
                else return Usage("unknown option " + args[i]);
            }
            if (scene != Scenes.Main && scene != Scenes.Test && scene != Scenes.RedGift) return Usage("unknown scene " + scene);

            Scenes.Build(scene);
            EngineHost.Step();
            var commands = new Commands();
            string line;
            while (!commands.Quit && (line = Console.ReadLine()) != null)
            {
                // Blank lines are skipped before the echo, so they print nothing and run no frame.
                if (line.Trim().Length == 0) continue;
                Console.WriteLine("> " + line);
                string output = commands.Execute(line);
                if (output.Length > 0) Console.WriteLine(output);
            }
            return 0;
        }

        private static int Usage(string error)
        {
            Console.Error.WriteLine(error);
            Console.Error.WriteLine("usage: Poker48Host [--scene main|test|redgift] [--platform android|iphone]  (commands on stdin)");
            // Exit code 2 marks a bad command line; a normal run returns 0.
            return 2;
        }
    }
}
