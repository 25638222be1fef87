// Stand-in for the Firebase Analytics plug-in (Firebase.Analytics; nothing is sent): LogEvent prints
// "[analytics] NAME" while collection is enabled (the default, as in the SDK).
using System;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        static bool s_Enabled = true;

        public static void SetAnalyticsCollectionEnabled(bool enabled)
        {
            s_Enabled = enabled;
        }

        public static void LogEvent(string name)
        {
            if (s_Enabled)
                Console.WriteLine("[analytics] " + name);
        }
    }
}
