// Stand-in for Application, Screen, QualitySettings and Debug (UnityEngine): settable device facts and logging through StandIn.LogSink.
using System;
using System.IO;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7, Danish = 8,
        Dutch = 9, English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15, Greek = 16, Hebrew = 17,
        Icelandic = 19, Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23, Latvian = 24, Lithuanian = 25, Norwegian = 26,
        Polish = 27, Portuguese = 28, Romanian = 29, Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33, Spanish = 34,
        Swedish = 35, Thai = 36, Turkish = 37, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41,
        Unknown = 42, Hungarian = 18
    }

    public class Application
    {
        internal static bool s_quitRequested;
        static string s_persistentDataPath;

        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;
        // QUESTION: the game's real version string lives in the Unity player settings, not in the code.
        public static string version { get; set; } = "1.0";

        /// <summary>Settable; defaults to a folder under the temp directory (created on first use).</summary>
        public static string persistentDataPath
        {
            get
            {
                // Unlike Unity, whose path is a fixed per-app folder chosen by the platform and
                // cannot be set, this stub builds a folder under the system temp directory, lets
                // callers replace it, and creates the directory on every read.
                if (s_persistentDataPath == null) s_persistentDataPath = Path.Combine(Path.GetTempPath(), "unity-standin", "persistent");
                Directory.CreateDirectory(s_persistentDataPath);
                return s_persistentDataPath;
            }
            set => s_persistentDataPath = value;
        }

        /// <summary>
        /// Only logs the address, unlike Unity, which opens it in the device's browser or handler.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);

        /// <summary>
        /// Only raises the flag and logs, unlike Unity, which shuts the player down.
        /// </summary>
        public static void Quit()
        {
            s_quitRequested = true;
            Debug.Log("Application.Quit");
        }

    }

    public class Screen
    {
        // The game's canvases and cameras are laid out for 1920x1080.
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static Rect safeArea => new Rect(0f, 0f, width, height);
    }

    public sealed class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
    }

    public class Debug
    {
        static void Write(LogType type, string text)
        {
            string line;
            switch (type)
            {
                case LogType.Warning: line = "[Warning] " + text; break;
                case LogType.Error: line = "[Error] " + text; break;
                case LogType.Assert: line = "[Assert] " + text; break;
                case LogType.Exception: line = "[Exception] " + text; break;
                default: line = text; break;
            }
            Action<string> sink = StandIn.LogSink;
            if (sink != null) sink(line);
        }

        static string Str(object message) => message == null ? "Null" : message.ToString();

        public static void Log(object message) => Write(LogType.Log, Str(message));
        public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
        public static void LogWarning(object message) => Write(LogType.Warning, Str(message));
        public static void LogError(object message) => Write(LogType.Error, Str(message));
        public static void LogException(Exception exception) => Write(LogType.Exception, exception?.ToString() ?? "Null");
        public static void LogException(Exception exception, Object context) => LogException(exception);

    }
}
