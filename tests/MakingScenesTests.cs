/*
 * Builds three scenes from plain objects and components: colouring, pipebag filling and poop
 * layers. Each builder wires its manager to renderers, buttons, drag tools and slide-in buttons,
 * then steps one frame before any test acts. The tests drive a scene through selected UI buttons,
 * drags, taps and holds, with timed Run calls in between. They then check sprites picked by index,
 * positions, PlayerPrefs values and the name of the loaded scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

public class MakingScenesTests : EngineTest
{
    /// <summary>
    /// The order sets the index used for the sprite arrays and the button names: 0 is Blue and 3 is
    /// Yellow. The sidebar in the colouring scene and the panel in the layer scene both use these
    /// names.
    /// </summary>
    static readonly string[] Colors = { "Blue", "Purple", "Red", "Yellow" };
    /// <summary>
    /// The pipebag's start position. The filling tests expect the bag to be back here after each
    /// round.
    /// </summary>
    static readonly Vector3 BagAt = new Vector3(-3.56f, 0, 0);

    /// <summary>
    /// Counts how many times OnClickColorBottle reaches the manager's object, which is the bottle
    /// button's target and message. The count is how a double tap is shown to pour only once.
    /// </summary>
    class PourCount : MonoBehaviour { public int n; void OnClickColorBottle(GameObject o) { n++; } }

    /// <summary>
    /// Four separate instances, so Assert.Same can tell which index a scene script picked.
    /// </summary>
    static Sprite[] Sp() { return new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite() }; }
    static Sprite SpriteOf(string path) { return Obj(path).GetComponent<SpriteRenderer>().sprite; }
    static void Near(Vector3 a, Vector3 b) { Assert.True(Vector3.Distance(a, b) < 0.01f, a + " != " + b); }
    static void Select(string path, Action click) { EventSystem.current.currentSelectedGameObject = Obj(path); click(); }
    /// <summary>
    /// Steps one frame before reading the name, because the stub's LoadScene only records the name
    /// and the switch happens at the end of a frame.
    /// </summary>
    static void Scene(string name) { Step(); Assert.Equal(name, SceneManager.GetActiveScene().name); }

    /// <summary>
    /// BL and TR mark the lower-left and upper-right corners relative to the object. For example,
    /// Area("Bowl", p, -1, 1) puts BL at local (-1,-1) and TR at (1,1). The spoon uses these two as
    /// the bowl's bounds.
    /// </summary>
    static GameObject Area(string path, Vector3 pos, float bl, float tr)
    {
        var g = Obj(path, pos);
        Obj(path + "/BL", new Vector3(-1, bl, 0)); Obj(path + "/TR", new Vector3(1, tr, 0));
        return g;
    }

    /// <summary>
    /// inX is the bar's starting local x and outX is -12. The colouring test expects the sidebar at
    /// -7 while colours remain and at -12 after the last one.
    /// </summary>
    static void Buttons(string bar, params string[] names)
    {
        var h = Add<HorizonBarManager>(bar); h.inX = h.transform.localPosition.x; h.outX = -12;
        foreach (string n in names) Add<Image>(bar + "/" + n).sprite = new Sprite();
    }

    /// <summary>
    /// Each button starts at y -9 with an inPosition of (5,-4,0). A test knows a button has slid in
    /// when its local position is near (5,-4,0).
    /// </summary>
    static void Slide(params string[] paths)
    {
        foreach (string p in paths) { Obj(p, new Vector3(0, -9, 0)); Add<BoxCollider>(p); Add<BtnInOutManager>(p).inPosition = new Vector3(5, -4, 0); }
    }

    static GameObject Off(string path) { var g = Obj(path); g.SetActive(false); return g; }

    /// <summary>
    /// The button is created disabled, with the object and message name it targets.
    /// </summary>
    static tk2dButtonMobin Button(string path, GameObject target, string message)
    {
        var b = Add<tk2dButtonMobin>(path); b.enabled = false; b.targetObject = target; b.messageName = message;
        return b;
    }

    /// <summary>
    /// Each trigger gets its own 1-second clip of the same name, with eventName at 0.9 s. That
    /// event therefore comes about 0.9 s after the clip starts playing.
    /// </summary>
    static Animator Anims(string path, string eventName, params string[] triggers)
    {
        var ctrl = new RuntimeAnimatorController();
        foreach (string t in triggers)
        {
            var c = new AnimationClip { name = t, length = 1f };
            c.AddEvent(0.9f, eventName);
            ctrl.AddClip(c, t);
        }
        var a = Add<Animator>(path); a.runtimeAnimatorController = ctrl;
        return a;
    }

    /// <summary>
    /// The tray's oldPos (3.5,0.25) and toopupPos (-1.5,2) are the points where Colour starts its
    /// bottle drag and taps to pour. The mixing animation completes by sending ColorMixingCompleted
    /// to the manager, and the tray sends OnCompleteBottle. The four final bowls wait at y -9.
    /// </summary>
    static PSM_Mob_SlimeColorManager ColorScene()
    {
        Sound();
        var m = Add<PSM_Mob_SlimeColorManager>("Manager");
        m.bowl = Area("Bowl", new Vector3(-16, 0.2f, 0), -1, 1);
        var mix = Anims("Bowl/Materials", "OnAnimationCompleted", "PlayBlue", "PlayPurple", "PlayRed", "PlayYellow").gameObject;
        mix.AddComponent<_2dxFX_Jelly>();
        var done = mix.AddComponent<AnimationCompleteColoring>(); done.nextTool = m.gameObject; done.nextToolEvent = "ColorMixingCompleted";
        Add<SpriteRenderer>("Bowl/Materials/Mixture/Mixing"); Add<SpriteRenderer>("Bowl/Materials/Mixture"); Obj("Bowl/Materials/Drop");
        m.bottle = Obj("Bottle", new Vector3(10, 0, 0));
        Add<SpriteRenderer>("Bottle"); Add<BoxCollider>("Bottle"); Add<ParticleSystem>("Bottle/DropParticle"); Add<ParticleSystemRenderer>("Bottle/DropParticle");
        var tray = Add<DragTray>("Bottle");
        tray.bowlPostionParent = m.bowl; tray.oldPos = new Vector3(3.5f, 0.25f, 0); tray.toopupPos = new Vector3(-1.5f, 2, 0);
        tray.toopupScale = Vector3.one; tray.nextTool = m.gameObject; tray.nextToolEvent = "OnCompleteBottle";
        Button("Bottle", m.gameObject, "OnClickColorBottle");
        m.spoonParent = Obj("Spoon", new Vector3(10, 0, 0));
        Add<BoxCollider2D>("Spoon");
        var spoon = Add<DragForSpoon>("Spoon");
        spoon.bowlPostionParent = m.bowl; spoon.BL = Obj("Bowl/BL").transform; spoon.TR = Obj("Bowl/TR").transform; spoon.materialInBowl = new[] { mix };
        m.slimeDrop = Add<SpriteRenderer>("SlimeDrop").gameObject;
        m.spriteSlimeDrops = Sp(); m.spriteFinalSlime = Sp();
        m.dropTextures = new Texture[] { new Texture(), new Texture(), new Texture(), new Texture() };
        m.sidebar = Obj("Sidebar", new Vector3(-7, 0, 0)); Buttons("Sidebar", Colors);
        Add<HandHint>("HandHintBottle"); Add<HandHint>("HandHintBottleClick"); Add<ParticleSystem>("ParStar (1)");
        Slide("BtnNext");
        for (int i = 1; i <= 4; i++) Obj("FinalBowlParent (" + i + ")", new Vector3(0, -9, 0));
        m.rays = Off("Rays");
        Step();
        return m;
    }

    /// <summary>
    /// One colour round: select sidebar button i, drag the bottle from its tray spot to (-3,0.5),
    /// tap the pour point taps times, wait 2.2 s, then drag the spoon from the origin to stir. The
    /// round takes 4.4 s of game time in all (0.6 + 0.6 + 2.2 + 1).
    /// </summary>
    static void Colour(PSM_Mob_SlimeColorManager m, int i, int taps = 1)
    {
        Select("Sidebar/" + Colors[i], m.OnClickSelectBottle); Run(0.6f);
        Drag(new Vector3(3.5f, 0.25f, 0), new Vector3(-3, 0.5f, 0)); Run(0.6f);
        for (int t = 0; t < taps; t++) Tap(new Vector3(-1.5f, 2, 0));
        Run(2.2f);
        Drag(Vector3.zero, new Vector3(0.8f, 0.6f, 0), 40); Run(1f);
    }

    [Fact] // Job 4: the four colours in turn; sidebar back without the used button, then final bowls, BtnNext, Next loads the pipebag scene.
    public void ColouringFourColoursThenNext()
    {
        var m = ColorScene();
        for (int i = 0; i < 4; i++)
        {
            Colour(m, i);
            // Each round must leave the mixture showing the final slime sprite of that colour and
            // hide the button just used.
            Assert.Same(m.spriteFinalSlime[i], SpriteOf("Bowl/Materials/Mixture/Mixing"));
            Assert.False(Obj("Sidebar/" + Colors[i]).activeSelf);
            // With i of 0 to 2 the bar comes back to -7. After the fourth colour (i == 3) it goes
            // out to -12, and only then are the rays on.
            Assert.Equal(i < 3 ? -7f : -12f, m.sidebar.transform.localPosition.x, 2);
            Assert.Equal(i == 3, m.rays.activeSelf);
        }
        // Waits for the final bowls and BtnNext to slide in before their positions are checked.
        Run(1.3f);
        Near(new Vector3(1f, 1.31f, 0), Obj("FinalBowlParent (1)").transform.localPosition);
        Near(new Vector3(-1.26f, -1.53f, 0), Obj("FinalBowlParent (4)").transform.localPosition);
        Near(new Vector3(5, -4, 0), Obj("BtnNext").transform.localPosition);
        m.OnClickLoadScene(Obj("BtnNext"));
        Scene("PSM_Mob_PipebagFilling3");
    }

    [Fact] // Job 4 rule: a second tap on the bottle while it pours reaches nothing; the round still ends.
    public void ColouringBottleTappedTwicePoursOnce()
    {
        var m = ColorScene();
        var pours = m.gameObject.AddComponent<PourCount>();
        // Taps twice on the pour point, but the assertions expect exactly one pour and a normal
        // end of round, with the sidebar back at -7.
        Colour(m, 0, 2);
        Assert.Equal(1, pours.n);
        Assert.Equal(-7f, m.sidebar.transform.localPosition.x, 2);
    }

    /// <summary>
    /// The bag's button sends OnClickPipeBag to the manager. The bowl at (3.5,0) has BL at local
    /// (-1,1) and TR at (1,3). The spoon rests at (4.22,0), where Scoops starts its drags, and
    /// reports BowlCompleted. The four extra bags wait at y -3.
    /// </summary>
    static PSM_Mob_PipebagFillingManager FillScene()
    {
        Sound();
        var m = Add<PSM_Mob_PipebagFillingManager>("Manager");
        m.pipebagParent = Obj("PipebagParent", BagAt);
        Add<BoxCollider>("PipebagParent"); Button("PipebagParent", m.gameObject, "OnClickPipeBag");
        m.spritePipebag1 = new Sprite(); m.spritePipebag2 = new Sprite();
        Add<SpriteRenderer>("PipebagParent/Pipebag").sprite = m.spritePipebag1; Add<SpriteMask>("PipebagParent/Pipebag");
        Add<SpriteRenderer>("PipebagParent/Material/M0"); Add<SpriteRenderer>("PipebagParent/Material/M1");
        m.spritePipebagPurpleMaterials = Sp(); m.spritePipebagRedMaterials = Sp(); m.spritePipebagYellowMaterials = Sp();
        m.spriteBowlMaterials = Sp(); m.spriteSpoonMaterials = Sp();
        m.bowlParent = Area("Bowl", new Vector3(3.5f, 0, 0), 1, 3);
        Add<SpriteRenderer>("Bowl/Materials");
        m.spoonParent = Obj("Spoon", new Vector3(4.22f, 0, 0));
        Add<BoxCollider2D>("Spoon"); Add<SpriteRenderer>("Spoon/Material/Material (1)");
        var s = Add<DragForFlourSpoon>("Spoon");
        s.bowlPostionParent = m.bowlParent; s.oldPosInScene = new Vector3(4.22f, 0, 0); s.toolUpSpoonPosition = new Vector3(3.5f, 2.5f, 0);
        s.matInSpoon = Obj("Spoon/Material"); s.matInBowl = Obj("Bowl/Materials"); s.matofSpoonBowl = Obj("Spoon/Bowl");
        s.matPosStepsInBowl = new Vector3[2]; s.matPosStepsofSpoonBowl = new Vector3[2];
        s.nextTool = m.gameObject; s.nextToolEvent = "BowlCompleted";
        Add<HandHint>("PipebagHandHint"); Add<HandHint>("PipebagHandHint1"); Add<ParticleSystem>("ParStar (1)");
        Slide("BtnNext");
        for (int i = 1; i <= 4; i++) Obj("PipebagParent (" + i + ")", new Vector3(0, -3, 0));
        m.rays = Off("Rays");
        Step();
        return m;
    }

    /// <summary>
    /// Each scoop drags from the spoon's resting spot to (3.5,2), just below toolUpSpoonPosition
    /// (3.5,2.5), then waits 3.7 s.
    /// </summary>
    static void Scoops(int n)
    {
        for (int k = 0; k < n; k++) { Drag(new Vector3(4.22f, 0, 0), new Vector3(3.5f, 2, 0)); Run(3.7f); }
    }

    [Fact] // Job 5: four rounds of two scoops and a double tap that fills once; the bag fills, colours change per round, bags line up, Next loads the layers after the fade.
    public void PipebagFourRoundsThenNext()
    {
        var m = FillScene();
        // Only rounds 0 to 2 check colours. Round 3 breaks before the checks, so three arrays are
        // enough.
        var bagColors = new[] { m.spritePipebagPurpleMaterials, m.spritePipebagRedMaterials, m.spritePipebagYellowMaterials };
        for (int r = 0; r < 4; r++)
        {
            Scoops(2); Run(0.5f);
            Tap(Vector3.zero); Tap(Vector3.zero); Run(0.5f);
            Assert.Same(m.spritePipebag2, SpriteOf("PipebagParent/Pipebag"));
            Run(2f);
            if (r == 3) break;
            // After round r the bag's M1 shows sprite 1 of that round's colour, and the bowl and
            // spoon move on to index r + 1. For example, after round 0 they show purple[1],
            // bowl[1] and spoon[1].
            Assert.Same(bagColors[r][1], SpriteOf("PipebagParent/Material/M1"));
            Assert.Same(m.spriteBowlMaterials[r + 1], SpriteOf("Bowl/Materials"));
            Assert.Same(m.spriteSpoonMaterials[r + 1], SpriteOf("Spoon/Material/Material (1)"));
            Near(BagAt, m.pipebagParent.transform.localPosition);
        }
        Run(1.5f);
        Assert.Equal(3.91f, Obj("PipebagParent (4)").transform.localPosition.x, 2);
        Near(new Vector3(5, -4, 0), Obj("BtnNext").transform.localPosition);
        Assert.True(m.rays.activeSelf);
        // The fade canvas is made as a prefab and registered under that path, so the manager can
        // load it when Next is pressed.
        var canvas = EngineHost.MakePrefab("LoadingCanvas");
        canvas.AddComponent<FadeScreen>(); canvas.AddComponent<Image>();
        EngineHost.Register("LoadingCanvas/LoadingCanvas", canvas);
        m.OnClickLoadScene(Obj("BtnNext"));
        Run(1.4f);
        // At 1.4 s after the press the stub's starting scene is still active. Another 0.2 s plus
        // Scene's extra step shows the switch, so the load comes between these two times.
        Assert.Equal("", SceneManager.GetActiveScene().name);
        Run(0.2f);
        Scene("PSM_Mob_PoopLayers4");
    }

    [Fact] // Job 5 rule: taps on the bag before the bowl is done leave it unfilled; once done, a tap fills it.
    public void PipebagTapBeforeBowlDoneDoesNothing()
    {
        var m = FillScene();
        // The taps come before and between the first two scoops. The bag must keep spritePipebag1
        // and stay at BagAt until the second scoop completes the bowl.
        Tap(BagAt); Scoops(1); Tap(BagAt); Run(1.5f);
        Assert.Same(m.spritePipebag1, SpriteOf("PipebagParent/Pipebag"));
        Near(BagAt, m.pipebagParent.transform.localPosition);
        Scoops(1); Run(0.5f); Tap(Vector3.zero); Run(0.2f);
        Assert.Same(m.spritePipebag2, SpriteOf("PipebagParent/Pipebag"));
    }

    /// <summary>
    /// The bag starts off-screen at (15,2.01). All four layer renderers are masked and only Layer0
    /// is enabled. Each layer trigger ends with OnCompltedPoopLayerAnim. PoopColors holds one shape
    /// button named 2, and PoopFace holds one face button named 3.
    /// </summary>
    static PSM_Mob_PoopLayerManager LayerScene()
    {
        Sound();
        var m = Add<PSM_Mob_PoopLayerManager>("PSM_Mob_PoopLayerManager");
        m.pipebagParent = Obj("PipebagParent", new Vector3(15, 2.01f, 0));
        Add<BoxCollider>("PipebagParent"); Add<HandHint>("PipebagParent/Hint");
        Add<SpriteRenderer>("PipebagParent/Material/M0"); Add<SpriteRenderer>("PipebagParent/Tip"); Add<_2dxFX_Jelly>("PipebagParent/Tip");
        m.spriteMatBluePipebag = Sp(); m.spriteMatPurplePipebag = Sp(); m.spriteMatRedPipebag = Sp(); m.spriteMatYellowPipebag = Sp(); m.tipSprites = Sp();
        m.pipebagSelectionPanel = Obj("Panel", new Vector3(-7, 0, 0)); Buttons("Panel", Colors);
        m.poopMakingParent = Anims("PoopMakingParent", "OnCompltedPoopLayerAnim", "Layer1", "Layer2", "Layer3", "Layer4").gameObject;
        Add<PoopLayerManager>("PoopMakingParent");
        Add<PipebagManager>("PipebagParent").poopMakingParent = m.poopMakingParent;
        m.poopLayers = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            var r = Add<SpriteRenderer>("PoopMakingParent/Layer" + i);
            r.maskInteraction = SpriteMaskInteraction.VisibleInsideMask; r.enabled = i == 0;
            m.poopLayers[i] = r.gameObject;
        }
        m.poopMaskLayers = new[] { Add<SpriteMask>("PoopMakingParent/Mask").gameObject };
        m.poopLayer1Sprites = Sp(); m.poopLayer2Sprites = Sp(); m.poopLayer3Sprites = Sp(); m.poopLayer4Sprites = Sp();
        m.prefabPoop = EngineHost.MakePrefab("ColorPoop");
        m.prefabPoop.AddComponent<SpriteRenderer>();
        m.rays = Off("Rays"); m.shinnigstars = Off("Stars");
        Slide("BtnTask2", "BtnTask3", "BtnNext");
        Buttons("PoopColors", "2"); Buttons("PoopFace", "3");
        Step();
        return m;
    }

    [Fact] // Job 6: four layers piped by holding the bag, then shape 2 twice and face 3 before the second lands; layers shown in their colours, indices stored, face on the shape, Next loads selection.
    public void LayersShapeFaceThenNext()
    {
        var m = LayerScene();
        // Layer i should show the sprite of colour pick[i]. For example, layer 0 gets
        // poopLayer1Sprites[2] (Red), and layer 3 gets poopLayer4Sprites[1] (Purple).
        int[] pick = { 2, 0, 3, 1 };
        var layerSprites = new[] { m.poopLayer1Sprites, m.poopLayer2Sprites, m.poopLayer3Sprites, m.poopLayer4Sprites };
        foreach (int c in pick)
        {
            Select("Panel/" + Colors[c], m.OnClickSelectPipebag); Run(0.6f);
            // Each hold of 1.1 s passes the layer event at 0.9 s of the 1-second clip.
            Hold(m.pipebagParent.transform.position, 1.1f); Run(1.1f);
        }
        Assert.Equal(4, m.poopCount);
        for (int i = 0; i < 4; i++)
        {
            var r = m.poopLayers[i].GetComponent<SpriteRenderer>();
            Assert.Same(layerSprites[i][pick[i]], r.sprite);
            Assert.True(r.enabled);
            // After all four layers the mask must be cleared, so every layer is fully visible.
            Assert.Equal(SpriteMaskInteraction.None, r.maskInteraction);
        }
        Run(0.5f);
        Near(new Vector3(5, -4, 0), Obj("BtnTask2").transform.localPosition);
        m.OnClickBtnTask2(Obj("BtnTask2"));
        Select("PoopColors/2", m.OnClickSetPoop); Run(0.6f);
        // A second press of the same shape, before the first has finished landing, must not leave
        // two shapes. The lookup by a single path below expects one clone.
        Select("PoopColors/2", m.OnClickSetPoop);
        m.OnClickBtnTask3(Obj("BtnTask3"));
        Select("PoopFace/3", m.OnClickSetFace); Run(0.6f);
        Assert.Equal(2, PlayerPrefs.GetInt("poopIndex"));
        Assert.Equal(3, PlayerPrefs.GetInt("faceIndex"));
        var shape = GameObject.Find("PoopMakingParent/ColorPoop(Clone)");
        Assert.Same(Obj("PoopColors/2").GetComponent<Image>().sprite, shape.GetComponent<SpriteRenderer>().sprite);
        // The face must be placed under the shape as its PoopFace child, at local (0,-0.2).
        Near(new Vector3(0, -0.2f, 0), shape.transform.Find("PoopFace").localPosition);
        m.OnClickLoadScene(Obj("BtnNext"));
        // Pressing Next also stores DirectSelectionScene as 1.
        Assert.Equal(1, PlayerPrefs.GetInt("DirectSelectionScene"));
        Scene("PSM_Mob_Selection5");
    }

    [Fact] // Job 6 rule: releasing the bag early holds the layer animation; holding again finishes the layer.
    public void LayerReleasedEarlyPauses()
    {
        var m = LayerScene();
        Select("Panel/Blue", m.OnClickSelectPipebag); Run(0.6f);
        Vector3 bag = m.pipebagParent.transform.position;
        // A 0.5 s hold stops short of the 0.9 s event, and 3 s without holding must not move it
        // on: the layer stays masked and the tip stays hidden. A second 0.5 s hold brings the
        // total to 1 s, which finishes the layer.
        Hold(bag, 0.5f); Run(3f);
        Assert.Equal(0, m.poopCount);
        Assert.Equal(SpriteMaskInteraction.VisibleInsideMask, m.poopLayers[0].GetComponent<SpriteRenderer>().maskInteraction);
        Assert.False(Obj("PipebagParent/Tip").GetComponent<SpriteRenderer>().enabled);
        Hold(bag, 0.5f); Run(1f);
        Assert.Equal(1, m.poopCount);
    }
}
