/*
 * Sends the game's analytics events to Firebase Analytics, the event name being the FireBaseID's
 * name.
 */
using Firebase.Analytics;

public class CFirebaseAnalytics : Singleton<CFirebaseAnalytics>
{
    public void Init()
    {
        FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
    }

    public void Analytics(FireBaseID id)
    {
        FirebaseAnalytics.LogEvent(id.ToString());
    }
}
