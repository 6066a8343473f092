// Stand-in for MarcTron.Admob (assembly Plugin.MtAdmob): no ad service is reached; the interstitial writes
// what it loads and shows, and a banner only holds its ad unit id.
using System;
using Xamarin.Forms;

namespace MarcTron.Plugin
{
    public class CrossMTAdmob
    {
        public static CrossMTAdmob Current { get; } = new CrossMTAdmob();

        string interstitial;

        public void LoadInterstitial(string adUnitId)
        {
            interstitial = adUnitId;
            Console.WriteLine("interstitial loaded: " + adUnitId);
        }

        /// <summary>
        /// Writes the id instead of showing an ad.
        /// </summary>
        public void ShowInterstitial()
        {
            Console.WriteLine("interstitial shown: " + interstitial);
        }
    }
}

namespace MarcTron.Plugin.Controls
{
    public class MTAdView : View
    {
        public string AdsId { get; set; }
    }
}
