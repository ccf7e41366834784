/*
 * Holds shared static settings and text for the game: defaults, name and place pools, trip and
 * mission messages, and a few mutable static counters and flags.
 */
using UnityEngine;

public class GameConstants
{

    public static string _PackageName = string.Empty;

    public static string _GameName = string.Empty;
    public static string _MoreApps = string.Empty;
    public static string _PrivacyPolicy = string.Empty;
    public static string _RateUs = "https://play.google.com/store/apps/details?id=" + _PackageName;

    /// <summary>
    /// Fallback used when no Total_Coins or Total_XP value is saved, in the purchase and coin
    /// display code.
    /// </summary>
    public static int _TotalCoins = 0;
    public static bool islovincall = false;
    /// <summary>
    /// Three entries, each naming a whole passenger group in one string rather than one person.
    /// </summary>
    public static string[] passengernames = new string[]
    {
        "Steve , Joseph & Celine",
        "Dave , Ajay & Alea",
        "Aprin , Emmanuel & Josh"
    };

    public static string[] maleNames = new string[]
    {
            "Steve",
            "John",
            "Joseph",
            "Dave",
            "Emmanuel",
            "Stephen",
            "Josh",
            "Ajay"
    };

    public static string[] femaleNames = new string[]
    {
            "Michelle",
            "Celine",
            "Sarah",
            "Lourene",
            "Aprin",
            "Janjua",
            "Alea"
    };

    /// <summary>
    /// Six place names; the trailing comma after the last entry adds no extra element.
    /// </summary>
    public static string[] placesNames = new string[]
    {
        "DownTown Street No# 4",
        "Bank Square Street 2",
        "Neo Street",
        "Amanah Mall Street",
        "New Outer Park Street 4",
        "Uptown Alley",

    };
    public static string[] completeTour = new string[]
    {
        "ThankYou! Mate. That was an awesome trip.",
        "Wow! You are an amazing Driver in Town.",
        "Awesome! Thankyou for the tour.",
        "That was a nice drive.",
        "Mate! That was a very good tour.",
        "Mate! Thanks for the Ride"
    };

    /// <summary>
    /// A plain static int starting at 0; static fields keep their value across scene loads for as
    /// long as the app runs.
    /// </summary>
    public static int currentSpawnPoint = 0;



    public static int currentMode = 0;


    ///   Mission Driving Story

    public static float[] missionsTime = new float[]{260f ,260f ,300f ,480f, 520f};
    /// <summary>
    /// Five objectives, the same count as missionsTime above, so the same index is valid in both.
    /// </summary>
    public static string[] missionsObjective = new string[]
    {
        "Hey! Pick and Drop a Customer waiting. Hurry Up!",
        "Today's Misson! Pick and Drop 2 Customers.",
        "Today's Misson! Pick and Drop 2 Customers.",
        "Give Pick and Drop to 3 Customers.",
        "Final Mission! Provide Pick n Drop to 4 Customers. Thankyou.",
    };
    // Driving School Mode
    public static string[] drivingtestObjective = new string[]
    {
        "Beginner TEST! Drive Carefully without Colliding anywhere.",
        "Advance TEST!Drive Carefully without Colliding anywhere.",
        "Pro TEST!Drive Carefully without Colliding anywhere.",
    };

    public static int watchVideoAdCount = 1;
    public static bool pickpassenger = false;
}
