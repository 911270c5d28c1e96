// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): initialising prints the app id.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) => Console.WriteLine("mobile ads " + appId);
    }
}
