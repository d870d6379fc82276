// Support jobs 21-26: sound, ads, GameManager, screenshot, small behaviours, geometry.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ChartboostSDK;
using Telbevex.GeometryMath;
using Telbevex.SpriteDeformerTools;
using Timers;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

public class SupportTests : EngineTest
{
    /// <summary>
    /// Unity's Vector3 == treats nearly equal vectors as equal, so float rounding in the geometry
    /// results does not fail these checks.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True(expected == actual, expected + " != " + actual);

    static bool Plays(AudioSource s, AudioClip c) => s.isPlaying && s.clip == c;

    static void Load()
    {
        SceneManager.LoadScene("PSM_Mob_MainMenu0");
        // One Step lets the LoadScene call take effect before anything is checked.
        Step();
    }

    // Job 21: a second SoundManager removes itself, the first survives a load; play calls keep their promises.
    [Fact]
    public void SupportSoundManager()
    {
        SoundManager sm = Sound();
        Step();
        GameObject second = Add<SoundManager>("Second").gameObject;
        Step();
        Load();
        // Unity's == reports the destroyed second manager as null. The first manager survives the
        // load and is still the static instance.
        Assert.True(second == null && sm != null && SoundManager.instance == sm);
        AudioSource e = sm.efxSource, bg = sm.efxBackgrondSource;
        sm.PlaySingle(sm.click);
        sm.PlaySingleAtEnd(sm.drop);
        sm.PlayMusicInDrag(sm.squicy);
        sm.PlaySingleAtEndAndStop(sm.drop);
        // After the three calls made while click is playing, efxSource still plays click, so none
        // of them took over the source at once.
        Assert.True(Plays(e, sm.click));
        Run(1.1f);
        sm.PlaySingleAtEnd(sm.drop);
        sm.PlayMusicInLoop(true);
        Run(2);
        // The drop queued at 1.1 s is the clip playing 2 s later, while the music loop was started
        // alongside it.
        Assert.True(Plays(e, sm.drop));
        sm.StopPlayingMusicWithVolume();
        Assert.True(!e.isPlaying && e.volume == 0);
        sm.PlayMusicInDrag(sm.squicy);
        Assert.True(Plays(e, sm.squicy) && e.volume == 1);
        sm.PlaySingleForSec(sm.shavingFoam, 0.5f);
        Run(0.4f);
        Assert.True(Plays(e, sm.shavingFoam));
        Run(0.2f);
        // At 0.4 s of a 0.5 s play the foam still sounds. By 0.6 s it has stopped, and loop is
        // off.
        Assert.True(!e.isPlaying && !e.loop);
        sm.RandomizeSfx(sm.relaxing);
        // The clip must come from relaxing, and the pitch must fall in 0.95 to 1.05.
        Assert.True(e.isPlaying && sm.relaxing.Contains(e.clip) && e.pitch >= 0.95f && e.pitch <= 1.05f);
        sm.PlayMusicEfxBGInLoop(sm.BG);
        Run(2);
        Assert.True(Plays(bg, sm.BG));
        sm.StopPlayingEfxBGMusicWithVolume();
        Assert.True(!bg.isPlaying && bg.volume == 0);
        sm.PlayBackgroundMusic(sm.sceneToy);
        Assert.True(Plays(bg, sm.sceneToy));
        sm.PlayCheeringSound();
        // The cheering sound plays on a new object with Unity's default name. It still exists at
        // 0.9 s and is destroyed by 1.1 s.
        GameObject ind = GameObject.Find("New Game Object");
        AudioSource s = ind.GetComponent<AudioSource>();
        Assert.True(s.isPlaying && sm.cheeringSounds.Contains(s.clip));
        Run(0.9f);
        Assert.True(ind != null);
        Run(0.2f);
        Assert.True(ind == null);
    }

