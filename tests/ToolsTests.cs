// Jobs 14-20: the reusable drag, cut and mask tools, played with pointer input.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ToolsRx : MonoBehaviour
{
    public List<string> Got = new List<string>();
    void Next() { Got.Add("Next"); }
    void First(GameObject g) { Got.Add("First " + g.name); }
    void Second(GameObject g) { Got.Add("Second " + g.name); }
}

public class ToolsTests : EngineTest
{
    static readonly Vector3 Home = new Vector3(4, 0, 0);
    ToolsRx rx;

    public ToolsTests()
    {
        rx = Add<ToolsRx>("Rx");
    }

    static void Near(Vector3 want, Vector3 got)
    {
        Assert.True(Vector3.Distance(want, got) < 0.01f, want + " != " + got);
    }

    static T Tool<T>(string name) where T : Component
    {
        Obj(name, Home).AddComponent<BoxCollider2D>();
        return Add<T>(name);
    }

    static int Masks()
    {
        return Obj("Masks").transform.childCount;
    }

    static GameObject MaskPrefab(bool collider)
    {
        GameObject m = EngineHost.MakePrefab("Mask");
        if (collider)
        {
            m.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
        }
        return m;
    }

    static void Wiggle(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            EngineHost.Move(new Vector3((i % 2) * 0.2f, 0));
            Step();
        }
    }

    DragMultipleObjs Multi()
    {
        var t = Tool<DragMultipleObjs>("Packet");
        t.area = Area("Bowl", 0, 0);
        t.turn = DragMultipleObjs.Turn.AmIFirst;
        t.Type = DragMultipleObjs.TYPE.Type3;
        t.oldPos = Home;
        t.targetPosition = new[] { new Vector3(0, 2), new Vector3(0, 2) };
        t.targetMaterial = new[] { Obj("M0"), Obj("M1") };
        t.targetMaterial[0].transform.localScale = t.targetMaterial[1].transform.localScale = Vector3.zero;
        t.targetMaterialScale = Vector3.one;
        t.targetMaterialScaleTime = 0.5f;
        t.nextTool = rx.gameObject;
        t.nextToolEvent = "Next";
        Step();
        return t;
    }

    [Fact] // 14: two drops into the bowl fill both materials, the tool returning between; then it leaves and wakes its next tool
    public void ToolsMultipleObjsDropsThenNextTool()
    {
        var t = Multi();
        Drag(Home, Vector3.zero);
        Run(3);
        Near(Home, t.transform.localPosition);
        Near(Vector3.one, t.targetMaterial[0].transform.localScale);
        Near(Vector3.zero, t.targetMaterial[1].transform.localScale);
        Assert.Empty(rx.Got);
        Drag(Home, Vector3.zero);
        Run(3);
        Near(Vector3.one, t.targetMaterial[1].transform.localScale);
        Near(new Vector3(50, 50), t.transform.localPosition);
        Assert.Equal(new[] { "Next" }, rx.Got);
    }

    [Fact] // 14: a drop outside the bowl tweens the tool back and pulses the hint; nothing is filled
    public void ToolsMultipleObjsDropOutsideReturnsWithHint()
    {
        var t = Multi();
        Drag(Home, new Vector3(0, 3));
        Run(0.6f);
        Near(Home, t.transform.localPosition);
        bool pulsing = false;
        for (int i = 0; i < 15; i++)
        {
            Step();
            pulsing |= Vector3.Distance(t.transform.localScale, Vector3.one) > 0.01f;
        }
        Assert.True(pulsing);
        Near(Vector3.zero, t.targetMaterial[0].transform.localScale);
    }

    [Fact] // 15: a drop in area 1 lifts the jug and sends the first event; a drop in area 2 returns it and sends the second
    public void ToolsDualTwoAreas()
    {
        var t = Tool<DragDual>("Jug");
        t.area1Parent = Area("A1", 0, 0);
        t.area2Parent = Area("A2", 0, -4);
        t.oldPos = Home;
        t.toopupPos = new Vector3(0, 3);
        t.toopupScale = Vector3.one;
        t.nextTool = rx.gameObject;
        t.firstTaskCompleteEvent = "First";
        t.secondTaskCompleteEvent = "Second";
        Step();
        Drag(Home, Vector3.zero);
        Run(1);
        Near(t.toopupPos, t.transform.localPosition);
        Assert.Equal(new[] { "First Jug" }, rx.Got);
        Drag(t.toopupPos, new Vector3(0, -4));
        Run(1);
        Near(Home, t.transform.localPosition);
        Assert.Equal(new[] { "First Jug", "Second Jug" }, rx.Got);
    }

    [Fact] // 16: a drop in the bowl shows the egg layers in turn, fills the bowl, messages the next tool and parks the egg
    public void ToolsEggCracksFillsAndParks()
    {
        var t = Tool<DragForEggs>("Egg");
        t.bowlPostionParent = Area("Bowl", 0, 0);
        t.isIAmFirst = true;
        t.oldPosInScene = Home;
        t.toolUpBowlPos = new Vector3(0, 2);
        t.eggLayers = new[] { Obj("L0"), Obj("L1"), Obj("L2") };
        t.materialInBowl = Obj("Fill");
        t.materialInBowl.transform.localScale = Vector3.zero;
        t.nextTool = rx.gameObject;
        t.nextToolEvent = "Next";
        Step();
        Drag(Home, Vector3.zero);
        for (int i = 0; i < 3; i++)
        {
            Run(i == 0 ? 1.1f : 0.2f);
            Assert.Equal(new[] { i == 0, i == 1, i == 2 }, System.Array.ConvertAll(t.eggLayers, l => l.activeSelf));
        }
        Assert.Empty(rx.Got);
        Run(1.5f);
        Assert.DoesNotContain(t.eggLayers, l => l.activeSelf);
        Near(Vector3.one, t.materialInBowl.transform.localScale);
        Assert.Equal(new[] { "Next" }, rx.Got);
        Near(new Vector3(50, 50, 50), t.transform.localPosition);
    }

    Animator Material(float length, string trigger)
    {
        Animator a = Anim("Mat", trigger, length, trigger, "Next");
        rx = Add<ToolsRx>("Mat");
        return a;
    }

    DragForVelna Velna()
    {
        var t = Tool<DragForVelna>("Velna");
        Add<DetermineIsMouseMoving>("Velna");
        t.bowlPostionParent = Area("Bowl", 0, 0);
        t.oldPosInScene = Home;
        t.material = Material(1, "Roll").gameObject;
        t.trigger = "Roll";
        Step();
        EngineHost.Press(Home);
        Step();
        return t;
    }

    [Fact] // 17: the tool follows the moving pointer and its material's animation runs to its event; a release outside the bowl sends it back
    public void ToolsVelnaRollsWhileMovingAndReturns()
    {
        var t = Velna();
        Wiggle(40);
        Assert.NotEmpty(rx.Got);
        EngineHost.Move(new Vector3(1, 3));
        Step();
        Near(new Vector3(1, 3), new Vector3(t.transform.position.x, t.transform.position.y));
        EngineHost.Release();
        Step();
        Run(0.6f);
        Near(Home, t.transform.localPosition);
    }

    [Fact] // 17: with the pointer held still the material's animation holds; moving again lets it reach its event
    public void ToolsVelnaHoldsWhilePointerStill()
    {
        var t = Velna();
        Wiggle(18);
        Run(1.5f);
        Assert.Empty(rx.Got);
        Assert.Equal(0f, t.material.GetComponent<Animator>().speed);
        Wiggle(18);
        Assert.NotEmpty(rx.Got);
    }

    DragKnife Knife()
    {
        var t = Tool<DragKnife>("Knife");
        t.area = Area("Board", 0, 0);
        t.isInstantiate = true;
        t.oldPos = Home;
        t.targetMaterial = Material(0.8f, "Cut").gameObject;
        t.triggerName = "Cut";
        Step();
        EngineHost.Press(Home);
        Step();
        EngineHost.Move(Vector3.zero);
        return t;
    }

    [Fact] // 18: dragged inside the area the cut animation runs to its event; release sends the knife back; GetAnimLenghtTime reads the clip length
    public void ToolsKnifeCutsInsideAndReturns()
    {
        var t = Knife();
        Run(1);
        Assert.NotEmpty(rx.Got);
        EngineHost.Release();
        Run(0.6f);
        Near(Home, t.transform.localPosition);
        Assert.Equal(0f, t.targetMaterial.GetComponent<Animator>().speed);
        Assert.Equal(0.8f, t.GetAnimLenghtTime(t.targetMaterial, "Cut"));
    }

    [Fact] // 18: the cut started inside the area holds while the knife is dragged outside it, and runs on once back inside
    public void ToolsKnifeHoldsOutsideArea()
    {
        var t = Knife();
        Run(0.4f);
        EngineHost.Move(new Vector3(0, 3));
        Run(1.5f);
        Assert.Empty(rx.Got);
        EngineHost.Move(Vector3.zero);
        Run(0.6f);
        Assert.NotEmpty(rx.Got);
    }

    [Fact] // 19: dragging across four areas does nothing, the fifth messages the next tool once; the ray stamps masks on the target; ResetPeeling removes them
    public void ToolsDrag3DPeelsAreasAndStamps()
    {
        Vector3 start = new Vector3(7, 0, 4);
        Obj("Peeler", start).AddComponent<BoxCollider>();
        var t = Add<SimpleDrag3D>("Peeler");
        t.raycastObject = Obj("Peeler/Ray");
        t.raycastObject.transform.localRotation = Quaternion.Euler(0, 180, 0);
        t.targetName = "Food";
        Obj("Food", new Vector3(0, 0, 10)).AddComponent<BoxCollider>().size = new Vector3(10, 4, 1);
        for (int i = 0; i < 5; i++)
        {
            t.listCompltedAreas.Add(Area("P" + i, 2 * i - 4, 0));
        }
        t.mask = MaskPrefab(false);
        t.maskParent = Obj("Masks");
        t.nextTool = rx.gameObject;
        t.nextToolEvent = "Next";
        Step();
        Drag(start, new Vector3(-2.5f, 0), 19);
        Assert.Empty(rx.Got);
        Drag(new Vector3(-2.5f, 0), new Vector3(-7, 0), 9);
        Assert.Equal(new[] { "Next" }, rx.Got);
        Assert.InRange(Masks(), 15, 28);
        t.ResetPeeling();
        Step();
        Assert.Equal(0, Masks());
    }

    CreateEatingMasks Eater(CreateEatingMasks.Type type)
    {
        var e = Add<CreateEatingMasks>("Eater");
        e.type = type;
        e.totalMask = 3;
        Obj("EatingParent").AddComponent<BoxCollider2D>().size = new Vector2(6, 6);
        e.mask = MaskPrefab(false);
        e.maskParent = Obj("Masks");
        e.nextTool = rx.gameObject;
        e.nextToolEvent = "Next";
        return e;
    }

    [Fact] // 20: three taps on the food stamp masks under the pointer; the third messages the next tool and hides the hint
    public void ToolsEatingTapsStampAndComplete()
    {
        var e = Eater(CreateEatingMasks.Type.Eating);
        e.hint = Obj("Hint");
        Step();
        Tap(new Vector3(-1, 0));
        Tap(new Vector3(0, 5));
        Tap(new Vector3(0, 1));
        Assert.Empty(rx.Got);
        Tap(new Vector3(1, 0));
        Assert.Equal(3, Masks());
        Near(new Vector3(1, 0), e.maskParent.transform.GetChild(2).position);
        Assert.Equal(new[] { "Next" }, rx.Got);
        Assert.False(e.hint.activeSelf);
    }

    [Fact] // 20: tool mode stamps under the tool on every held frame the pointer moved and sets the tool on the hit point, never counting
    public void ToolsEatingToolModeStampsWithoutCounting()
    {
        var e = Eater(CreateEatingMasks.Type.PeelingTool);
        e.tool = Obj("Tool", new Vector3(1, 1, 5));
        Sound();
        Step();
        Drag(new Vector3(3, 4), new Vector3(2, 4), 3);
        Assert.Equal(4, Masks());
        Near(new Vector3(1, 1), e.tool.transform.position);
        Assert.Empty(rx.Got);
        EngineHost.Press(new Vector3(3, 3));
        Step(3);
        Assert.Equal(5, Masks());
    }

    CreatePeelingMasks Peel(int total)
    {
        var p = Add<CreatePeelingMasks>("Peel");
        p.type = CreatePeelingMasks.Type.Peeling;
        Obj("Skin", new Vector3(0, 0, 1)).AddComponent<BoxCollider2D>().size = new Vector2(8, 2);
        p.mask = MaskPrefab(true);
        p.maskParent = Obj("Masks");
        p.totalMask = total;
        p.nextTool = rx.gameObject;
        p.nextToolEvent = "Next";
        Sound();
        Step();
        return p;
    }

    [Fact] // 20: a swipe across the food stamps a mask per moved frame; at totalMask the next tool gets its message; ResetPeeling clears them
    public void ToolsPeelingSwipeCompletes()
    {
        var p = Peel(4);
        Drag(new Vector3(-3, 0), Vector3.zero, 3);
        Assert.Equal(4, Masks());
        Assert.Equal(new[] { "Next" }, rx.Got);
        p.ResetPeeling();
        Step();
        Assert.Equal(0, Masks());
    }

    [Fact] // 20: the peeler's tool mode stamps under the tool once while the pointer is held still
    public void ToolsPeelToolModeHeldStillStampsOnce()
    {
        var p = Peel(3);
        p.type = CreatePeelingMasks.Type.PeelingTool;
        p.tool = Obj("Tool", new Vector3(1, 0, 5));
        EngineHost.Press(new Vector3(3, 3));
        Step(3);
        Assert.Equal(1, Masks());
        Assert.Empty(rx.Got);
    }

    [Fact] // 20: swiping back over already stamped spots neither stamps nor counts; a fresh spot then completes
    public void ToolsPeelOverStampedSpotDoesNotCount()
    {
        Peel(3);
        Drag(new Vector3(-3, 0), new Vector3(-2, 0), 1);
        Drag(new Vector3(-2, 0), new Vector3(-3, 0), 1);
        Assert.Equal(2, Masks());
        Assert.Empty(rx.Got);
        Tap(new Vector3(2, 0));
        Assert.Equal(new[] { "Next" }, rx.Got);
    }
}
