// The start: plays Unity's part. It works in src/, the Unity project folder, loads the first scene and turns
// the commands it reads, one a line, into the player's input.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        // Numbers parse and print with a dot on every machine, for scripts as for the game's own
        // code.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

        // The folder of the program is tried first, then the working folder.
        string src = Player.FindSourceFolder(AppContext.BaseDirectory) ?? Player.FindSourceFolder(Directory.GetCurrentDirectory());
        if (null == src)
        {
            Console.WriteLine("no src/ with ElectricGame.csproj above the program or the working folder");
            return 1;
        }
        // The game's relative paths resolve inside src/.
        Directory.SetCurrentDirectory(src);
        Engine.Reset(Path.Combine(src, "PlayerPrefs.txt"), Environment.TickCount);
        Engine.Output = Console.WriteLine;
        Scenes.Register();
        // The argument "editor" starts in the editor instead of the splash.
        Engine.LoadScene(args.Length > 0 && args[0] == "editor" ? "editor" : "splash");

        Player player = new Player(Console.WriteLine);
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (!player.Run(line))
            {
                break;
            }
        }
        // Prefs are saved whether the player quit or the input ran out.
        Engine.SavePrefs();
        return 0;
    }
}
