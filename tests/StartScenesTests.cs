// Jobs 1-3: splash routing, the main menu and shared buttons, and the slime-making scene.
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using Xunit;

public class StartScenesTests : EngineTest
{
    /// <summary>
    /// Build assigns this before it calls Packet, Tray and Spoon, because those helpers set it as
    /// the nextTool target that each tool reports to.
    /// </summary>
    PSM_Mob_Scene1Manager m;

    static string Scene() => SceneManager.GetActiveScene().name;

    /// <summary>
    /// GameObject.Find returns null until an instance named "LoadingCanvas(Clone)" exists, so this
    /// is only read after a fade has started. Otherwise GetComponent throws.
    /// </summary>
    static float Fade() => GameObject.Find("LoadingCanvas(Clone)").GetComponent<Image>().color.a;

    static void Loading()
    {
        // The prefab gets both an Image and a FadeScreen. Fade later reads the Image alpha on the
        // instantiated copy, which Unity names with the "(Clone)" suffix.
        GameObject p = EngineHost.MakePrefab("LoadingCanvas");
        p.AddComponent<Image>();
        p.AddComponent<FadeScreen>();
        EngineHost.Register("LoadingCanvas/LoadingCanvas", p);
    }

    // Splash: nothing before 2 s, then the consent scene without GDPR and the menu with GDPR 1.
    [Fact]
    public void StartScenesSplashRoutesByConsent()
    {
        // PlayerPrefs keep their values between passes, so the order 0 then 1 matters. Pass 0 must
        // run while no GDPR key is stored. If the order were reversed, the 1 set for the second
        // case would leak into the zero case.
        foreach (int gdpr in new[] { 0, 1 })
        {
            if (gdpr == 1)
            {
                PlayerPrefs.SetInt("GDPR", 1);
            }
            EngineHost.StartScene("Splash");
            Add<LoadNextScene>("Splash").LoadNewLevel();
            // Reading the scene at 1.9 s and again 0.2 s later brackets the 2 s delay from both
            // sides.
            Run(1.9f);
            Assert.Equal("Splash", Scene());
            Run(0.2f);
            Assert.Equal(gdpr == 1 ? "PSM_Mob_MainMenu0" : "GDPR Consent", Scene());
        }
    }

    // Escape quits; Play loads Scene1; Rate us, Replay, Main menu; Home fades, asks an ad, loads Selection5 at 1.5 s.
    [Fact]
    public void StartScenesMenuAndSharedButtons()
    {
        SoundManager sm = Sound();
        Loading();
        // This readies the ad that the Home button later shows. The ShowCalls check below expects
        // exactly one "video" call.
        Advertisement.MakeReady(null, ShowResult.Finished);
        EngineHost.StartScene("PSM_Mob_MainMenu0");
        Add<ExitGame>("Exit");
        var menu = Add<PSM_Mob_MainMenuManager>("Menu");
        // Step once before Escape so that QuitCalled starting false shows the quit comes only from
        // the key press.
        Step();
        Assert.False(EngineHost.QuitCalled);
        EngineHost.KeyDown(KeyCode.Escape);
        Step();
        Assert.True(EngineHost.QuitCalled);
        menu.OnClickLoadScene();
        // The click clip is checked before any Step, so it must be on efxSource as soon as
        // OnClickLoadScene returns.
        Assert.Same(sm.click, sm.efxSource.clip);
        Step();
        Assert.Equal("PSM_Mob_Scene1", Scene());
        var b = Add<ButtonManager>("Buttons");
        b.OnClickRateUs();
        // The expected store address is built from Application.identifier, so it matches whatever
        // identifier the host reports.
        Assert.Contains("https://play.google.com/store/apps/details?id=" + Application.identifier + "&hl=en", EngineHost.OpenedUrls);
        b.OnClickReplay();
        Step();
        // Unity's == reports a destroyed object as null. The old ButtonManager is gone, yet the
        // scene name is unchanged, so Replay reloaded the current scene.
        Assert.True(b == null);
        Assert.Equal("PSM_Mob_Scene1", Scene());
        // A fresh ButtonManager is added for each press because every load destroys the previous
        // one.
        Add<ButtonManager>("Buttons").OnClickGoToMainMenu();
        Step();
        Assert.Equal("PSM_Mob_MainMenu0", Scene());
        Add<ButtonManager>("Buttons").OnClickLoadHomeScene();
        Assert.True(sm.efxBackgrondSource.isPlaying && sm.efxBackgrondSource.clip == sm.BG);
        Run(0.2f);
        Assert.Equal(1f, Fade());
        Assert.Equal(new[] { "video" }, Advertisement.ShowCalls);
        // After 1.4 s the menu is still active and after 1.6 s it is Selection5, which brackets
        // the 1.5 s load.
        Run(1.2f);
        Assert.Equal("PSM_Mob_MainMenu0", Scene());
        Run(0.2f);
        Assert.Equal("PSM_Mob_Selection5", Scene());
    }

