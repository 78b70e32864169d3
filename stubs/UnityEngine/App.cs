// Stand-in for Unity's Debug, Application, RuntimePlatform, SystemLanguage, Screen, SleepTimeout,
// Time and Input, as a phone (Android, 1080x1920) would answer them. Debug writes to Engine.Out.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Out.WriteLine(message);
        }

        /// <summary>
        /// Unity tells warnings and errors apart by log type; this stub marks them only with a text
        /// prefix on the same output.
        /// </summary>
        public static void LogWarning(object message)
        {
            Engine.Out.WriteLine("[warning] " + message);
        }

        public static void LogError(object message)
        {
            Engine.Out.WriteLine("[error] " + message);
        }

        // The exception's type, message and stack trace, then each inner exception's, as Unity shows them.
        public static void LogException(Exception exception)
        {
            Engine.Out.WriteLine("[exception] " + exception.GetType().Name + ": " + exception.Message);
            Engine.Out.WriteLine(exception.StackTrace);
            for (Exception inner = exception.InnerException; inner != null; inner = inner.InnerException)
            {
                Engine.Out.WriteLine("---> " + inner.GetType().Name + ": " + inner.Message);
                Engine.Out.WriteLine(inner.StackTrace);
            }
        }
    }

    public enum RuntimePlatform
    {
        Android,
        IPhonePlayer
    }

    public enum SystemLanguage
    {
        English
    }

    public static class Application
    {
        public static bool isEditor => false;

        public static RuntimePlatform platform => RuntimePlatform.Android;

        public static SystemLanguage systemLanguage => SystemLanguage.English;

        public static string version => "1.0";

        public static int targetFrameRate { get; set; } = -1;

        /// <summary>
        /// Unity's Quit ends the player; this stub only sets Engine.Quit.
        /// </summary>
        public static void Quit()
        {
            Engine.Quit = true;
        }

        /// <summary>
        /// Prints the link instead of opening it, unlike Unity.
        /// </summary>
        public static void OpenURL(string url)
        {
            Engine.Out.WriteLine("OpenURL: " + url);
        }
    }

    public static class Screen
    {
        public static int width => 1080;

        public static int height => 1920;

        public static float dpi => 440;

        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;

        /// <summary>
        /// Internal here, while Unity exposes SystemSetting as a public constant.
        /// </summary>
        internal const int SystemSetting = -2;
    }

    // Set by Engine.Frame.
    public static class Time
    {
        public static float deltaTime { get; internal set; }

        /// <summary>
        /// Fixed here, whereas Unity lets fixedDeltaTime be set.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;

        public static float time { get; internal set; }

        public static float timeScale { get; set; } = 1;

        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            deltaTime = 0;
            time = 0;
            timeScale = 1;
            frameCount = 0;
        }
    }

    // The pointer is fed by Engine.Pointer and Engine.Scroll; button 0 is the only one.
    public static class Input
    {
        internal static bool held;
        internal static Vector3 position;
        internal static float pendingScroll;
        // A press given since the last frame: the next frame sees the button go down.
        internal static bool pressed;
        private static bool down;

        public static Vector3 mousePosition => position;

        public static Vector2 mouseScrollDelta { get; private set; }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && down;
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && held;
        }

        internal static void BeginFrame()
        {
            down = pressed;
            pressed = false;
            mouseScrollDelta = new Vector2(0, pendingScroll);
            pendingScroll = 0;
        }

        internal static void EndFrame()
        {
            down = false;
            mouseScrollDelta = new Vector2(0, 0);
        }

        internal static void Reset()
        {
            held = false;
            position = Vector3.zero;
            pendingScroll = 0;
            pressed = false;
            down = false;
            mouseScrollDelta = new Vector2(0, 0);
        }
    }
}
