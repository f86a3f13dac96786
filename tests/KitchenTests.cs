/*
 * Builds the hall, vegetable-cutting, plating, juice and kitchen scenes and checks each one's
 * steps, with CommonManager static fields (IsHallCleanup, IsGameMode, kitchenId, isCleanCompleted,
 * isDishMake) carrying progress from scene to scene. Hall and Kitchen build a fresh scene each
 * call, so a test can set those fields, build again and check how a later visit opens. The
 * cleaning test and the last test each chain two visits: one scene sets a field and the next scene
 * read from it opens differently.
 */
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class KitchenTests : SceneTest
{
    static GameObject Off(string n) => Ui(n, null, false);
    static Vector3 At(GameObject o) => o.GetPosition();

    /// <summary>
    /// Runs one frame before returning, so the hall's start-up has happened by the time callers
    /// check it.
    /// </summary>
    HallManger Hall()
    {
        var h = Ui("Hall").AddComponent<HallManger>();
        h.Dusts = Uis("d", 2); h.girl = Ui("g"); h.rabbit = Ui("r"); h.girlpos = Ui("gp"); h.rabbitpos = Ui("rp");
        // Two comment popups and two next arrows; which arrow shows depends on the mode.
        h.Clean = Ui("c"); h.Commentspopup = Uis("p", 2, null, false); h.MoreBtn = Off("m"); h.NextArr = Uis("n", 2, null, false);
        Host.Frame();
        return h;
    }

    /// <summary>
    /// Unlike Hall it runs no frame, so callers add OnComplete links or fields first and call
    /// Host.Frame themselves.
    /// </summary>
    KitchenSetUp Kitchen()
    {
        var k = Ui("Kitchen").AddComponent<KitchenSetUp>();
        k.Arrow = Off("a"); k.Hand = Off("h"); k.CleaningManger = Ui("cm"); k.Girl = Ui("g"); k.EyeBlink = Ui("e");
        k.pos = Uis("s", 2); k.CleanupDust = Uis("d", 2); k.Dishs = Uis("", 2); k.Movepos = Uis("m", 2);
        k.FoodAnim = Uis("f", 2, null, false); k.popup = Uis("p", 2, null, false); k.NextArr = Uis("n", 2, null, false);
        // One second per dish animation; the eating test waits exactly that long before expecting
        // the animation hidden.
        k.AnimTime = new[] { 1f, 1f };
        k.pos.EnableDrag(false); k.Dishs.EnableDrag(false);
        foreach (var d in k.Dishs) Drags(d, k.BeginDrag, k.onDrag, k.EndDrag);
        // Kitchen completion calls LevelScene on the same object.
        On(k.onComplete, k.LevelScene);
        return k;
    }

    [Fact]
    public void HallShowsTheCommentFirstAndOpensCleanedWithLevelNext()
    {
        var h = Hall();
        // On a first visit with untouched fields the hall opens with the comment, the cleaning
        // tool and the dust, and no more button.
        Assert.True(h.Commentspopup[0].activeSelf && h.Clean.activeSelf && h.Dusts[0].activeSelf);
        Assert.False(h.MoreBtn.activeSelf);
        CommonManager.IsHallCleanup = true;
        CommonManager.IsGameMode = "LEVEL";
        h = Hall();
        // With IsHallCleanup set and LEVEL mode the hall opens cleaned: no comment, tool or dust,
        // and the LEVEL next arrow rather than the first.
        Assert.False(h.Commentspopup[0].activeSelf || h.Clean.activeSelf || h.Dusts[1].activeSelf || h.NextArr[0].activeSelf);
        Assert.True(h.MoreBtn.activeSelf && h.NextArr[1].activeSelf);
        Assert.Equal(At(h.girlpos), At(h.girl));
        Assert.Equal(At(h.rabbitpos), At(h.rabbit));
    }

    [Fact]
    public void CleaningArrowsTheStationNowAndOnLaterVisits()
    {
        var k = Kitchen();
        var t = k.CleaningManger.AddComponent<DragToolSetup>();
        // hitValue 2 matches the two tools, so the second correct drop completes cleaning.
        t.defaultStart = t.isFirstMove = t.isLastMove = true; t.hitValue = 2;
        t.panel = Ui("pn"); t.movePoses = Uis("mp", 2); t.outerparent = Ui("o"); t.hand = Off("h");
        t.dragObjs = Uis("tool", 2, t.panel.transform); t.endObjs = Uis("e", 2); t.tempArr = Uis("t", 2); t.BrokenPiece = Uis("b", 2);
        t.nextBtn = Off("nx"); t.moreBtn = Off("mo");
        foreach (var o in t.dragObjs) Drags(o, t.BeginDrag, t.onDrag, t.EndDrag);
        // Both handlers are bound to OnComplete, ArrowShow first, then LevelFinished1.
        On(t.OnComplete, k.ArrowShow);
        On(t.OnComplete, t.LevelFinished1);
        Host.Frame();
        Assert.True(k.CleanupDust[0].activeSelf && k.popup[0].activeSelf);
        Assert.False(t.hand.activeSelf);
        Host.Run(1.1f);
        // After 1.1 s the tool panel has moved to the second move point and the hand hint shows.
        Assert.Equal(At(t.movePoses[1]), At(t.panel));
        Assert.True(t.hand.activeSelf);
        Vector3 home = At(t.dragObjs[0]);
        // A drop at the origin misses its end object; the tool must return to its spot, to the
        // panel as parent and to sibling index 0, and nothing gets cleaned.
        Assert.True(Host.Drag(t.dragObjs[0], Vector3.zero));
        Assert.Equal(home, At(t.dragObjs[0]));
        Assert.Equal((t.panel.transform, 0), (t.dragObjs[0].transform.parent, t.dragObjs[0].transform.GetSiblingIndex()));
        Assert.False(t.endObjs[0].activeSelf);
        Assert.True(t.BrokenPiece[0].activeSelf);
        for (int i = 0; i < 2; i++)
        {
            // Tool i belongs to end object i; a hit shows the end object and hides the broken
            // piece, the temp object and the tool.
            Assert.True(Host.Drag(t.dragObjs[i], t.endObjs[i]));
            Assert.True(t.endObjs[i].activeSelf);
            Assert.False(t.BrokenPiece[i].activeSelf || t.tempArr[i].activeSelf || t.dragObjs[i].activeSelf);
        }
        Assert.False(k.Arrow.activeSelf);
        Host.Run(1.1f);
        // After completion the panel moves back to the first move point.
        Assert.Equal(At(t.movePoses[0]), At(t.panel));
        Assert.True(k.Arrow.activeSelf && t.nextBtn.activeSelf && t.moreBtn.activeSelf && CommonManager.isCleanCompleted);
        // The kitchen arrow points at the first station.
        Assert.Equal(At(k.pos[0]), At(k.Arrow));
        // With kitchenId 1 a new kitchen skips cleaning and points the arrow at the second
        // station, which is reachable.
        CommonManager.kitchenId = 1;
        k = Kitchen();
        Host.Frame();
        Assert.False(k.CleanupDust[0].activeSelf || k.CleaningManger.activeSelf || k.popup[0].activeSelf);
        Assert.True(k.Arrow.activeSelf && Host.Reaches(k.pos[1]));
        Assert.Equal(At(k.pos[1]), At(k.Arrow));
    }

    [Fact]
    public void FourVegetablesAreCutThenAnAdAndTheNextStepShow()
    {
        // Created before the cutting scene so its interstitial counter can be read at the end.
        var ads = new GameObject("Ads").AddComponent<MediationHandler>();
        var m = Ui("Cut").AddComponent<KitchenManger>();
        m.isDefaultStart = true;
        m.Panel = Ui("pn"); m.Arrow = Off("a"); m.cuttingobj = Off("c"); m.Knife = Ui("knife"); m.line = Off("l");
        m.Donebtn = Off("done"); m.nextStep = Off("next"); m.curStep = Ui("step"); m.Hand = Off("h");
        m.Onions = Uis("veg", 4);
        // All four vegetables share the same two animations, cut lines and sprite pair, so the
        // checks through the onion fields cover every vegetable.
        m.OnionAnim = m.TomatoAnim = m.CucumAnim = m.BeetRootAnim = Uis("cut", 2, null, false);
        var lines = m.linepos = m.TomatoLine = m.CucumLine = m.BeetRootLine = Uis("l", 2);
        m.OnionSprs = m.TomatoSprs = m.CucumSprs = m.BeetRootSprs = new[] { Spr("half"), Spr("slices") };
        m.VegSprs = new[] { Spr("o"), Spr("t"), Spr("c"), Spr("b") };
        m.bowlcutSprs = new[] { Spr("O"), Spr("T"), Spr("C"), Spr("B") };
        foreach (var v in m.Onions) Clicks(v, m.panelShow);
        Drags(m.Knife, m.BeginDrag, m.onDrag, m.EndDrag);
        // The done button passes itself to DoneClik.
        Clicks(m.Donebtn, m.DoneClik, m.Donebtn);
        Host.Frame();
        for (int v = 0; v < 4; v++)
        {
            // Vegetables are cut in order: the arrow sits on the current one and the next one
            // refuses clicks.
            Assert.Equal(At(m.Onions[v]), At(m.Arrow));
            Assert.False(Host.Click(m.Onions[(v + 1) % 4]));
            Assert.True(Host.Click(m.Onions[v]));
            // Clicking a vegetable puts its own sprite on the cutting board.
            Assert.Equal(m.VegSprs[v], m.cuttingobj.GetSprite());
            Host.Run(0.5f);
            for (int c = 0; c < 2; c++)
            {
                // Two knife strokes, one per line; stroke c shows cut animation c, and half a
                // second later the board shows the half sprite, then the slices.
                Assert.True(Host.Drag(m.Knife, lines[c]));
                Assert.True(m.OnionAnim[c].activeSelf);
                Host.Run(0.5f);
                Assert.Equal(m.OnionSprs[c], m.cuttingobj.GetSprite());
            }
            Assert.True(Host.Click(m.Donebtn));
            // Done puts the cut-bowl sprite of that vegetable on it.
            Assert.Equal(m.bowlcutSprs[v], m.Onions[v].GetSprite());
            Host.Run(0.5f);
        }
        Assert.False(m.curStep.activeSelf);
        Assert.True(m.nextStep.activeSelf);
        // After four vegetables the step changes and one interstitial has been shown.
        Assert.Equal(1, ads.interstitial.timesShown);
    }

    [Fact]
    public void FourteenItemsOnThePlateRaiseKitchenIdAndShowDoneAndMore()
    {
        var p = Ui("Dish").AddComponent<KitchenDishMake>();
        p.isStart = true;
        p.Hand = Off("h"); p.Plate = Ui("plate"); p.RunObj = Off("run"); p.DoneBtn = Off("done"); p.MoreBtn = Off("more");
        p.FinalPlate = Off("final"); p.PanelObj = Uis("", 14); p.Handobj = Uis("ho", 14); p.PlateObj = Uis("po", 14, null, false);
        p.popupobj = Uis("pp", 2); p.Movepos = Uis("mv", 2); p.vegsprs = new Sprite[14];
        int shown = 0;
        foreach (var o in p.PanelObj)
        {
            Drags(o, p.BeginDrag, p.onDrag, p.EndDrag);
            // Counts drag events during which RunObj is showing, expected to total 14 across the
            // items.
            Trigger(o, EventTriggerType.Drag).AddListener(_ => shown += p.RunObj.activeSelf ? 1 : 0);
        }
        Host.Frame();
        for (int i = 0; i < 14; i++)
        {
            // Only the current item is reachable, so the fourteen must go on the plate in order.
            Assert.False(Host.Reaches(p.PanelObj[(i + 1) % 14]));
            Assert.True(Host.Drag(p.PanelObj[i], p.Plate));
            Assert.True(p.PlateObj[i].activeSelf);
            Host.Run(0.5f);
        }
        // Finishing the plate sets kitchenId to 1.
        Assert.Equal((1, 14), (CommonManager.kitchenId, shown));
        Host.Run(0.6f);
        Assert.True(p.DoneBtn.activeSelf && p.MoreBtn.activeSelf);
        Assert.False(p.popupobj[0].activeSelf);
        // 0.6 s later the final plate sits at the second move point with scale 2, and the buttons
        // show.
        Assert.Equal(At(p.Movepos[1]), At(p.FinalPlate));
        Assert.Equal(2, p.FinalPlate.GetScale().x);
    }

    [Fact]
    public void JuiceFillsTheBarToDoneAndTheGlassMarksTheDishMade()
    {
        var j = Ui("Juice").AddComponent<JuiceMaker>();
        j.IsDefaultStart = true;
        j.Hand = Off("h"); j.Arrow = Off("a"); j.mix = Ui("mix"); j.mixTop = Off("top"); j.btn = Ui("btn"); j.Machine = Ui("mc", 0, 0);
        j.Loader = Off("ld"); j.Bar = Ui("bar"); j.juiceimg = Off("ji"); j.Donebtn = Off("done"); j.Juicer = Off("jr");
        j.FinalDontBtn = Off("fd"); j.MoreBtn = Off("more");
        j.JuiceItems = Uis("i", 7); j.MixAnim = Uis("ma", 7, null, false); j.MixItem = Uis("mi", 7); j.FinalItem = Uis("fi", 2, null, false);
        // The seventh mix item starts inactive and every mix item transparent; each drop fades one
        // in.
        j.MixItem[6].SetActive(false);
        foreach (var o in j.MixItem) o.setAlpha(0);
        foreach (var o in j.JuiceItems) Drags(o, j.BeginDrag, j.onDrag, j.EndDrag);
        Drags(j.FinalItem[0], j.BeginDrag, j.onDrag, j.FinalEndDrag);
        Clicks(j.btn, j.mixprocess);
        Clicks(j.Donebtn, j.DoneClk);
        Host.Frame();
        for (int i = 0; i < 6; i++)
        {
            // Six seconds after each drop the item is fully opaque and its animation hidden, and
            // the mix button stays unreachable until all ingredients are in.
            Assert.True(Host.Drag(j.JuiceItems[i], j.mix));
            Assert.True(j.MixAnim[i].activeSelf);
            Host.Run(6);
            Assert.True(j.MixItem[i].getAlpha() >= 1);
            Assert.False(j.MixAnim[i].activeSelf || Host.Reaches(j.btn));
        }
        Assert.True(j.mixTop.activeSelf);
        // The seventh item can be dropped once the top is on, and the arrow then moves to the
        // button.
        Assert.True(Host.Drag(j.JuiceItems[6], j.mix));
        Assert.Equal(At(j.btn), At(j.Arrow));
        Assert.True(Host.Click(j.btn));
        Host.Run(2);
        // Two seconds into mixing the loader shows, the bar is below 0.98 and the machine has left
        // x 0.
        Assert.True(j.Loader.activeSelf && j.Bar.GetScale().x < 0.98f);
        Assert.NotEqual(0, j.Machine.GetPosition().x);
        Assert.False(j.Donebtn.activeSelf);
        Host.Run(3);
        // Three seconds more fill the bar past 0.98, show done and clear ismix.
        Assert.True(j.Donebtn.activeSelf && j.Bar.GetScale().x > 0.98f);
        Assert.False(j.Loader.activeSelf || j.ismix);
        Assert.True(Host.Click(j.Donebtn));
        Host.Run(0.5f);
        Assert.True(Host.Drag(j.FinalItem[0], j.mix));
        Assert.True(j.Juicer.activeSelf && j.MixItem[6].activeSelf);
        Host.Run(3);
        // Pouring the final glass sets isDishMake and shows the last buttons.
        Assert.True(CommonManager.isDishMake && j.FinalDontBtn.activeSelf && j.MoreBtn.activeSelf);
        Assert.False(j.Juicer.activeSelf);
        Assert.Equal(1, j.MixItem[6].getAlpha());
    }

    [Fact]
    public void GirlEatsBothDishesThenTheHallOpensCleanedWithStoryNext()
    {
        // Both earlier kitchen steps are marked done and kitchenId points to the second station.
        CommonManager.isCleanCompleted = CommonManager.isDishMake = true;
        CommonManager.kitchenId = 1;
        var k = Kitchen();
        Host.Frame();
        Assert.False(k.Arrow.activeSelf);
        Assert.True(k.Girl.activeSelf);
        Host.Run(2.1f);
        // The girl walks to the second move point in 2.1 s, and the second dish stays unreachable
        // until the first is eaten.
        Assert.Equal(At(k.Movepos[1]), At(k.Girl));
        Assert.False(Host.Reaches(k.Dishs[1]));
        for (int i = 0; i < 2; i++)
        {
            Assert.True(Host.Drag(k.Dishs[i], k.Girl));
            Assert.True(k.FoodAnim[i].activeSelf);
            // While she eats, the girl's Image is off and the food animation plays for one second.
            Assert.False(k.Girl.GetComponent<Image>().enabled);
            Host.Run(1);
            Assert.False(k.FoodAnim[i].activeSelf);
        }
        // Eating both dishes sets IsHallCleanup, shows the second popup and only the first next
        // arrow.
        Assert.True(CommonManager.IsHallCleanup && k.popup[1].activeSelf && k.NextArr[0].activeSelf);
        Assert.False(k.NextArr[1].activeSelf);
        var h = Hall();
        Assert.False(h.Clean.activeSelf || h.Commentspopup[0].activeSelf || h.NextArr[1].activeSelf);
        // The hall read next opens cleaned, with NextArr[0] rather than NextArr[1].
        Assert.True(h.MoreBtn.activeSelf && h.NextArr[0].activeSelf);
    }
}