    /// <summary>
    /// Tool creates the object at (x, y) and adds its BoxCollider before T is added. It returns T
    /// so callers can fill its fields before the first Step.
    /// </summary>
    static T Tool<T>(string path, float x, float y) where T : Component
    {
        Obj(path, new Vector3(x, y)).AddComponent<BoxCollider>();
        return Add<T>(path);
    }

    /// <summary>
    /// The packet starts at x -8, and oldPos is the slot it slides into. The slimemaking test waits
    /// for x -2.85, and the outside-drop test expects the second packet to stay at -8.
    /// </summary>
    GameObject Packet(string path, float y, GameObject bowl)
    {
        var p = Tool<DragPacket>(path, -8, y);
        p.area = bowl;
        p.Type = DragPacket.TYPE.Type1;
        p.toolSprite = new[] { new Sprite(), new Sprite() };
        Add<SpriteRenderer>(path + "/Art");
        p.oldPos = new Vector3(-2.85f, y);
        p.targetPosition = new Vector3(1, 0.5f);
        p.targetMaterial = Obj(path + "M");
        p.targetMaterialScale = Vector3.one;
        p.targetMaterialScaleTime = 0.5f;
        p.nextTool = m.gameObject;
        p.nextToolEvent = "CallNextTool";
        return p.gameObject;
    }

    /// <summary>
    /// With tapMsg, the tray also gets a disabled tk2dButtonMobin and a Particle child. The shaving
    /// foam tray is built without one because its presses go through the Nozzle object.
    /// </summary>
    GameObject Tray(string path, float x, GameObject bowl, string evt, string tapMsg = null)
    {
        var t = Tool<DragTray>(path, x, 0);
        t.bowlPostionParent = bowl;
        t.toopupPos = new Vector3(1, 1);
        t.toopupScale = Vector3.one;
        t.nextTool = m.gameObject;
        t.nextToolEvent = evt;
        if (tapMsg != null)
        {
            var b = Add<tk2dButtonMobin>(path);
            b.enabled = false;
            b.targetObject = m.gameObject;
            b.messageName = tapMsg;
            Add<ParticleSystem>(path + "/Particle");
        }
        return t.gameObject;
    }

    void Spoon(string task, string n, string done)
    {
        // BL and TR are looked up below as children of this area. Transform.Find returns null if
        // they are missing.
        GameObject bowl = Area(task + "/BowlParent" + n, 8, 0, 1.5f);
        Obj(task + "/BowlParent" + n + "/Materials");
        // The Mix clip fires OnAnimationCompleted at 1 s. The AnimationCompleteColoring relay on
        // the same object forwards it to m under the name given in done, and the spoon's trigger
        // names the same "Mix" trigger.
        GameObject mix = Anim(task + "/BowlParent" + n + "/MixingAnim", "Mix", 1, "Mix", "OnAnimationCompleted").gameObject;
        mix.AddComponent<_2dxFX_Jelly>();
        var relay = mix.AddComponent<AnimationCompleteColoring>();
        relay.nextTool = m.gameObject;
        relay.nextToolEvent = done;
        var s = Tool<DragForSpoon>(task + "/SpoonParent" + n, 8, 0);
        s.bowlPostionParent = bowl;
        s.BL = bowl.transform.Find("BL");
        s.TR = bowl.transform.Find("TR");
        s.materialInBowl = new[] { mix };
        s.trigger = "Mix";
    }

    static BtnInOutManager UiBtn(string name)
    {
        var b = Add<BtnInOutManager>(name);
        // Each button starts at its out position (y -9), so finding it at y -4 later proves it
        // slid in.
        b.outPosition = b.transform.localPosition = new Vector3(0, -9);
        b.inPosition = new Vector3(0, -4);
        return b;
    }

