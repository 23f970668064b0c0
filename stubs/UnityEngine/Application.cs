// Stand-in for UnityEngine.Application, Time, Screen and SleepTimeout (headless engine stand-in;
// see README). Time follows the frames that EngineLoop.RunFrame simulates.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        WebGLPlayer = 17,
        WP8Player = 20
    }

    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        private static string persistentPath;

        // The folder named by PERSISTENT_DATA_PATH, else "save" under the working folder.
        public static string persistentDataPath
        {
            get
            {
                if (persistentPath == null)
                {
                    string env = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                    persistentPath = Path.TrimEndingDirectorySeparator(Path.GetFullPath(string.IsNullOrEmpty(env) ? "save" : env));
                    Directory.CreateDirectory(persistentPath);
                }
                return persistentPath;
            }
        }

        public static string dataPath
        {
            // The folder of the running program here, not the player's data folder that Unity
            // reports.
            get { return Path.TrimEndingDirectorySeparator(AppContext.BaseDirectory); }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(dataPath, "StreamingAssets"); }
        }

        public static bool isPlaying
        {
            // Fixed true; Unity reports false in the Editor outside Play mode.
            get { return true; }
        }

        public static RuntimePlatform platform
        {
            // Fixed to Android whatever the host system, so platform checks in game code take the
            // Android branch.
            get { return RuntimePlatform.Android; }
        }

        // Sets EngineLoop.QuitRequested; the host stops.
        public static void Quit()
        {
            EngineLoop.QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            // Only logs the address; Unity hands it to the system to open.
            Debug.Log("Application.OpenURL: " + url);
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback handlers = logMessageReceived;
            if (handlers == null)
            {
                return;
            }
            try
            {
                handlers(condition, stackTrace, type);
            }
            catch (Exception e)
            {
                Console.WriteLine("[Exception] in logMessageReceived: " + e);
            }
        }

        internal static void Reset()
        {
            persistentPath = null;
            logMessageReceived = null;
        }
    }

    public static class Time
    {
        internal static double frameTime;
        internal static double fixedTime;
        internal static double realTime;
        internal static float frameDelta;
        internal static float unscaledFrameDelta;
        internal static bool inFixedStep;
        private static int frames;

        public static float time
        {
            get { return (float)(inFixedStep ? fixedTime : frameTime); }
        }

        // The fixed step inside FixedUpdate, else the frame's scaled step.
        public static float deltaTime
        {
            get { return inFixedStep ? fixedDeltaTime : frameDelta; }
        }

        // The frame's real step, whatever timeScale is.
        public static float unscaledDeltaTime
        {
            get { return unscaledFrameDelta; }
        }

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float timeScale { get; set; } = 1f;

        // Follows simulated (unscaled) time.
        public static float realtimeSinceStartup
        {
            get { return (float)realTime; }
        }

        public static int frameCount
        {
            get { return frames; }
        }

        internal static void BeginFrame(float dt)
        {
            frames++;
            realTime += dt;
            unscaledFrameDelta = dt;
            // No cap here; Unity limits a frame's step to Time.maximumDeltaTime.
            frameDelta = dt * timeScale;
            frameTime += frameDelta;
        }

        internal static void BeginFixedStep()
        {
            fixedTime += fixedDeltaTime;
            inFixedStep = true;
        }

        internal static void Reset()
        {
            frameTime = fixedTime = realTime = 0;
            frameDelta = unscaledFrameDelta = 0f;
            inFixedStep = false;
            frames = 0;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
        }
    }

    // A fixed portrait phone screen.
    public static class Screen
    {
        public static int width
        {
            get { return 1080; }
        }

        public static int height
        {
            get { return 1920; }
        }

        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
