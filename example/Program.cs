// The start: runs the game from its first scene on the stand-in (see GameHost).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Program
{
    /// <summary>dotnet run --project example [--debug] [--frames N] [--more N] [--save DIR]: exit 0 once Title is reached.</summary>
    public static int Main(string[] args)
    {
        bool debug = false;
        int frames = 3000;
        string save = null;
        int more = 0;
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--debug": debug = true; break;
                case "--frames" when i + 1 < args.Length: frames = int.Parse(args[++i]); break;
                case "--more" when i + 1 < args.Length: more = int.Parse(args[++i]); break;
                case "--save" when i + 1 < args.Length: save = args[++i]; break;
                default:
                    Console.Error.WriteLine("usage: dotnet run --project example [--debug] [--frames N] [--more N] [--save DIR]");
                    return 2;
            }
        }
        if (save != null) Application.persistentDataPath = Path.GetFullPath(save);

        Console.WriteLine("start: " + (debug ? "Scenes/Debug" : "Scenes/Logo") + ", save folder " + Application.persistentDataPath);
        GameHost.Trace = Console.WriteLine;
        GameHost.Start(debug);
        bool title = GameHost.RunUntilTitle(frames);
        for (int i = 0; i < more && !StandIn.QuitRequested; i++) StandIn.Step();

        Console.WriteLine("---- reached after " + StandIn.FrameCount + " frames ----");
        Console.WriteLine("open scene:  " + (GameHost.OpenScene?.ToString() ?? "none"));
        List<string> managers = GameHost.RootComponents();
        Console.WriteLine("root:        " + managers.Count + " scripts: " + string.Join(", ", managers));
        Console.WriteLine("settings:    " + GameHost.LoadedSettings().Count + " loaded: " + string.Join(", ", GameHost.LoadedSettings()));
        List<string> tables = GameHost.LoadedTables();
        Console.WriteLine("tables:      " + tables.Count + "/" + GameHost.TABLES.GetLength(0) + " loaded" + (tables.Count > 0 ? ": " + string.Join(", ", tables) : ""));
        SaveDataManager saveData = SingletonMonoBehaviour<SaveDataManager>.Instance;
        List<string> files = GameHost.SaveFiles();
        Console.WriteLine("save:        " + (saveData == null ? "no SaveDataManager"
            : "shared data " + (saveData.m_sys_i[SaveDataManager.SYS_FIRST_PLAY] == 1 ? "ready" : "not set up")
              + ", files: " + (files.Count == 0 ? "none yet" : string.Join(", ", files))));
        LocaleManager locale = SingletonMonoBehaviour<LocaleManager>.Instance;
        Console.WriteLine("locale:      " + (locale == null ? "none" : locale.m_now_language.ToString()));
        Console.WriteLine("licence:     " + (PriritecLicence.m_licence_crack ? "checked, refused (not licensed)" : "not refused"));
        return title ? 0 : 1;
    }
}
