// Stand-in for the Firebase Analytics plug-in (Firebase.Analytics): events are logged.
namespace Firebase.Analytics
{
    public class FirebaseAnalytics
    {
        public static void LogEvent(string name)
        {
            UnityEngine.Debug.Log("[Firebase] event " + name);
        }
    }
}
