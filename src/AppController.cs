public class AppController
{
    /// <summary>
    /// Set by Lovin from AppLovin's interstitial and video events.
    /// </summary>
    public static bool adShowing;
}
