// Stand-in for the Chartboost SDK (ChartboostSDK): no ads are shown; requests are logged and recorded.
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation("Default");

        readonly string name;

        public CBLocation(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }
    }

    public static class Chartboost
    {
        /// <summary>The location of every interstitial asked for; none is ever shown.</summary>
        public static readonly List<string> InterstitialsAsked = new List<string>();

        static Chartboost()
        {
            EngineHost.Resetting += InterstitialsAsked.Clear;
        }

        public static void showInterstitial(CBLocation location)
        {
            InterstitialsAsked.Add(location.ToString());
            Debug.Log("[Chartboost] showInterstitial " + location + ": no ad");
        }
    }
}
