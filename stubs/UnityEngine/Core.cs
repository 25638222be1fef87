// Stand-in for Unity's small core statics (Unity is not on this machine): Time (simulated by Host),
// Random (seeded, so runs repeat), Debug (one line a message on standard output), Screen (1280 x 720),
// Application, their enums, SerializeField and the coroutine yield instructions.
using System;

namespace UnityEngine
{
    public static class Time
    {
        internal static double s_time, s_unscaledTime, s_fixedTime;
        internal static float s_deltaTime, s_unscaledDeltaTime, s_timeScale = 1f;
        internal static int s_frameCount;
        public static float time => (float)s_time;
        public static float deltaTime => s_deltaTime;
        public static float unscaledTime => (float)s_unscaledTime;
        public static float unscaledDeltaTime => s_unscaledDeltaTime;
        public static float fixedDeltaTime { get; set; } = Host.FrameTime;
        public static int frameCount => s_frameCount;
        public static float timeScale
        {
            get => s_timeScale;
            set => s_timeScale = value < 0f ? 0f : value;
        }
    }

    public static class Random
    {
        internal static System.Random s_rng = new System.Random(0);
        // Unity: the float form includes max, the int form excludes it (unless min == max).
        public static float Range(float min, float max) => min + (float)s_rng.NextDouble() * (max - min);
        public static int Range(int min, int max) => max <= min ? min : s_rng.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine("[log] " + message); }
        public static void LogWarning(object message) { Console.WriteLine("[warning] " + message); }
        public static void LogError(object message) { Console.WriteLine("[error] " + message); }
        // One line on standard output; the stack goes to standard error for whoever debugs.
        public static void LogException(Exception e)
        {
            Console.WriteLine("[exception] " + e.GetType().Name + ": " + e.Message);
            Console.Error.WriteLine(e);
        }
    }

    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
    }

    public static class Application
    {
        public static NetworkReachability internetReachability => Host.Reachability;
        public static RuntimePlatform platform => Host.Platform;
        public static SystemLanguage systemLanguage => Host.Language;
        public static void OpenURL(string url) { Console.WriteLine("[url] " + url); }
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }
    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }
    public enum SystemLanguage { English = 10, Japanese = 22 }
    public enum ThreadPriority { Normal = 2 }
    public enum ScreenOrientation { LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    // Coroutine yields; Host's coroutine runner (Component.cs) reads them.
    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    // WWW (or anything a coroutine can wait on) implements this: the coroutine resumes once IsDone.
    internal interface IAsyncYield
    {
        bool IsDone { get; }
    }
}
