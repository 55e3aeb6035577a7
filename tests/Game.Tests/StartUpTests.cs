/*
 * Runs the whole start-up through GameHost until the title scene, then checks what it left behind:
 * the root's manager components in order, the loaded settings and tables, the start-up log lines
 * and the first-play save state. Each test sends log output to m_log, so a failure shows the full
 * log, and any line tagged as an exception or error fails the run. The data path and system
 * language are changed per test and restored in Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// Start-up and the debug start through the host's start (GameHost) and the game's scenes.
public class StartUpTests : IDisposable
{
    /// <summary>
    /// Expected as one contiguous run in this order, starting at FPSManager.
    /// </summary>
    private static readonly string[] INIT_MANAGERS =
    {
        "FPSManager", "BelraLor_System", "EventManager", "MessageManager", "MultiTouchManager", "FadeManager", "LoadDataManager",
        "CacheManager", "CharacterManager", "ObjectLayerManager", "FlashManager", "SS6_EffectManager", "MaterialManager", "PriritecBilling",
    };

    private readonly string m_dir = Path.Combine(Path.GetTempPath(), "startup-tests-" + Guid.NewGuid().ToString("N"));
    private readonly List<string> m_log = new List<string>();
    /// <summary>
    /// Captured at construction so Dispose can restore the language a test overrides.
    /// </summary>
    private readonly SystemLanguage m_language = Application.systemLanguage;

    public StartUpTests()
    {
        StandIn.Reset();
        Application.persistentDataPath = m_dir;
        StandIn.LogSink = m_log.Add;
    }

    public void Dispose()
    {
        // The log sink goes back to the console before the reset.
        StandIn.LogSink = Console.WriteLine;
        Application.systemLanguage = m_language;
        StandIn.Reset();
        // The folder is deleted only if it exists, since the constructor never creates it.
        if (Directory.Exists(m_dir)) Directory.Delete(m_dir, true);
    }

    private void StartToTitle(bool debug)
    {
        GameHost.Start(debug);
        // 1000 bounds the run; on failure the message carries every captured log line.
        Assert.True(GameHost.RunUntilTitle(1000), "Title not reached:\n" + string.Join("\n", m_log));
        Assert.Empty(m_log.FindAll(l => l.StartsWith("[Exception]") || l.StartsWith("[Error]")));
    }

    [Fact]
    public void StartRunsFromLogoToTitle()
    {
        Application.systemLanguage = SystemLanguage.ChineseTraditional;
        float logoAlpha = 0f;   // the logo fades in (the shipped LogoAlphaMotion)
        // Before each update, reads LogoScene's private LogoObject image if the scene exists and
        // keeps the highest alpha seen, since the logo is gone once the title is reached.
        Action look = () => { LogoScene logo = UnityEngine.Object.FindObjectOfType<LogoScene>(); var image = logo == null ? null : (UnityEngine.UI.Image)typeof(LogoScene).GetField("LogoObject", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(logo); if (image != null) logoAlpha = Math.Max(logoAlpha, image.color.a); };
        StandIn.BeforeUpdate += look;
        // The hook is removed in finally, so a failed start doesn't leave it attached.
        try { StartToTitle(false); } finally { StandIn.BeforeUpdate -= look; }
        Assert.True(logoAlpha > 0.9f);

        Assert.Equal(eUserSceneKind.Title, GameHost.OpenScene);
        List<string> root = GameHost.RootComponents();
        Assert.Equal(INIT_MANAGERS, root.GetRange(root.IndexOf("FPSManager"), INIT_MANAGERS.Length));
        Assert.Equal(10, GameHost.LoadedSettings().Count);
        Assert.Equal(23, GameHost.LoadedTables().Count);
        Assert.Contains(m_log, l => l.StartsWith("PriritecLicence:"));
        Assert.True(PriritecLicence.m_licence_crack);
        Assert.Contains(m_log, l => l.StartsWith("LocalNotification:"));
        // First play: the shared data is set up and the language is the device's.
        Assert.Equal(1, SaveDataManager.Instance.m_sys_i[SaveDataManager.SYS_FIRST_PLAY]);
        // ChineseTraditional as the device language gives TW on a first play.
        Assert.Equal(eLocaleLanguage.TW, SingletonMonoBehaviour<LocaleManager>.Instance.m_now_language);
    }

    [Fact]
    public void DebugStartAddsDebugManagerThenRunsInit()
    {
        StartToTitle(true);

        List<string> root = GameHost.RootComponents();
        Assert.Contains("DebugManager", root);
        // DebugManager must be attached before the init managers.
        Assert.True(root.IndexOf("DebugManager") < root.IndexOf("FPSManager"));
        Assert.Equal(23, GameHost.LoadedTables().Count);
    }
}
