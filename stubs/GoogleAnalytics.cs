// Stand-in for the Google Analytics plug-in, which can't be had here: a screen hit is printed, not sent.
public class GoogleAnalytics
{
    public static readonly GoogleAnalytics instance = new GoogleAnalytics();

    public void LogScreen(string title)
    {
        UnityEngine.Debug.Log("Analytics: screen " + title);
    }
}
