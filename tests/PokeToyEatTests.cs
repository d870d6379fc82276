// Jobs 11-13: poking, the toy stomp and eating toppings, played by taps, tweens, timers and clip events.
using UnityEngine;
using Xunit;

public class PokeToyEatTests : EngineTest
{
    static readonly Vector3 In = new Vector3(1, 1, 0);

    static Sprite[] S(int n)
    {
        var a = new Sprite[n];
        for (int i = 0; i < n; i++) a[i] = new Sprite();
        return a;
    }

    static void Near(Vector3 want, Transform t) => Assert.True(want == t.localPosition, want + " vs " + t.localPosition);

    static int Toppings => Obj("ToppingParent").transform.childCount;

    static GameObject Btn(string path, GameObject target, string msg, Vector3 pos, bool on = true)
    {
        GameObject go = Obj(path, pos);
        go.AddComponent<BoxCollider>().enabled = on;
        var b = go.AddComponent<tk2dButtonMobin>();
        b.targetObject = target;
        b.messageName = msg;
        return go;
    }

    static void Slide(string path)
    {
        var b = Add<BtnInOutManager>(path);
        b.inPosition = In;
        b.outPosition = b.transform.localPosition = new Vector3(1, 9, 0);
    }

    // What both toy scenes hold: the manager, the toy with front, face and back (flip button), hints, stars, panels.
    static GameObject Scene<T>(string parent, out T m) where T : MonoBehaviour
    {
        Sound();
        m = Add<T>(typeof(T).Name);
        foreach (string h in new[] { "FlipHint", "ShoeHint", "ToyHint" }) Add<HandHint>(h);
        Add<ParticleSystem>("ParStar (1)");
        Slide("EndingPanel");
        Slide("BtnTask2");
        Add<SpriteRenderer>(parent + "/PoopParentFront");
        Add<SpriteRenderer>(parent + "/PoopParentFront/Face");
        Add<SpriteRenderer>(parent + "/PoopParentBack").transform.localScale = new Vector3(0, 1, 1);
        return Btn(parent, m.gameObject, "FlipPoopParent", Vector3.zero);
    }

    static PSM_Mob_PokingManager Poking()
    {
        PSM_Mob_PokingManager m;
        GameObject p = Scene("PoopActivityParent", out m);
        m.poopActivityParent = p;
        m.spritePoops = m.spritePoopFace = m.spritePoke = S(1);
        m.relaxingFace = new Sprite();
        m.poke = EngineHost.MakePrefab("Poke");
        m.poke.AddComponent<SpriteRenderer>();
        m.rays = Obj("Rays");
        m.rays.SetActive(false);
        var pm = Add<PSM_Mob_PokeMake>("PoopActivityParent/PoopParentBack");
        pm.poke = m.poke;
        pm.enabled = false;
        Obj("PoopActivityParent/PoopParentBack/Pooking");
        Obj("ToppingParent");
        Step();
        return m;
    }

    static void Poked(PSM_Mob_PokingManager m)
    {
        Assert.Same(m.relaxingFace, Obj("PoopActivityParent/PoopParentFront/Face").GetComponent<SpriteRenderer>().sprite);
        Near(In, Obj("BtnTask2").transform);
    }

    // The eating scene: the poking scene plus the eating area "BG (1)" and the hand whose clip sends StopHandAnim at 2 s.
    static PSM_Mob_PokingManager Eat()
    {
        var m = Poking();
        var e = Add<HBXXXEatScript>("BG (1)");
        e.transform.position = new Vector3(0, 0, -1);
        e.GetComponent<BoxCollider>().size = new Vector3(20, 12, 1);
        e.sprite1 = S(1);
        e.topping1 = EngineHost.MakePrefab("Topping");
        e.topping1.AddComponent<SpriteRenderer>();
        e.topping1.transform.localScale = Vector3.zero;
        new GameObject("Crumbs").transform.SetParent(e.topping1.transform);
        e.Hand = Anim("Hand", "HandAnim", 2f, "HandAnim", "StopHandAnim").gameObject;
        e.Hand.AddComponent<HandleAnimation>();
        Step();
        return m;
    }