    // Job 22: start: consent, init, banner (again 2 s later), Chartboost; banner moves/hides; interstitials.
    [Fact]
    public void SupportAdsStartBannerInterstitials()
    {
        Advertisements ads = Advertisements.Instance;
        AdsHandler h = Add<AdsHandler>("AdsHandler");
        Step();
        Load();
        Run(1.8f);
        var bottom = "banner Admob BOTTOM SmartBanner";
        Assert.Equal(new[] { "consent True", "initialize", bottom }, ads.Requests);
        Assert.True(Advertisement.isInitialized && ads.BannerShown);
        Assert.Equal(new[] { "Default" }, Chartboost.InterstitialsAsked);
        Run(0.3f);
        // Reading at 1.8 s and then 2.1 s shows the second bottom banner request arrives about 2 s
        // after the first.
        Assert.Equal(2, ads.Requests.Count(r => r == bottom));
        h.ChangeBannerPosition(true);
        // ^2 is the next-to-last request. Moving the banner hides it and then shows it again at
        // TOP.
        Assert.True(ads.Requests[^2] == "hide banner" && ads.BannerShown && ads.BannerPositionShown == BannerPosition.TOP);
        h.HideBanner();
        Assert.False(ads.BannerShown);
        ads.GetInterstitialAdvertisers()[Advertisements.UnityIndex].advertiserScript.MakeInterstitialReady();
        h.ShowIntestitial();
        h.ChartboostInit();
        h.ShowIntestitialAdmob();
        Assert.Contains("AppLovin", EngineHost.Logs);
        // TakeLast(4) covers exactly the requests made by the Unity, Chartboost and Admob
        // interstitial calls above.
        Assert.Equal(new[] { "interstitial", "interstitial Unity shown", "interstitial Chartboost not ready", "interstitial Admob not ready" }, ads.Requests.TakeLast(4));
    }

    // Job 22: only a finished video rewards (also via ShowAd); AppLovin events pause/resume time and sound.
    [Fact]
    public void SupportAdsRewardedAndAppLovin()
    {
        int rewards = 0;
        bool? played = null;
        AdsHandler.callback = () => rewards++;
        AdsHandler a = AdsHandler.Instance;
        a.ShowRewardedVideo();
        AdsHandler.PlayUnityVideoAd(v => played = v);
        Assert.True(Advertisement.isInitialized && played == null);
        Advertisement.MakeReady("rewardedVideo", ShowResult.Skipped);
        a.ShowRewardedVideo();
        Advertisement.MakeReady("rewardedVideo", ShowResult.Skipped);
        AdsHandler.PlayUnityVideoAd(v => played = v);
        // A Skipped result neither counts a reward nor reports true to the PlayUnityVideoAd
        // callback.
        Assert.True(rewards == 0 && played == false);
        a.ShowAd();
        Step(3);
        Advertisement.MakeReady("rewardedVideo", ShowResult.Finished);
        Step();
        // The video is readied only after ShowAd and three frames, yet the reward still arrives.
        // The test expects ShowAd to keep waiting until an ad is ready.
        Assert.Equal(1, rewards);
        GameObject go = Add<AdsHandler>("AdsHandler").gameObject;
        go.SendMessage("onAppLovinEventReceived", "DISPLAYEDINTER");
        float t = Time.time;
        Step(5);
        // Time.time is unchanged after five frames, which proves game time stood still while the
        // inter ad was displayed.
        Assert.True(Time.timeScale == 0 && AudioListener.pause && Time.time == t);
        go.SendMessage("onAppLovinEventReceived", "HIDDENINTER");
        Step();
        Assert.True(Time.timeScale == 1 && !AudioListener.pause && Time.time > t);
    }

    // Job 23: stored face read, never-stored shape reads 0; ResetGameManager clears DirectSelectionScene.
    [Fact]
    public void SupportGameManager()
    {
        GameManager gm = GameManager.Instance;
        gm.poopIndex = 5;
        PlayerPrefs.SetInt("faceIndex", 3);
        PlayerPrefs.SetInt("DirectSelectionScene", 1);
        gm.SetGameManager();
        // The 5 set before SetGameManager reads back as 0, because no shape index was ever stored,
        // while the stored face index 3 is read.
        Assert.Equal((0, 3), (gm.poopIndex, gm.faceIndex));
        gm.ResetGameManager();
        // The default of 9 would come back only if the key were deleted. Reading 0 means
        // ResetGameManager stored zero.
        Assert.Equal(0, PlayerPrefs.GetInt("DirectSelectionScene", 9));
    }

