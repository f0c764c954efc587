// The start: builds the scene named by the first argument (menu, or game with an optional PlayerPrefs file)
// and plays it from commands on standard input, printing one status line after each.
using System;

if (args.Length == 0 || (args[0] != "menu" && args[0] != "game"))
{
    Console.Error.WriteLine("usage: example menu | game [prefs-file]");
    return 1;
}
Scene scene = args[0] == "menu" ? Scene.Menu() : Scene.Game(args.Length > 1 ? args[1] : null);
string line;
while ((line = Console.ReadLine()) != null)
    Console.WriteLine(scene.Run(line.Trim()));
return 0;