    /// <summary>
    /// Assert.Equal uses Vector3.Equals, which is exact, so this passes only once the slide has
    /// fully finished.
    /// </summary>
    static void In(BtnInOutManager b) => Assert.Equal(b.inPosition, b.transform.localPosition);

    static void Stir(Vector3 at, int moves)
    {
        EngineHost.Press(at);
        Step();
        for (int i = 0; i < moves; i++)
        {
            // (i % 2 * 2 - 1) alternates -1, +1, -1. With at = (0, 0), the moves go to (-0.4,
            // -0.4), then (0.4, 0.4), and so on, with one Step after each so every move lands in
            // its own frame.
            EngineHost.Move(at + (i % 2 * 2 - 1) * new Vector3(0.4f, 0.4f));
            Step();
        }
        EngineHost.Release();
        Step();
    }

    /// <summary>
    /// Build does not start a scene. The caller decides whether to call StartScene, and the skip
    /// test never does.
    /// </summary>
    BtnInOutManager[] Build()
    {
        Sound();
        Loading();
        m = Add<PSM_Mob_Scene1Manager>("PSM_Mob_Scene1Manager");
        m.rays = Obj("Rays");
        m.rays.SetActive(false);
        Add<ParticleSystem>("ParStar (1)");
        Add<HandHint>("ClickHandHint");
        Add<HandHint>("WhiteGlueHandHint");
        Obj("Hand-Wash-Layer");
        Obj("Shaving-Cream-Layer");
        GameObject bowl = Area("Task1/Bowl", 1, 0, 1.5f);
        m.tools = new[] { Packet("Task1/P1", 2, bowl), Packet("Task1/P2", -2, bowl) };
        Add<SpriteRenderer>("Task1/JugParent/Borax").color = Color.white;
        Tool<SimpleDrag>("Task1/Spoon1Parent", -0.3f, -8).area = Area("Task1/JugParent", 8, 1, 1.5f);
        // Task2 sits at x 15 and Task3 at x 30, so each task's tools have their own positions.
        Obj("Task2", new Vector3(15, 0));
        bowl = Area("Task2/Bowl", 1, 0, 1.5f);
        GameObject sf = Tray("Task2/ShavingFoamParent", 10, bowl, "InitShavingFoam");
        Obj("Task2/ShavingFoamParent/Can");
        var nozzle = Tool<tk2dButtonMobin>("Task2/ShavingFoamParent/Nozzle", 0, 0.8f);
        nozzle.targetObject = m.gameObject;
        nozzle.pressedMessageName = "OnMouseDownShavingFoam";
        nozzle.releasedMessageName = "OnMouseUpShavingFoam";
        // The nozzle starts inactive, so the foam tray has to be placed before the hold presses
        // reach it.
        nozzle.gameObject.SetActive(false);
        Add<ParticleSystem>("Task2/ShavingFoamParent/Particle");
        // The order is HandWash, ShavingFoam, WhiteGlue, and the test plays the bottles in that
        // order.
        m.task2tools = new[] { Tray("Task2/HandWashParent", -3, bowl, "InitHandWash", "OnClickHandWash"), sf, Tray("Task2/WhiteGlueParent", 10, bowl, "InitWhiteGlue", "OnClickWhiteGlue") };
        foreach (string s in new[] { "", " (1)", " (2)" })
        {
            // All three glue layers start at scale zero. The test expects layer (2) at scale one
            // after three glue taps.
            Obj("Task2/BowlParent/Materials/White-Glue-Layer" + s).transform.localScale = Vector3.zero;
        }
        Spoon("Task2", "", "Spoon2Complted");
        Obj("Task3", new Vector3(30, 0));
        Tray("Task3/BoraxJugParent", -3, Area("Task3/Bowl", 1, 0, 1.5f), "BorexJugComplted");
        Spoon("Task3", "2", "Spoon3Complted");
        return new[] { UiBtn("BtnTask2"), UiBtn("BtnTask3"), UiBtn("BtnNext"), UiBtn("BtnSkip") };
    }

