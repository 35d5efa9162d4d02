// Stand-in for the AdMob plug-in (AdmobAd), not the real one: it prints what an ad service would be asked to
// show, and shows no ad.
using System;
using UnityEngine;

namespace AdmobAd;

public enum AdLayout
{
    Top,
    Bottom
}

public class ManagerGoogle : MonoBehaviour
{
    public static ManagerGoogle Instance;

    private void Awake()
    {
        Instance = this;
    }

    public void RepositionBanner(AdLayout layout) => Console.WriteLine($"ad: a banner at the {layout}, none shown");

    public void ShowFullscreenBanner() => Console.WriteLine("ad: a fullscreen banner, none shown");
}
