// Stand-in for the Google Analytics v3 Unity plugin's GoogleAnalyticsV3 (as modified by the project); it logs hits to standard output.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    /// <summary>Player level sent along with every hit.</summary>
    public static int PLAYER_LEVEL;

    public void StartSession() { Debug.Log("GA session start (level " + PLAYER_LEVEL + ")"); }
    public void StopSession() { Debug.Log("GA session stop (level " + PLAYER_LEVEL + ")"); }
    public void LogScreen(string title) { Debug.Log("GA screen: " + title + " (level " + PLAYER_LEVEL + ")"); }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Debug.Log("GA event: " + eventCategory + " / " + eventAction + " / " + eventLabel + " / " + value + " (level " + PLAYER_LEVEL + ")");
    }
}
