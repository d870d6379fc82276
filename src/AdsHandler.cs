using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using ChartboostSDK;
using UnityEngine.SceneManagement;

public class AdsHandler : MonoBehaviour
{
    /// <summary>
    /// Each index selects an entry in a Gley advertiser list and must be less than that list's
    /// Count, or the lookup throws.
    /// </summary>
    [SerializeField]
    private int AdmobInt;
    [SerializeField]
    private int ChartBoostInt=1;
    [SerializeField]
    private int UnityInt=2;
    [SerializeField]
    private int ApplovinInt;



    public string BannerID;
    public string IntestitialID;
    public string BannerIDIOS;
    public string IntestitialIDIOS;
    public string ChartBoostAppIdAndroid;
    public string ChartBoostSignIdAndroid;
    public string ChartBoostAppIdIOS;
    public string ChartBoostSignIdIOS;
    public string UnityAndroid;
    public string UnityIOS;
    public bool bannerPositionTop;
    public bool TestMode;
    private static AdsHandler instance=null;
    public static CallBack callback;


    #region Singleton
    private AdsHandler()
    {

    }

    public static AdsHandler Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new AdsHandler();
            }
            return instance;
        }
    }
    #endregion

    public delegate void CallBack();  

    public delegate void Callback<T>(T value);

    // Use this for initialization
    void Start()
    {
        // Consent is set before Initialize so that it applies to the first ad requests.
        Advertisements.Instance.SetUserConsent(true);
        Advertisements.Instance.Initialize(); 
        // Keeps this object alive across scene loads, so the banner and callbacks outlive the
        // scene that created them.
        DontDestroyOnLoad(gameObject);


        LoadUnityAD();
        ShowBanner();
        ShowChartbost();
        
            
       
    }

    //Chart Boost Ad
    public void ChartboostInit()
    {
        // ChartBoostInt is an index into the interstitial list, not an advertiser id.
        Advertisements.Instance.GetInterstitialAdvertisers()[ChartBoostInt].advertiserScript.ShowInterstitial(InterstitialClosed);  
    }
         
    public void ShowChartbost()
    {
        Chartboost.showInterstitial(CBLocation.Default);             
    }
    //Chart Boost End

    //Intestital Ad             
    public void ShowIntestitial()
    {
        for (int i = 0; i < Advertisements.Instance.GetInterstitialAdvertisers().Count; i++)
        {
            Debug.Log(Advertisements.Instance.GetInterstitialAdvertisers()[i].mediationSettings.advertiserName); 
        }

        Advertisements.Instance.ShowInterstitial(InterstitialClosed);
        Debug.Log("Intestitial Calling "+ Advertisements.Instance.GetInterstitialAdvertisers().Count);
    }


    public void LoadIntestitialApplovin()
    {
       
    }

    public void ShowIntestitialApplovin()
    {
       
    }
        

    public void ShowIntestitialAdmob()
    {
        // AdmobInt is used to index the banner list here, so the banner and interstitial scripts
        // must sit at the same position.
        Advertisements.Instance.GetBannerAdvertisers()[AdmobInt].advertiserScript.ShowInterstitial(InterstitialClosed);     
        Debug.Log("Intestitial Calling Admob ");
    }
    //Intestital End

    //Unity Ad   

    public void LoadUnityAD()
    {          
        // Initialization happens only on platforms that support Unity Ads; TestMode is passed
        // through unchanged.
        if (UnityEngine.Advertisements.Advertisement.isSupported)
        {
            Debug.Log("Call Unity Ad");
#if UNITY_IOS
            UnityEngine.Advertisements.Advertisement.Initialize(UnityIOS, TestMode);
#else
            UnityEngine.Advertisements.Advertisement.Initialize(UnityAndroid, TestMode);
#endif
        }       
    }
    public void ShowUnityAd()
    {
        if (UnityEngine.Advertisements.Advertisement.IsReady())
        {
            UnityEngine.Advertisements.Advertisement.Show();
        }
    }  

    public static void PlayUnityVideoAd(Callback<bool> onVideoPlayed)
    {
        
        // When the video is not ready, onVideoPlayed is never called, so callers must not wait on
        // it.
        if (UnityEngine.Advertisements.Advertisement.IsReady("rewardedVideo"))
        {
            var options = new UnityEngine.Advertisements.ShowOptions
            {
                resultCallback = result =>
                {
                    switch (result)
                    {
                        case UnityEngine.Advertisements.ShowResult.Finished:
                            // Only a fully watched video reports true; skipped, failed and any
                            // other result report false.
                            onVideoPlayed(true);
                            break;
                        case UnityEngine.Advertisements.ShowResult.Skipped:
                            onVideoPlayed(false);
                            break;
                        case UnityEngine.Advertisements.ShowResult.Failed:
                            onVideoPlayed(false);
                            break;
                        default:
                            onVideoPlayed(false);
                            break;
                    }
                }
            };

            UnityEngine.Advertisements.Advertisement.Show("rewardedVideo", options);
        }
    }

    //Unity End

    //Banner Ad
    public void ShowBanner()
    {
       
        if (bannerPositionTop)
        {
            Advertisements.Instance.GetBannerAdvertisers()[AdmobInt].advertiserScript.ShowBanner(BannerPosition.TOP, BannerType.SmartBanner);
            Debug.Log("Banner Ads Top call ");
        }
        else
        {
            Advertisements.Instance.GetBannerAdvertisers()[AdmobInt].advertiserScript.ShowBanner(BannerPosition.BOTTOM, BannerType.SmartBanner);
            Debug.Log("Banner Ads Bottom call ");
        }

        // The banner is requested again after two seconds, using bannerPositionTop as it is at
        // that moment.
        StartCoroutine(DelayBannerShow());   
    }

   

    public void ChangeBannerPosition(bool isOntop)
    {
        // The current banner is hidden first so that only one stays on screen. bannerPositionTop
        // is left unchanged, so a pending delayed show still uses the old position.
        Advertisements.Instance.HideBanner();
        if (isOntop)
        {
            Advertisements.Instance.GetBannerAdvertisers()[AdmobInt].advertiserScript.ShowBanner(BannerPosition.TOP, BannerType.SmartBanner);
        }
        else
        {
            Advertisements.Instance.GetBannerAdvertisers()[AdmobInt].advertiserScript.ShowBanner(BannerPosition.BOTTOM, BannerType.SmartBanner);
        }
    }

    IEnumerator DelayBannerShow()
    {
        yield return new WaitForSeconds(2f);
        if (bannerPositionTop)
        {
            Advertisements.Instance.GetBannerAdvertisers()[AdmobInt].advertiserScript.ShowBanner(BannerPosition.TOP, BannerType.SmartBanner);
            Debug.Log("Banner Ads Top call ");
        }
        else
        {
            Advertisements.Instance.GetBannerAdvertisers()[AdmobInt].advertiserScript.ShowBanner(BannerPosition.BOTTOM, BannerType.SmartBanner);
            Debug.Log("Banner Ads Bottom call ");
        }
    }



    public void HideBanner()
    {
        Advertisements.Instance.HideBanner();
    }

    public void RemoveBanner()
    {
        Advertisements.Instance.HideBanner();
    }

    public void loadInterstitial()
    {
        Advertisements.Instance.GetBannerAdvertisers()[AdmobInt].advertiserScript.RequestAdReload();
    }

  
    //Banner End

    //Rewarded video of Gley Unity
    public void ShowRewardedVedioGleyUnity()
    {
        // UnityInt indexes the rewarded advertiser list.
        Advertisements.Instance.GetRewardedAdvertisers()[UnityInt].advertiserScript.ShowRewardVideo(CompleteMethod);
    }
    //Rewarded video end

    void onInterstitialEvent(string eventName, string msg)
    {
        Debug.Log("handler onAdmobEvent---" + eventName + "   " + msg); 
    }

    void onBannerEvent(string eventName, string msg)
    {
        Debug.Log("handler onAdmobBannerEvent---" + eventName + "   " + msg);
    }

    void onRewardedVideoEvent(string eventName, string msg)
    {
        Debug.Log("handler onRewardedVideoEvent---" + eventName + "   " + msg);
    }

    void CompleteMethod(bool completed)
    {
        if (Advertisements.Instance.debug)
        {         
            Debug.Log("Completed " + completed);
        }

       
    }
    void InterstitialClosed()
    {
        if (Advertisements.Instance.debug)
        {
            Debug.Log("Interstitial closed -> Resume Game ");
        }   
    }


    public void ShowRewardedVideo()
    {
        // Create instance of ShowOptions and specify the callback method.
        ShowOptions options = new ShowOptions();
        options.resultCallback = AdCallbackhandler;

        if (UnityEngine.Advertisements.Advertisement.IsReady("rewardedVideo"))
        {
            // Show the Ad, then wait for the player to finish and the Ad handler to be called.
            // On video completion, AdCallbackhandler(ShowResult.Finished) will be called.
            UnityEngine.Advertisements.Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            // No ad is shown on this path; the caller has to call again once loading has finished.
            LoadUnityAD();
        }
    }
    private void AdCallbackhandler(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("Ad Finished. Rewarding player...");
                // The static callback fires only on a finished video, and it is shared by every
                // caller that sets it.
                if(callback != null) callback();
                break;
            case ShowResult.Skipped:
                Debug.Log("Ad skipped. Son, I am dissapointed in you");
                break;
            case ShowResult.Failed:
                Debug.Log("I swear this has never happened to me before");
                break;
        }
        
    }

    private IEnumerator ShowAdWhenReady()
    {
        // Polls once per frame; yield return null still runs while Time.timeScale is 0, and the
        // loop never ends if the ad never becomes ready.
        while (!UnityEngine.Advertisements.Advertisement.IsReady("rewardedVideo"))
        {
            yield return null;
        }
        ShowOptions options = new ShowOptions();
        options.resultCallback = AdCallbackhandler;
        Advertisement.Show("rewardedVideo", options);
    }

    public void ShowAd()
    {
        StartCoroutine(ShowAdWhenReady());
    }

    //Application Lovin
    private void onAppLovinEventReceived(string ev)
    {
        UnityEngine.Debug.Log(ev);
        if (ev.Contains("REWARDAPPROVEDINFO"))
        {
            char[] delimiterChars = { '|' };
            string[] words = ev.Split(delimiterChars);
            // The event text is split on '|' and fields 1 and 2 are read, so a reward event needs
            // at least three parts and a numeric amount; otherwise Split indexing or Double.Parse
            // throws.
            double amount = System.Double.Parse(words[1]);
            string currency = words[2];
        }
        if (ev.Equals("DISPLAYEDINTER") || ev.Equals("VIDEOBEGAN"))
        {
            // A full-screen ad freezes scaled game time and all audio until a matching hide or
            // stop event arrives.
            Time.timeScale = 0f;
            AudioListener.pause = true;
        }
        if (ev.Equals("HIDDENINTER") || ev.Equals("VIDEOSTOPPED"))
        {
            // Resume always sets the scale to 1, whatever it was before the ad.
            Time.timeScale = 1f;
            AudioListener.pause = false;
        }
        if (ev.Equals("LOADEDINTER"))
        {
        }
        if (ev.Equals("LOADFAILED"))
        {
        }
    }
   



}
