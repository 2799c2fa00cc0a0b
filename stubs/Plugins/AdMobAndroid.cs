// Stand-in of the ad plug-in (AdMobAndroid): no ads are served here; it prints what it was asked.
using UnityEngine;

public enum AdMobAndroidAd { phone320x50, tablet300x250 }

public static class AdMobAndroid
{
    /// <summary>The screen density the plug-in reports; the host or a test may set another.</summary>
    public static float density = 1;

    public static void init(string publisherId) => Debug.Log("AdMob: init " + publisherId);
    public static float getScreenDensity() => density;
    public static void createBanner(AdMobAndroidAd type, float x, float y) => Debug.Log($"AdMob: createBanner {type} at {x}, {y}");
    public static void destroyBanner() => Debug.Log("AdMob: destroyBanner");
}
