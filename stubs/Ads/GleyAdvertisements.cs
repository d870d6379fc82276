// Stand-in for Gley's mobile ads plugin (Advertisements and its advertiser lists): no ads are shown; calls are logged and recorded.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum BannerPosition
{
    TOP,
    BOTTOM
}

public enum BannerType
{
    SmartBanner
}

public class MediationSettings
{
    public string advertiserName;
}

/// <summary>One entry of an advertiser list.</summary>
public class Advertiser
{
    public AdvertiserScript advertiserScript;
    public MediationSettings mediationSettings;
}

/// <summary>
/// One ad network. Nothing is ever available by itself: a test calls MakeInterstitialReady(), and
/// the next interstitial request reports back once; a rewarded video is never ready.
/// </summary>
public class AdvertiserScript
{
    public readonly string name;
    bool interstitialReady;

    public AdvertiserScript(string name)
    {
        this.name = name;
    }

    public void ShowBanner(BannerPosition position, BannerType bannerType)
    {
        Advertisements ads = Advertisements.Instance;
        ads.BannerShown = true;
        ads.BannerPositionShown = position;
        ads.Record("banner " + name + " " + position + " " + bannerType);
    }

    public bool IsInterstitialAvailable()
    {
        return interstitialReady;
    }

    public void ShowInterstitial(Action interstitialClosed)
    {
        Advertisements.Instance.Record("interstitial " + name + (interstitialReady ? " shown" : " not ready"));
        if (interstitialReady)
        {
            interstitialReady = false;
            if (interstitialClosed != null)
            {
                interstitialClosed();
            }
        }
    }

    public void ShowRewardVideo(Action<bool> completeMethod)
    {
        Advertisements.Instance.Record("rewarded " + name + " not ready");
    }

    public void RequestAdReload()
    {
        Advertisements.Instance.Record("reload " + name);
    }

    /// <summary>Test hook: the next interstitial request is shown and closed.</summary>
    public void MakeInterstitialReady()
    {
        interstitialReady = true;
    }
}

/// <summary>
/// The three advertiser lists hold the same networks in the same order: 0 Admob, 1 Chartboost,
/// 2 Unity, 3 AppLovin (AdsHandler's default indexes). Every call is added to Requests.
/// </summary>
public class Advertisements
{
    public const int UnityIndex = 2;

    static Advertisements instance;

    public bool debug;
    public bool BannerShown;
    public BannerPosition BannerPositionShown;
    public readonly List<string> Requests = new List<string>();
    readonly List<Advertiser> advertisers = new List<Advertiser>();

    static Advertisements()
    {
        EngineHost.Resetting += Reset;
    }

    Advertisements()
    {
        foreach (string advertiserName in new[] { "Admob", "Chartboost", "Unity", "AppLovin" })
        {
            advertisers.Add(new Advertiser
            {
                advertiserScript = new AdvertiserScript(advertiserName),
                mediationSettings = new MediationSettings { advertiserName = advertiserName }
            });
        }
    }

    public static Advertisements Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new Advertisements();
            }
            return instance;
        }
    }

    /// <summary>Drops the instance, its records and readiness (also run by EngineHost.Reset).</summary>
    public static void Reset()
    {
        instance = null;
    }

    public void SetUserConsent(bool accept)
    {
        Record("consent " + accept);
    }

    public void Initialize()
    {
        Record("initialize");
    }

    public List<Advertiser> GetBannerAdvertisers()
    {
        return new List<Advertiser>(advertisers);
    }

    public List<Advertiser> GetInterstitialAdvertisers()
    {
        return new List<Advertiser>(advertisers);
    }

    public List<Advertiser> GetRewardedAdvertisers()
    {
        return new List<Advertiser>(advertisers);
    }

    /// <summary>Goes through the interstitial list and shows the first available one, if any.</summary>
    public void ShowInterstitial(Action interstitialClosed)
    {
        Record("interstitial");
        foreach (Advertiser advertiser in advertisers)
        {
            if (advertiser.advertiserScript.IsInterstitialAvailable())
            {
                advertiser.advertiserScript.ShowInterstitial(interstitialClosed);
                return;
            }
        }
    }

    public void HideBanner()
    {
        BannerShown = false;
        Record("hide banner");
    }

    internal void Record(string request)
    {
        Requests.Add(request);
        Debug.Log("[Gley Ads] " + request);
    }
}