    // Job 24: capture hides the objects, writes a PNG of the screen's size, loads build scene 1.
    [Fact]
    public void SupportCaptureScreenshot()
    {
        // A fresh temp directory keeps each run's screenshot apart from earlier ones.
        EngineHost.PersistentDataPath = Directory.CreateTempSubdirectory().FullName;
        // Build index 1 is the main menu, which the capture is expected to load.
        EngineHost.SetBuildScenes("Splash", "PSM_Mob_MainMenu0");
        Screen.width = 800;
        Screen.height = 600;
        CaptureScreenshot c = Add<CaptureScreenshot>("Capture");
        GameObject[] hide = { Obj("Btn"), Obj("Hud"), Obj("Panel") };
        // Only Hud and Panel are in objsToHide. Btn is passed to CaptureScreen, and the next
        // assertion needs all three inactive.
        c.objsToHide = hide.Skip(1).ToArray();
        Step();
        c.CaptureScreen(hide[0]);
        Assert.DoesNotContain(hide, g => g.activeSelf);
        Step(50);
        Assert.Equal("PSM_Mob_MainMenu0", SceneManager.GetActiveScene().name);
        string f = Path.Combine(EngineHost.PersistentDataPath, "AlreviaScreenshot_.png");
        byte[] png = new byte[0];
        // The file can appear after the frames have run. This polls up to 100 times, 50 ms apart,
        // until 24 bytes are read. IOException, which includes a missing or locked file, is
        // skipped between tries.
        for (int i = 0; i < 100 && png.Length < 24; i++)
        {
            System.Threading.Thread.Sleep(50);
            try { png = File.ReadAllBytes(f); } catch (IOException) { }
        }
        Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 3, 32, 0, 0, 2, 88 }, png.Take(24));
    }

    // Job 25: eye, lights, timers list, tk2d size, multitouch, shared manager, relays, DontDestroy.
    [Fact]
    public void SupportSmallBehaviours()
    {
        GameObject eye = Add<FollowEyes>("Eye").gameObject;
        Add<DisableMultitouch>("Eye");
        Light blue = Add<Light>("Blue"), red = Add<Light>("Red");
        Add<BlueLightFlicker>("Blue");
        Timer t = new Timer { interval = 0.5f, loop = true };
        t.callback.AddListener(Add<RedLightFlicker>("Red").ChangeIntensity);
        Add<GUI_TimersList>("Timers").Timers.Add(t);
        Add<tk2dCamera>("Main Camera");
        Add<tk2dScaleWithCamera>("Main Camera");
        ExampleManager ex = Add<ExampleManager>("Manager");
        Animator mash = Anim("Masher", "Mash", 1, "Mash", "OnAnimationCompleted"), bowl = Add<Animator>("Bowl");
        AnimationCompleteMashing relay = Add<AnimationCompleteMashing>("Masher");
        relay.nextTool = bowl.gameObject;
        relay.nextToolEvent = "OnAnimationCompleted";
        Add<AnimationCompleteColoring>("Bowl");
        EngineHost.Move(new Vector3(0, 3, 0));
        Step();
        mash.SetTrigger("Mash");
        // With the pointer moved to (0, 3, 0), the eye is expected to turn to 90 degrees around z.
        Assert.Equal(90f, eye.transform.eulerAngles.z, 2);
        Assert.Equal(1.8f, tk2dCamera.Instance.CameraSettings.orthographicSize, 4);
        Assert.False(Input.multiTouchEnabled);
        Assert.Same(ex, ExampleManager.sharedManager);
        var seen = new HashSet<float>();
        for (int i = 0; i < 30; i++)
        {
            Step();
            seen.Add(blue.intensity);
        }
        // Over 30 frames, blue intensity is expected to take 9 to 11 distinct values, so it
        // changes on only some frames.
        Assert.InRange(seen.Count, 9, 11);
        // The red light changed through the looping 0.5 s timer. The mashing relay stopped both
        // animators by disabling them and setting their speed to zero.
        Assert.True(red.intensity != 1 && red.intensity <= 3 && !mash.enabled && mash.speed == 0 && !bowl.enabled && bowl.speed == 0);
        Run(3.8f);
        Assert.NotNull(blue.GetComponent<BlueLightFlicker>());
        Run(0.3f);
        float b = blue.intensity;
        Run(1);
        // BlueLightFlicker is still present at 3.8 s. By 5.1 s it has been removed, and the
        // intensity has not changed since it was read at 4.1 s.
        Assert.True(blue.GetComponent<BlueLightFlicker>() == null && blue.intensity == b);
        Add<DontDestroy>("Keeper").DoNotDestroy(Obj("Kept"));
        GameObject kept = Obj("Kept");
        Load();
        // Kept survives the scene load, while the Eye object from the old scene is destroyed.
        Assert.True(kept != null && eye == null);
    }

    // Job 26: closest points, plane ray hit and local coords, polygon, 0-360 angle, Edge, EdgeDivider.
    [Fact]
    public void SupportGeometry()
    {
        Vector3 a = Vector3.zero, b = new Vector3(2, 0, 0), p = new Vector3(5, 1, 0);
        // (5, 1, 0) projects to (5, 0, 0) on the infinite line but is clamped to the end b on the
        // segment. (1, -4, 0) projects inside the segment to (1, 0, 0). A line through b and b
        // gives b.
        Near(new Vector3(5, 0, 0), Line3d.closestPointInLine(p, a, b));
        Near(b, Line3d.closestPointInSegment(p, a, b));
        Near(new Vector3(1, 0, 0), Line3d.closestPointInSegment(new Vector3(1, -4, 0), a, b));
        Near(b, Line3d.closestPointInLine(p, b, b));
        var plane = new Plane3d(new Vector3(0, 0, 2), Quaternion.Euler(0, 0, 90));
        // The ray from z -5 with direction (1, 0, 1) needs t = 7 to reach z 2, so it hits at x 7.
        Near(new Vector3(7, 0, 2), plane.rayCast(new Ray(new Vector3(0, 0, -5), new Vector3(1, 0, 1))));
        // The z of 3 becomes 1 relative to the plane, and the 90 degree turn moves the y of 3 into
        // x, giving (3, 0, 1).
        Near(new Vector3(3, 0, 1), plane.globalToLocal(new Vector3(0, 3, 3)));
        // These vertices form an L with the square from (1, 1) to (2, 2) cut out. (1.5, 1.5) lies
        // in that notch, and (3, 0.5) lies outside the shape.
        Vector2[] l = { new(2, 0), new(2, 1), new(1, 1), new(1, 2), new(0, 2), new(0, 0) };
        Assert.True(Polygon.isBelong(l, new(0.5f, 1.5f)) && Polygon.isBelong(l, new(1.5f, 0.5f)));
        Assert.False(Polygon.isBelong(l, new(1.5f, 1.5f)) || Polygon.isBelong(l, new(3, 0.5f)));
        // Turning from (1, 0) to (0, 1) gives 270, not 90, so the angle is measured clockwise
        // within 0 to 360.
        Assert.Equal(270f, Vector2Utillites.AngleFromTo(new(1, 0), new(0, 1)), 3);
        Assert.Equal(90f, Vector2Utillites.AngleFromTo(new(0, 1), new(1, 0)), 3);
        SpritePoint p1 = new SpritePoint(), p2 = new SpritePoint { spritePosition = new(2, 0) };
        var e = new Edge(p1, p2);
        // (3, 1) lies past the end of the edge, so the result clamps to p2 at (2, 0). (1, 5)
        // projects to (1, 0).
        Near(new Vector3(2, 0), e.GetClosest(new(3, 1)));
        var d = new EdgeDivider(e.GetClosest(new(1, 5)), e);
        Near(new Vector3(1, 0), d.position);
        // A new SpritePoint at p2's position is not contained, so ContainsPoint matches instances
        // rather than positions.
        Assert.True(d.edge.ContainsPoint(p1) && e.ContainsPoint(p2) && !e.ContainsPoint(new SpritePoint { spritePosition = new(2, 0) }));
    }
}
