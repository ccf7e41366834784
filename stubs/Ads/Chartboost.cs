// Stand-in for the Chartboost SDK (ChartboostSDK): interstitials are cached per location and shown
// once; nothing is shown; what would show is printed.
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
    public static class CBSettings
    {
        /// <summary>Set from the editor only; nothing checks the id here.</summary>
        public static void setAppId(string appId, string appSignature) { }
    }

    public sealed class CBLocation
    {
        public static readonly CBLocation MainMenuEnd = new CBLocation("MainMenuEnd");
        public static readonly CBLocation Static = new CBLocation("Static");
        public static readonly CBLocation GameLoopEnd = new CBLocation("GameLoopEnd");

        readonly string name;

        CBLocation(string name) => this.name = name;

        public override string ToString() => name;
    }

    public static class Chartboost
    {
        static readonly HashSet<CBLocation> cached = new HashSet<CBLocation>();

        public static void cacheInterstitial(CBLocation location) => cached.Add(location);

        public static bool hasInterstitial(CBLocation location) => cached.Contains(location);

        /// <summary>Prints the cached interstitial and removes it; nothing shows when none is cached.</summary>
        public static void showInterstitial(CBLocation location)
        {
            if (cached.Remove(location))
                Debug.Log("Chartboost: interstitial at " + location);
        }
    }
}