    [Fact] // Job 11: tap flips the toy; five pokes on its back grow toppings, relaxing face, BtnTask2 in; its press flips back, ending panel in.
    public void PokingFlipFivePokesThenEnding()
    {
        var m = Poking();
        Tap(Vector3.zero);
        Run(1.2f);
        Assert.Empty(EngineHost.Errors);
        for (int i = 0; i < 5; i++)
        {
            Tap(new Vector3(0.1f * i, -0.1f * i, 0));
            Run(0.3f);
        }
        Run(0.3f);
        Transform t = Obj("ToppingParent").transform;
        Assert.Equal(5, t.childCount);
        Assert.True(t.GetChild(4).localScale == Vector3.one);
        Near(new Vector3(0.4f, -0.4f, 0), t.GetChild(4));
        Poked(m);
        m.OnClickPlayEnding(Obj("BtnTask2"));
        Run(1.7f);
        Assert.Equal(1f, Obj("PoopActivityParent/PoopParentFront").transform.localScale.x);
        Assert.True(m.rays.activeSelf);
        Near(In, Obj("EndingPanel").transform);
    }

    [Fact] // Poke gate: a tap 0.23 s after a poke places nothing, one at 0.3 s places the second topping.
    public void PokeWithinQuarterSecondIgnored()
    {
        Poking();
        Tap(Vector3.zero);
        Run(1.2f);
        Tap(Vector3.zero);
        Run(0.15f);
        Tap(Vector3.zero);
        Assert.Equal(1, Toppings);
        Tap(Vector3.zero);
        Assert.Equal(2, Toppings);
    }

    [Fact] // Job 12: flip; tap the shoe once in; its stomp clip event breaks the toy, reveals a random toy; tap it: centre, ending panel.
    public void ToyFlipShoeStompRevealThenEnding()
    {
        PSM_Mob_ToyManager m;
        GameObject p = Scene("ToyActivityParent", out m);
        m.toyActivityParent = p;
        m.spritePoops = m.spritePoopFace = S(1);
        m.spritePoopsBreak = S(1);
        m.spriteToys = S(3);
        m.ray = Obj("Ray");
        m.ray.SetActive(false);
        m.shoe = Btn("Shoe", m.gameObject, "OnClickShoe", new Vector3(-18, -1.15f, 0), false);
        m.toy = Btn("Toy", m.gameObject, "OnClickToy", new Vector3(3, -2, 0), false);
        var sr = m.toy.AddComponent<SpriteRenderer>();
        sr.enabled = false;
        Anim("ToyActivityParent", "Shoe", 1f, "Stomp", "OnCompletdShoe").enabled = false;
        Add<ToyCompleted>("ToyActivityParent").toyActivityParent = p;
        Step();
        Tap(Vector3.zero);
        Run(1.6f);
        Tap(new Vector3(-4.23f, -1.15f, 0));
        Run(1.2f);
        Assert.Same(m.spritePoopsBreak[0], p.transform.Find("PoopParentBack").GetComponent<SpriteRenderer>().sprite);
        Assert.False(p.GetComponent<Animator>().enabled);
        Assert.True(sr.enabled);
        Assert.Contains(sr.sprite, m.spriteToys);
        Tap(new Vector3(3, -2, 0));
        Run(2.6f);
        Near(Vector3.zero, m.toy.transform);
        Assert.True(m.ray.activeSelf);
        Near(In, Obj("EndingPanel").transform);
    }

    [Fact] // Job 13: five taps in the area, each after the hand's event + 1 s: toppings grow where tapped, hand goes there, poking completes.
    public void EatFiveToppingsCompletePoking()
    {
        var m = Eat();
        for (int i = 0; i < 5; i++)
        {
            Tap(new Vector3(i - 2, 1, 0));
            Run(3.2f);
        }
        Transform t = Obj("ToppingParent").transform;
        Assert.Equal(5, t.childCount);
        Near(new Vector3(2, 1, 0), t.GetChild(4));
        Assert.True(t.GetChild(4).localScale == Vector3.one);
        Assert.Equal(0, t.GetChild(4).childCount);
        Assert.Equal(2f, Obj("Hand").transform.position.x, 3);
        Poked(m);
    }

    [Fact] // Eating rules: a tap before StopHandAnim + 1 s is ignored, one after counts; a tap outside -4..4 places nothing and blocks no later tap.
    public void EatWaitsForHandEventAndArea()
    {
        Eat();
        Tap(new Vector3(1, 1, 0));
        Run(2.7f);
        Tap(new Vector3(2, 1, 0));
        Assert.Equal(1, Toppings);
        Run(0.4f);
        Tap(new Vector3(2, 1, 0));
        Assert.Equal(2, Toppings);
        Run(3.2f);
        Tap(new Vector3(6, 1, 0));
        Run(1f);
        Assert.Equal(2, Toppings);
        Tap(new Vector3(-2, 1, 0));
        Assert.Equal(3, Toppings);
    }
}