    // Plays Scene1: packets into the bowl, borax stir, bottles (tap, 5 s foam hold in two presses and a press after it, 3 glue taps), two stirs, Next.
    [Fact]
    public void StartScenesSlimeMakingToNext()
    {
        // Build runs before StartScene so that the manager and all tools exist when the scene
        // starts.
        var b = Build();
        EngineHost.StartScene("PSM_Mob_Scene1");
        Step();
        Run(0.6f);
        Assert.Equal(-2.85f, m.tools[0].transform.localPosition.x, 3);
        Drag(new Vector3(-2.85f, 2), new Vector3(1, 0));
        Run(2.5f);
        Assert.Equal(-2.85f, m.tools[1].transform.localPosition.x, 3);
        Drag(new Vector3(-2.85f, -2), new Vector3(1, 0));
        Run(2.5f);
        Stir(new Vector3(-0.3f, 0.5f), 90);
        Run(0.6f);
        In(b[0]);
        m.OnClickBtnTask2(b[0].gameObject);
        Run(0.6f);
        Drag(new Vector3(-3, 0), new Vector3(1, 0));
        Run(0.6f);
        Tap(new Vector3(1, 1));
        Run(1.6f);
        Drag(new Vector3(3.7f, 0), new Vector3(1, 0));
        Run(0.6f);
        // The three holds give 1 s and 4.2 s of foam, which passes 5 s across two presses, then a
        // short third press. The Errors check that follows covers that extra press.
        Hold(new Vector3(1, 1.8f), 1f);
        Hold(new Vector3(1, 1.8f), 4.2f);
        Hold(new Vector3(1, 1.8f), 0.2f);
        Assert.Empty(EngineHost.Errors);
        Run(1.6f);
        Drag(new Vector3(3.7f, 0), new Vector3(1, 0));
        Run(0.6f);
        for (int i = 0; i < 3; i++)
        {
            Tap(new Vector3(1, 1));
        }
        Run(2.1f);
        Assert.Equal(Vector3.one, Obj("Task2/BowlParent/Materials/White-Glue-Layer (2)").transform.localScale);
        Stir(Vector3.zero, 60);
        Run(0.6f);
        In(b[1]);
        m.OnClickBtnTask3(b[1].gameObject);
        Run(0.6f);
        Drag(new Vector3(-3, 0), new Vector3(1, 0));
        Run(2.6f);
        Stir(Vector3.zero, 60);
        Run(0.6f);
        In(b[2]);
        Assert.True(m.rays.activeSelf);
        Assert.Equal(b[3].outPosition, b[3].transform.localPosition);
        m.OnClickLoadScene(b[2].gameObject);
        // At 0.2 s the fade is opaque and an Admob interstitial was asked for. The scene is still
        // Scene1 at 1.3 s and SlimeColoring2 by 1.6 s.
        Run(0.2f);
        Assert.Equal(1f, Fade());
        Assert.Contains("interstitial Admob not ready", Advertisements.Instance.Requests);
        Run(1.1f);
        Assert.Equal("PSM_Mob_Scene1", Scene());
        Run(0.3f);
        Assert.Equal("PSM_Mob_SlimeColoring2", Scene());
    }

    // With DirectSelectionScene 1 the skip button slides in at start and skip loads PSM_Mob_PoopLayers4.
    [Fact]
    public void StartScenesSlimeMakingSkip()
    {
        // The flag is stored before Build, so the manager already sees it when the scene starts.
        PlayerPrefs.SetInt("DirectSelectionScene", 1);
        var b = Build();
        Step();
        Run(0.6f);
        In(b[3]);
        m.OnClickLoadSelectionScene(b[3].gameObject);
        Step();
        Assert.Equal("PSM_Mob_PoopLayers4", Scene());
    }

    // A packet dropped outside the bowl goes back pulsing and the next packet does not come.
    [Fact]
    public void StartScenesPacketDroppedOutsideReturns()
    {
        Build();
        Step();
        Run(0.6f);
        Drag(new Vector3(-2.85f, 2), new Vector3(-5, -3));
        Run(0.6f);
        Transform p = m.tools[0].transform;
        // Exact equality here means the packet returned all the way to its slot.
        Assert.Equal(new Vector3(-2.85f, 2), p.localPosition);
        bool pulsing = false;
        for (int i = 0; i < 10; i++)
        {
            Step();
            // Pulsing shows as any scale other than one in any of the ten frames.
            pulsing |= p.localScale != Vector3.one;
        }
        Assert.True(pulsing);
        Assert.Equal(-8f, m.tools[1].transform.localPosition.x);
    }
}
