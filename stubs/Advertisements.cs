// Stand-in for the Unity Ads service (UnityEngine.Advertisements), which can't be had here: showing
// an ad prints one line that says so and counts it.
using System;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        internal static int shown;

        public static void Show(string placementId)
        {
            shown++;
            Console.WriteLine("Ad shown: " + placementId);
        }
    }
}
