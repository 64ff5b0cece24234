// Stand-in for Unity's engine: Application (platform and paths settable, Quit), Screen (size settable), Debug
// (log lines to Application.logMessageReceived) and Resources.Load of text assets from the output's Resources folder.
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Host code sets platform, paths and screen size directly, and each Debug call goes only to
    /// logMessageReceived subscribers, with an empty stack trace except for exceptions.
    /// </summary>
    public enum RuntimePlatform
    {
        WindowsPlayer,
        OSXPlayer,
        LinuxPlayer,
        WindowsEditor,
        Android,
        IPhonePlayer,
        WebGLPlayer
    }

    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;
        public static event Action quitting;

        // settable by the host: a desktop player unless told otherwise
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static string dataPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "Data");
        public static string persistentDataPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "Data");
        public static string streamingAssetsPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "Data", "StreamingAssets");

        public static void Quit()
        {
            Laufzeit.AnwendungBeenden();
            if (quitting != null)
            {
                quitting();
            }
        }

        internal static void Loggen(string text, string stack, LogType typ)
        {
            if (logMessageReceived != null)
            {
                logMessageReceived(text, stack, typ);
            }
        }
    }

    public enum ScreenOrientation
    {
        Portrait,
        PortraitUpsideDown,
        LandscapeLeft,
        LandscapeRight,
        AutoRotation
    }

    public enum DeviceOrientation
    {
        Unknown,
        Portrait,
        PortraitUpsideDown,
        LandscapeLeft,
        LandscapeRight,
        FaceUp,
        FaceDown
    }

    public static class Screen
    {
        // settable by the host: landscape unless told otherwise
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Application.Loggen(message == null ? "Null" : message.ToString(), string.Empty, LogType.Log);
        }

        public static void LogWarning(object message)
        {
            Application.Loggen(message == null ? "Null" : message.ToString(), string.Empty, LogType.Warning);
        }

        public static void LogError(object message)
        {
            Application.Loggen(message == null ? "Null" : message.ToString(), string.Empty, LogType.Error);
        }

        public static void LogException(Exception exception)
        {
            Application.Loggen(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? string.Empty, LogType.Exception);
        }
    }

    public class TextAsset : Object
    {
        private readonly string inhalt;

        public TextAsset(string text)
        {
            inhalt = text;
        }

        public string text
        {
            get { return inhalt; }
        }
    }

    public static class Resources
    {
        // the files under the build output's Resources/ folder, as Unity finds them in Assets/Resources
        public static T Load<T>(string path) where T : Object
        {
            // Only a .txt file is found, and any type but TextAsset gives null, whereas Unity also
            // loads text assets from .json, .bytes and other extensions, as well as other asset
            // types.
            string datei = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            if (typeof(T) != typeof(TextAsset) || !File.Exists(datei))
            {
                return null;
            }
            TextAsset asset = new TextAsset(File.ReadAllText(datei));
            asset.name = Path.GetFileName(path);
            return asset as T;
        }
    }
}
