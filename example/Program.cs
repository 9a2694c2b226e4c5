// Starts the game from its home screen and plays it by the commands read from standard input (see
// Commands). Options: --seed N, --language NAME (the device's language), --data FOLDER (where the
// game keeps its settings; by default a folder kept between runs). It ends, with the app pause the
// device sends before an app closes, on `quit`, at the end of input or once the game finishes its
// activity.
using System;
using System.IO;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "arcade-game");
            SystemLanguage? language = null;
            int? seed = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--seed":
                        seed = int.Parse(args[i + 1]);
                        break;
                    case "--language":
                        language = Enum.Parse<SystemLanguage>(args[i + 1], true);
                        break;
                    case "--data":
                        data = args[i + 1];
                        break;
                    default:
                        Console.Error.WriteLine("usage: example [--seed N] [--language NAME] [--data FOLDER] < commands");
                        return 2;
                }
            }
            Scenes.Start(data, language, seed);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (Console.IsInputRedirected)
                {
                    Console.WriteLine("> " + line);
                }
                if (!Commands.Run(line) || Host.Finished)
                {
                    break;
                }
            }
            // The device pauses the app before it closes, so the game saves what is pending.
            Host.ApplicationPause(true);
            return 0;
        }
    }
}
