/*
 * Tests single components on hand-built GameObjects: UI sizing, number count-up, cloth mesh,
 * editor reel layout, reel stopping, step scheduling, endless run plans and fake paylines. Each
 * test builds its hierarchy, sets the public fields the component reads and calls its method. It
 * then checks the resulting sizes, positions, mesh data or counts, with StandIn advancing time
 * where the component works across frames.
 */
using dev.physic.cloth;
using EvdeNor;
using slotgame.toolkit;
using slotgame.toolkit.coroutine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ToolTests
{
    [Fact]
    public void SizeSetterScalesTheTreeAndKeepsTheAspect()
    {
        if (App.Start(this)) return;
        var root = new GameObject("Panel");
        var child = new GameObject("Item");
        child.transform.SetParent(root.transform);
        var icon = new GameObject("Icon");
        icon.transform.SetParent(child.transform);
        ((RectTransform)root.transform).sizeDelta = new Vector2(100, 50);
        ((RectTransform)child.transform).sizeDelta = new Vector2(20, 10);
        ((RectTransform)icon.transform).sizeDelta = new Vector2(8, 8);
        var setter = root.AddComponent<UISizeSetter>();
        setter.relativeSize = 2;
        // relativeSize 2 doubles every RectTransform under the setter, not just the root:
        // 100×50→200×100, 20×10→40×20, 8×8→16×16.
        setter.UpdateSize();
        Assert.Equal(new Vector2(200, 100), ((RectTransform)root.transform).sizeDelta);
        Assert.Equal(new Vector2(40, 20), ((RectTransform)child.transform).sizeDelta);
        Assert.Equal(new Vector2(16, 16), ((RectTransform)icon.transform).sizeDelta);
        setter.aspect = 4;
        // Aspect 4 keeps the width and sets the height to 200 / 4 = 50.
        setter.UpdateAspect();
        Assert.Equal(new Vector2(200, 50), ((RectTransform)root.transform).sizeDelta);
    }

    [Fact]
    public void JumpTextHiddenMidwayReachesItsEndOnceShownAgain()
    {
        if (App.Start(this)) return;
        var text = new GameObject("Win").AddComponent<Text>();
        var jump = text.gameObject.AddComponent<JumpText>();
        // The count-up is interrupted by deactivating and reactivating after one frame. A second
        // later, the text still ends at the target "500".
        jump.Jump(0, 500, 0.0001f);
        StandIn.RunFrame();
        text.gameObject.SetActive(false);
        text.gameObject.SetActive(true);
        StandIn.RunSeconds(1);
        Assert.Equal("500", text.text);
    }

    [Fact]
    public void CurtainMeshIsAGridOfTrianglesOverItsSize()
    {
        if (App.Start(this)) return;
        var cloth = new GameObject("Curtain").AddComponent<Cloth2D>();
        cloth.CreateMesh();
        Mesh mesh = cloth.GetComponent<MeshFilter>().mesh;
        // Vertices come in 16 lines of 9; the first quad's indices 0,1,10 and 10,9,0 show index 9
        // starting the next line. 15 × 8 quads, each two triangles of three indices, give 720.
        Assert.Equal(16 * 9, mesh.vertices.Length);
        Assert.Equal(15 * 8 * 6, mesh.triangles.Length);
        Assert.Equal(new Vector3(16, 9, 0), mesh.vertices[16 * 9 - 1]);
        Assert.Equal(2, mesh.vertices[8 * 9 + 4].z);
        Assert.Equal(new[] { 0, 1, 10, 10, 9, 0 }, new[] { mesh.triangles[0], mesh.triangles[1], mesh.triangles[2], mesh.triangles[3], mesh.triangles[4], mesh.triangles[5] });
    }

    [Fact]
    public void SlotMachineEditorLaysOutTheReelsAndTheirCells()
    {
        if (App.Start(this)) return;
        var machine = new GameObject("Machine").AddComponent<Editor_SlotMachine>();
        var reels = new GameObject("Reels");
        reels.transform.SetParent(machine.transform);
        ((RectTransform)reels.transform).sizeDelta = new Vector2(500, 300);
        for (int i = 0; i < 5; i++)
        {
            var reel = new GameObject("Reel" + i);
            reel.transform.SetParent(reels.transform);
            for (int j = 0; j < 4; j++) new GameObject("Cell" + j).transform.SetParent(reel.transform);
        }
        machine.reelsTf = reels.transform;
        machine.viewXCount = 5;
        machine.viewYCount = 3;
        machine.cellYCount = 4;
        // Cells are 500 / 5 = 100 wide and 300 / 3 = 100 high, and a reel holds 4 of them, so it
        // is 100 × 400. Reel 4's x of 200 is two widths right of centre. Its y of 50 is half of
        // the 100 by which the 400-high reel overhangs the 300-high view. Cells stack at y = -150,
        // -50, 50, 150, so cell 3 sits at 150.
        machine.UpdateMachineUI();
        var reel4 = (RectTransform)reels.transform.GetChild(4);
        Assert.Equal(new Vector2(100, 400), reel4.sizeDelta);
        Assert.Equal(new Vector3(200, 50, 0), reel4.localPosition);
        var cell3 = (RectTransform)reel4.GetChild(3);
        Assert.Equal(new Vector2(100, 100), cell3.sizeDelta);
        Assert.Equal(new Vector3(0, 150, 0), cell3.localPosition);
        machine.ResetSlotSymbol();
        // 5 reels × 4 cells = 20 symbols.
        Assert.Equal(20, reels.GetComponentsInChildren<SlotGameSymbol>().Length);
    }

    [Fact]
    public void ThreeReelsEndTheFirstTurningOneFromWhereTheyAreAsked()
    {
        if (App.Start(this)) return;
        var reels = new GameObject("Reels").AddComponent<MachineReels>();
        for (int i = 0; i < 3; i++) new GameObject("Reel" + i).transform.SetParent(reels.transform);
        reels.viewYCount = 3;
        reels.Setup(new TurnDurationConfig(0.1f, 0.1f, 0.1f));
        // Reel 0 is asked to end its loop turning with a 0.2 argument, after two calls for reel 1.
        // It still turns right after the request but no longer does 0.3 seconds later.
        reels.TurnReel(0);
        reels.EndTurnFirstLoopTurning(1);
        reels.EndTurnFirstLoopTurning(1, 0.2f);
        reels.EndTurnFirstLoopTurning(0, 0.2f);
        Assert.True(reels.IsLoopTurning(0));
        StandIn.RunSeconds(0.3f);
        Assert.False(reels.IsLoopTurning(0));
    }

    [Fact]
    public void AStepScheduledByAStepsActionCanBeCancelled()
    {
        if (App.Start(this)) return;
        var steps = new FlowStepOps();
        // MonoCtx only needs a component to run on, and UISizeSetter serves as one.
        steps.MonoCtx = new GameObject("Steps").AddComponent<UISizeSetter>();
        int last = 0;
        // The outer step runs at 1 second and schedules the inner one a second later, so at 1.5
        // seconds only the inner step is pending. Cancel must drop a step added by another step's
        // action, which leaves last at 0.
        steps.NextStep(() => steps.NextStep(() => last = 1, 1), 1);
        StandIn.RunSeconds(1.5f);
        Assert.False(steps.IsEmpty());
        steps.Cancel();
        StandIn.RunSeconds(1);
        Assert.Equal(0, last);
        steps.NextStep(() => steps.NextStep(() => last = 2, 1), 5);
        // ExecNow runs the 5-second step at once, which schedules the inner step, and Cancel drops
        // that one too.
        steps.ExecNow();
        steps.Cancel();
        StandIn.RunSeconds(1.5f);
        Assert.Equal(0, last);
    }

    [Fact]
    public void AnEndlessPlanWithoutWaitsRunsOncePerFrame()
    {
        if (App.Start(this)) return;
        int runs = 0;
        // A plan built with -1 repeats its single zero-wait action. Four runs over 3 frames means
        // one at Start and one per frame. The throw after 10 runs turns a plan that never yields
        // into a failure rather than a hang.
        var plan = new RunPlan().Builder1(new GameObject("Plan").AddComponent<UISizeSetter>(), -1);
        plan.Start(new System.Action[] { () => { if (++runs > 10) throw new System.Exception("the plan never yields"); } }, new float[] { 0 });
        StandIn.RunFrames(3);
        Assert.Equal(4, runs);
    }

    [Fact]
    public void FakePaylinesPreviewOnTheSlotsPaylineGrid()
    {
        if (App.Start(this)) return;
        Play.EnterSlot<slot.Leprechaun.LeprechaunScrop>(SlotsGameType.Leprechaun);
        GameObject paylines = Object.FindObjectOfType<PaylineGridFX>().gameObject;
        Transform cells = paylines.GetComponent<PaylineGridFX>().gridLayout.transform;
        var fake = paylines.AddComponent<FakePaylineFX>();
        // Seeding Random fixes FakeAll's draws, so the count is repeatable.
        Random.InitState(3);
        fake.FakeAll();
        // GetComponentsInChildren<Transform> includes the grid's own transform, hence the -1.
        // Between 2 and 16 descendants are expected.
        int shown = cells.GetComponentsInChildren<Transform>().Length - 1;
        Assert.InRange(shown, 2, 16);
        fake.Clear();
        StandIn.RunFrame();
        Assert.Equal(0, cells.GetComponentsInChildren<Transform>().Length - 1);
    }
}
