// Jobs 7-10: activity selection with the rewarded unlock, masher, bubble and stretch scenes.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using Xunit;

public class PlayScenesTests : EngineTest
{
    /// <summary>
    /// The slide-in target for every BtnInOutManager built here.
    /// </summary>
    static readonly Vector3 In = new Vector3(0, -3, 0);

    /// <summary>
    /// Eight separate instances, so the stored indices 1 and 2, and face 0, each pick a distinct
    /// one.
    /// </summary>
    static Sprite[] Sp() => Enumerable.Range(0, 8).Select(i => new Sprite()).ToArray();

    static SpriteRenderer R(string path) => Obj(path).GetComponent<SpriteRenderer>();

    static GameObject Off(string path)
    {
        GameObject go = Obj(path);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// The button starts at its out position (0,-10,0) and should slide to In when shown.
    /// </summary>
    static BtnInOutManager Btn(string path)
    {
        var b = Add<BtnInOutManager>(path);
        b.inPosition = In;
        b.outPosition = b.transform.localPosition = new Vector3(0, -10, 0);
        return b;
    }

    /// <summary>
    /// Exact equality, so a button only counts as shown once it sits exactly at In.
    /// </summary>
    static bool Shown(string path) => Obj(path).transform.localPosition == In;

    /// <summary>
    /// Unlike the other test file's helper, this button stays enabled, and its collider size is
    /// given by the caller.
    /// </summary>
    static void Button(string path, GameObject target, string message, Vector3 size)
    {
        Add<BoxCollider>(path).size = size;
        var b = Add<tk2dButtonMobin>(path);
        b.targetObject = target;
        b.messageName = message;
    }

    static void Ending()
    {
        Btn("EndingPanel");
        Add<ParticleSystem>("ParStar (1)");
        Off("Rays");
    }

    /// <summary>
    /// Stores shape 1 and face 2. The play scenes are then expected to show sprite [1] for the
    /// shape and [2] for the face, with face [0] as the sad face.
    /// </summary>
    static SoundManager Stored()
    {
        PlayerPrefs.SetInt("poopIndex", 1);
        PlayerPrefs.SetInt("faceIndex", 2);
        Ending();
        return Sound();
    }

    /// <summary>
    /// Both activities start inactive. The lock objects are found by the names "Mashing VideoAd"
    /// and "Toy Video".
    /// </summary>
    static PSM_Mob_SelectionManager Selection()
    {
        var m = Add<PSM_Mob_SelectionManager>("SelectionManager");
        m.meshing = Off("Mashing");
        m.toy = Off("Toy");
        Obj("Mashing VideoAd");
        Obj("Toy Video");
        Step();
        return m;
    }

    /// <summary>
    /// A null result makes no rewarded video ready before the lock is pressed. The step after the
    /// call lets any result take effect.
    /// </summary>
    static void Video(PSM_Mob_SelectionManager m, string lockName, ShowResult? result)
    {
        if (result != null)
        {
            Advertisement.MakeReady("rewardedVideo", result.Value);
        }
        m.ShowRewardedAd(GameObject.Find(lockName));
        Step();
    }

    // Selection: a finished video on the toy lock unlocks and stores only it; pressing the activity loads it with the banner.
    [Fact]
    public void PlayScenesSelectionUnlockAndLoad()
    {
        Sound();
        var m = Selection();
        Assert.False(m.meshing.activeSelf || m.toy.activeSelf);
        Video(m, "Toy Video", ShowResult.Finished);
        Assert.True(m.toy.activeSelf);
        Assert.Null(GameObject.Find("Toy Video"));
        Assert.Equal(1, PlayerPrefs.GetInt("ToyVideo"));
        Assert.False(m.meshing.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("MashingVideoAd"));
        // The banner must not appear on unlocking. It only appears once an activity scene is
        // loaded.
        Assert.False(Advertisements.Instance.BannerShown);
        m.OnClickLoadScene("PSM_Mob_ToyScene");
        Step();
        Assert.Equal("PSM_Mob_ToyScene", SceneManager.GetActiveScene().name);
        Assert.True(Advertisements.Instance.BannerShown);
        Assert.Empty(EngineHost.Errors);
    }

    // Selection: with no video ready, a skipped and a failed one, the masher stays locked and nothing is stored.
    [Fact]
    public void PlayScenesSelectionStaysLockedWithoutFinishedVideo()
    {
        Sound();
        var m = Selection();
        foreach (var r in new ShowResult?[] { null, ShowResult.Skipped, ShowResult.Failed })
        {
            Video(m, "Mashing VideoAd", r);
            Assert.False(m.meshing.activeSelf);
            Assert.NotNull(GameObject.Find("Mashing VideoAd"));
            Assert.Equal(0, PlayerPrefs.GetInt("MashingVideoAd"));
        }
        // Only the skipped and failed results are reported. The try with no video ready adds
        // nothing to the list.
        Assert.Equal(new[] { ShowResult.Skipped, ShowResult.Failed }, Advertisement.Reported);
    }

    // Selection: a finished video on the masher lock is stored; the next start opens the masher at once, the toy stays locked.
    [Fact]
    public void PlayScenesSelectionUnlockShownAtNextStart()
    {
        Sound();
        Video(Selection(), "Mashing VideoAd", ShowResult.Finished);
        Assert.Equal(1, PlayerPrefs.GetInt("MashingVideoAd"));
        // Loading through the stub destroys every root object that is not kept before switching,
        // so Selection rebuilds a fresh scene. The only thing carried over is the PlayerPrefs
        // value.
        SceneManager.LoadScene("PSM_Mob_Selection5");
        Step();
        var m = Selection();
        Assert.True(m.meshing.activeSelf);
        Assert.Null(GameObject.Find("Mashing VideoAd"));
        Assert.False(m.toy.activeSelf);
        Assert.NotNull(GameObject.Find("Toy Video"));
    }

    /// <summary>
    /// The five holes start with colliders off, no physics simulation and a jelly effect, and the
    /// end of the mash is expected to change all three. The mashing clip gets a ChangeSadFace event
    /// at 1 s, and the animation completes by sending MesherCompleted.
    /// </summary>
    static PSM_Mob_PotatoMesher Masher()
    {
        Stored();
        var p = Add<PSM_Mob_PotatoMesher>("PSM_Mob_PotatoMesher");
        p.spritePoops = Sp();
        p.spritePoopFace = Sp();
        p.spriteRightSmash = Sp();
        p.spriteStraithSmash = Sp();
        p.spritesTable = Sp();
        p.smasherActivityParent = Obj("SmasherActivity");
        p.rays = Obj("Rays");
        Add<SpriteRenderer>("SmasherActivity/PoopParent/Face");
        Add<SpriteRenderer>("SmasherActivity/PoopParent");
        Add<HandHint>("SmasherActivity/HintSmasher");
        Add<BoxCollider2D>("SmasherActivity/SmasherParent/GroundCollider").enabled = false;
        for (int i = 1; i <= 5; i++)
        {
            string h = "SmasherActivity/SmasherParent/Holes/Hole (" + i + ")";
            Add<SpriteRenderer>(h);
            Add<PolygonCollider2D>(h).enabled = false;
            Add<Rigidbody2D>(h).simulated = false;
            Add<_2dxFX_Jelly>(h);
            Add<SpriteMask>("SmasherActivity/SmasherParent/Holes/HoleMask (" + i + ")");
        }
        Add<BoxCollider>("SmasherActivity").size = new Vector3(4, 4, 1);
        Add<PotatoMesherManager>("SmasherActivity");
        var c = Add<AnimationCompleteMashing>("SmasherActivity");
        c.nextTool = p.gameObject;
        c.nextToolEvent = "MesherCompleted";
        Anim("SmasherActivity", "Mash", 3f, "Mesher1", "OnAnimationCompleted").runtimeAnimatorController
            .animationClips[0].AddEvent(1f, "ChangeSadFace");
        Step();
        return p;
    }

    // Masher: dressed from the stored shape and face; held, the mash saddens the face, then ends: pieces fall, panel in, input off.
    [Fact]
    public void PlayScenesMasherHeldToTheEnd()
    {
        var p = Masher();
        SpriteRenderer face = R("SmasherActivity/PoopParent/Face");
        Assert.Same(p.spritePoops[1], R("SmasherActivity/PoopParent").sprite);
        Assert.Same(p.spritePoopFace[2], face.sprite);
        Assert.Same(p.spriteStraithSmash[1], R("SmasherActivity/SmasherParent/Holes/Hole (5)").sprite);
        EngineHost.Press(Vector3.zero);
        Run(1.2f);
        // After 1.2 s of holding, the 1 s ChangeSadFace event has passed, so face [2] has become
        // face [0].
        Assert.Same(p.spritePoopFace[0], face.sprite);
        Run(2.5f);
        Assert.Same(p.spritesTable[1], R("SmasherActivity/PoopParent").sprite);
        Assert.False(face.enabled);
        Assert.True(p.rays.activeSelf && Shown("EndingPanel"));
        Assert.True(Obj("SmasherActivity/SmasherParent/GroundCollider").GetComponent<BoxCollider2D>().enabled);
        for (int i = 1; i <= 5; i++)
        {
            GameObject h = Obj("SmasherActivity/SmasherParent/Holes/Hole (" + i + ")");
            Assert.True(h.GetComponent<PolygonCollider2D>().enabled && h.GetComponent<Rigidbody2D>().simulated);
            Assert.True(h.GetComponent<_2dxFX_Jelly>() == null);
        }
        EngineHost.Release();
        Step();
        EngineHost.Press(Vector3.zero);
        // Pressing again after the end must not restart the mash: the Animator stays disabled.
        Step(3);
        Assert.False(p.smasherActivityParent.GetComponent<Animator>().enabled);
        Assert.Empty(EngineHost.Errors);
    }

    // Masher: a press beside the toy or a release holds the mash; pressed again it goes on from where it stopped.
    [Fact]
    public void PlayScenesMasherRunsOnlyWhileHeld()
    {
        var p = Masher();
        SpriteRenderer face = R("SmasherActivity/PoopParent/Face");
        // (5,0,0) lies outside the activity's 4 by 4 collider at the origin, whose half-width is
        // 2. So the 2 s press must not advance the mash.
        EngineHost.Press(new Vector3(5, 0, 0));
        Run(2f);
        EngineHost.Release();
        EngineHost.Press(Vector3.zero);
        Run(0.8f);
        EngineHost.Release();
        Run(5f);
        // Only 0.8 s has been held, short of the 1 s event, so the face is unchanged. The 5 s
        // without holding leaves the Animator disabled.
        Assert.Same(p.spritePoopFace[2], face.sprite);
        Assert.False(p.smasherActivityParent.GetComponent<Animator>().enabled);
        EngineHost.Press(Vector3.zero);
        Run(0.3f);
        // The extra 0.3 s brings the held time to 1.1 s, past the event, which shows the mash went
        // on from where it stopped.
        Assert.Same(p.spritePoopFace[0], face.sprite);
    }

    // Bubble: flip the toy, hands come, tap, task button after 5 s, bubble and needle, needle tap: splash, panel; Next loads poking.
    [Fact]
    public void PlayScenesBubbleToNeedle()
    {
        Stored();
        var m = Add<PSM_Mob_BubbleManager>("BubbleManager");
        // All five arrays are the same instance, so index 1 in any of them is the same sprite.
        m.spritePoops = m.spritePoopFace = m.spriteBubbles = m.sprite2ndLayer = m.spriteSplashes = Sp();
        m.poopActivityParent = Obj("PoopActivity");
        Add<SpriteRenderer>("PoopActivity/PoopParentFront/Face");
        Add<SpriteRenderer>("PoopActivity/PoopParentFront");
        // The back starts at x scale 0. After the flip the front is expected at x scale 0, with
        // the back shown.
        Add<SpriteRenderer>("PoopActivity/PoopParentBack").transform.localScale = new Vector3(0, 1, 1);
        Button("PoopActivity", m.gameObject, "FlipPoopParent", Vector3.one);
        Add<HandHint>("FlipHint");
        m.slime = Off("SlimeActivity/Slime");
        Add<Anima2D.SpriteMeshAnimation>("SlimeActivity/Slime");
        m.bubble = Off("SlimeActivity/Bubble");
        Add<SpriteRenderer>("SlimeActivity/Bubble");
        m.splash = Off("Splash");
        Add<SpriteRenderer>("Splash");
        Obj("LeftHand/LeftStrechyBone");
        Obj("RightHand/RightStrecthBone");
        m.leftHand = Obj("LeftHand");
        m.rightHand = Obj("RightHand");
        m.firstClickPanel = Off("FirstClickPanel");
        Button("FirstClickPanel", m.gameObject, "OnClickBtnFirst", new Vector3(20, 20, 1));
        // The panel sits at z -1, with a 20 by 20 collider covering the tap point.
        m.firstClickPanel.transform.position = new Vector3(0, 0, -1);
        m.needle = Obj("Needle", new Vector3(9, 9, 0));
        Button("Needle", m.gameObject, "NeedleActivityComplted", Vector3.one);
        m.rays = Obj("Rays");
        var task = Btn("BtnTask2");
        Step();
        Assert.Same(m.sprite2ndLayer[1], R("SlimeActivity/Bubble").sprite);
        Assert.Equal(1, m.slime.GetComponent<Anima2D.SpriteMeshAnimation>().frame);
        Tap(Vector3.zero);
        Run(1.6f);
        Assert.Equal(0f, Obj("PoopActivity/PoopParentFront").transform.localScale.x);
        Assert.True(m.leftHand.transform.localPosition == new Vector3(-2.07f, -1.12f, 0) && m.firstClickPanel.activeSelf);
        Tap(Vector3.zero);
        Assert.True(m.slime.activeSelf && !m.firstClickPanel.activeSelf && !Obj("PoopActivity/PoopParentBack").activeSelf);
        // The task button must still be out 4.8 s after the second tap and in by 5.6 s.
        Run(4.8f);
        Assert.False(Shown("BtnTask2"));
        Run(0.8f);
        Assert.True(Shown("BtnTask2"));
        m.OnClickBtnTask2(task.gameObject);
        Run(3f);
        // After the task the left bone is expected to be reparented under SlimeActivity.
        Assert.Same(Obj("SlimeActivity").transform, GameObject.Find("LeftStrechyBone").transform.parent);
        Assert.True(!m.slime.activeSelf && m.bubble.activeSelf);
        // The needle moves from (9,9) to (4.21,2.33), and the tap there must hit it.
        Assert.True(m.needle.transform.localPosition == new Vector3(4.21f, 2.33f, 0));
        Tap(new Vector3(4.21f, 2.33f, 0));
        Run(0.6f);
        Assert.True(!m.bubble.activeSelf && m.splash.activeSelf && m.rays.activeSelf && Shown("EndingPanel"));
        Assert.Same(m.spriteSplashes[1], R("Splash").sprite);
        m.OnClickLoadScene(Btn("EndingPanel/BtnNext").gameObject);
        Step();
        Assert.Equal("PSM_Mob_PokingScene", SceneManager.GetActiveScene().name);
        Assert.Empty(EngineHost.Errors);
    }

    // Stretch: pulling shows the first face with the stretch sound; 2 s after release the face is back and BtnTask2 in; its press ends.
    [Fact]
    public void PlayScenesStretchPullAndRelease()
    {
        SoundManager sm = Stored();
        var m = Add<PSM_Mob_StrechManager>("StrechManager");
        // The shape images here are textures, not sprites. They are checked as the main texture of
        // the jelly's mesh material.
        m.spritePoops = Enumerable.Range(0, 8).Select(i => new Texture2D(1, 1)).ToArray();
        m.spritePoopFace = Sp();
        m.rays = Obj("Rays");
        Add<SpriteRenderer>("Face");
        Add<MeshRenderer>("JelloPlayer");
        Add<BoxCollider>("JelloPlayer").size = new Vector3(4, 4, 1);
        var jelly = Add<PullAndRelease>("JelloPlayer");
        // The jelly's pull and release events call the manager directly through these listeners.
        jelly.pullEvent.AddListener(m.PullEventJelly);
        jelly.releaseEvent.AddListener(m.ReleaseEventJelly);
        var task = Btn("BtnTask2");
        Step();
        Assert.Same(m.spritePoops[1], Obj("JelloPlayer").GetComponent<MeshRenderer>().material.mainTexture);
        Assert.Same(m.spritePoopFace[2], R("Face").sprite);
        EngineHost.Press(Vector3.zero);
        Step();
        // A press followed by a move of 1 unit counts as a pull. It must show the sad face and
        // play the stretch clip.
        EngineHost.Move(new Vector3(1, 0, 0));
        Step();
        Assert.Same(m.spritePoopFace[0], R("Face").sprite);
        Assert.True(sm.efxSource.isPlaying && sm.efxSource.clip == sm.streching);
        EngineHost.Release();
        Run(1.9f);
        // The face stays sad 1.9 s after release and is back by 2.6 s, the point at which BtnTask2
        // must have slid in.
        Assert.Same(m.spritePoopFace[0], R("Face").sprite);
        Run(0.7f);
        Assert.Same(m.spritePoopFace[2], R("Face").sprite);
        Assert.True(Shown("BtnTask2"));
        m.OnClickBtnTask2(task.gameObject);
        Run(0.6f);
        // Ending the task disables the jelly, so it takes no more pulls.
        Assert.False(jelly.enabled);
        Assert.True(m.rays.activeSelf && Shown("EndingPanel") && Obj("ParStar (1)").GetComponent<ParticleSystem>().isPlaying);
        Assert.Empty(EngineHost.Errors);
    }
}
