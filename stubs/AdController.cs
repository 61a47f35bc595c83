// Stand-in for the ad service's AdController, which is not rebuilt: it prints each call and serves
// no ad.
using System;

public static class AdController
{
    public const int TYPE_DISPLAY = 1;

    public static void initAdWithSectionId(string sectionId, int type) =>
        Console.WriteLine("AdController.initAdWithSectionId " + sectionId + " " + type);

    public static void loadAdToCache() => Console.WriteLine("AdController.loadAdToCache");

    public static void loadAd() => Console.WriteLine("AdController.loadAd");
}
