using System;
using UnityEngine;
#if UNITY_ADS
using UnityEngine.Advertisements;
#endif
using GoogleMobileAds.Api;
using GoogleMobileAds;

namespace GoogleMobileAds.Api

{
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }
}
