/*
 * Checks the pet-feeding, playground and seesaw scenes through frames, clicks and drags. The
 * constructor fills fifteen particle clips on Sound so clip checks by index work; Pets builds a
 * Feeding scene and plays it until the fridge opens, sharing it with its two tests through the
 * fields. The playground tests use the static TempVars fields (playgroundCount, playgroundTemp,
 * playGroundValue, Checkvars, popvar) to carry progress between visits: one lets a first visit set
 * them, another presets them to start the second visit, and the seesaw marks its activity there.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PlaygroundTests : SceneTest
{
    Feeding f;
    GameObject[] fi;
    /// <summary>
    /// Holds the scene's start button in the feeding tests and the seesaw bench in the seesaw test.
    /// </summary>
    GameObject go;
    static bool Up(GameObject g) => g.activeSelf;

    public PlaygroundTests()
    {
        // Clips c0 to c14; the feeding test expects clip 9 for the first two pets and clip 8 for
        // the third.
        for (int i = 0; i < 15; i++)
            Sound.ParticleClips[i] = AudioClip.Create("c" + i, 1, 1, 1, false);
    }

    // The pet room: fridge, table, pets; the walk-in is started by a scene button.
    void Pets()
    {
        f = new GameObject("Feeding").AddComponent<Feeding>();
        f.fridgeopen = Ui("fridgeopen", null, false);
        f.fclick = Ui("fclick"); f.fclick.EnableDrag(false);
        f.girl = Ui("girl"); f.teddy = Ui("teddy"); f.Apple = Ui("apple"); f.Table = Ui("table", 0, 0);
        f.Arrow = Ui("arrow", null, false); f.Hand = Ui("hand", null, false); f.Morebtn = Ui("more", null, false);
        f.posArr = Uis("p", 2); f.teddypos = Uis("t", 2); f.rabitArr = Uis("pet", 3);
        f.TableItem = Uis("ti", 3); f.TableItem.EnableDrag(false);
        f.AnimArr = Uis("eat", 4, null, false); f.orderArr = Uis("idle", 4);
        f.popup = Uis("pop", 2, null, false); f.NextArr = Uis("next", 2, null, false);
        f.AnimSec = new[] { 1f, 1, 1, 1 };
        f.objSpr = new[] { Spr("a", 50, 50), Spr("b", 50, 50), Spr("c", 50, 50) };
        f.buttonclick = Uis("btn", 2).Select(b => b.AddComponent<CustomButton>()).ToArray();
        // Fridge items are children of the open fridge and share index i with the table item they
        // fill.
        f.FridgeItem = fi = Uis("", 3, f.fridgeopen.transform);
        for (int i = 0; i < 3; i++)
        {
            Drags(fi[i], f.BeginDrag, f.onDrag, f.endDrag, i);
            Drags(f.TableItem[i], f.BeginDrag, f.onDrag, f.endDrag, i);
        }
        Clicks(f.fclick, f.fopen);
        Clicks(go = Ui("start"), f.movefun);
        On(f.onComplete, f.LevelScene);
        Host.Frame();
        // The fridge refuses clicks until the start button's walk-in has run for 5.1 s.
        Assert.False(Host.Click(f.fclick));
        Host.Click(go);
        Host.Run(5.1f);
        Assert.True(Host.Click(f.fclick));
    }

    [Fact]
    public void FeedingSetsTheTableThenFeedsThePetsInOrder()
    {
        Pets();
        Assert.True(Up(f.popup[0]) && Up(f.fridgeopen) && Up(f.Hand));
        Assert.Equal(f.posArr[0].transform.position, f.girl.transform.position);
        foreach (GameObject x in fi)
            Assert.True(Host.Drag(x, f.Table));
        // Dropping all three fridge items on the table makes every table item fully opaque.
        Assert.True(f.TableItem.All(t => t.getAlpha() >= 1));
        Assert.True(Up(f.Apple) && Up(f.Arrow));
        Assert.True(Host.Click(f.fclick));
        // The third click of the fridge closes it and hides the click area.
        Assert.False(Up(f.fridgeopen) || Up(f.fclick));
        for (int i = 0; i < 3; i++)
        {
            Host.Run(1);
            Assert.True(Host.Drag(f.TableItem[i], f.rabitArr[i]));
            // Table item i feeds pet i, which swaps its idle pose for an eating animation lasting
            // one second.
            Assert.True(Up(f.AnimArr[i]) && !Up(f.orderArr[i]) && !Up(f.popup[1]));
            Assert.Equal(Sound.ParticleClips[i < 2 ? 9 : 8], Sound.ParticleSource.clip);
            Host.Run(1);
            Assert.True(!Up(f.AnimArr[i]) && Up(f.orderArr[i]));
        }
        Assert.True(Up(f.popup[1]) && Up(f.Morebtn) && Up(f.NextArr[0]) && !Up(f.NextArr[1]));
        Host.Run(2); // no hint after the end
        Assert.False(Up(f.Hand));
        // Every custom button is expected at a scale other than 1 after the end.
        Assert.All(f.buttonclick, b => Assert.NotEqual(1, b.transform.localScale.x));
    }

    [Fact]
    public void FeedingDropThatMissesPutsTheItemBack()
    {
        Pets();
        Vector3 at = fi[1].transform.position;
        Assert.True(Host.Drag(fi[1], new Vector3(3, 0, 0)));
        Assert.Equal(at, fi[1].transform.position);
        // After a missed drop at (3, 0, 0) the fridge item is back in place at scale 0.4, and its
        // table item stays transparent.
        Assert.Equal((0.4f, 0f), (fi[1].transform.localScale.x, f.TableItem[1].getAlpha()));
        Assert.True(Up(fi[1]) && Up(f.fridgeopen));
    }

    playground Ground()
    {
        var p = new GameObject("pg").AddComponent<playground>();
        p.levelName = "PlayGround";
        p.outerparent = Ui("outer"); p.Hand = Ui("hand", null, false);
        p.DoorArrow = Ui("door"); p.popUp = Ui("popUp"); p.Eye = Ui("eye"); p.HAd = Ui("ad", null, false);
        p.Girl = Ui("girl"); p.Girl.EnableDrag(false); p.Teddy = Ui("teddy");
        p.TeddyHeadAnim = Ui("head", null, false); p.JumAnim = Ui("jump", null, false);
        p.Bubbles = Ui("bubbles").AddComponent<ParticleSystem>();
        p.EatingArr = Uis("food", 5); p.EatingArr.EnableDrag(false);
        p.popupitem = Uis("say", 5, null, false); p.Handpos = Uis("to", 8); p.AnimArr = Uis("anim", 7);
        // Index 5 runs two seconds; the second-visit test waits 2.1 s for that seesaw animation to
        // end.
        p.AnimSec = new[] { 1f, 1, 1, 1, 1, 2, 1 };
        p.Arrows = Uis("arrow", 3, null, false); p.GAME = Uis("game", 3); p.GAME.EnableDrag(false);
        p.obj = Uis("obj", 7); p.obj.EnableDrag(false);
        p.seasaw = Uis("seat", 2); p.playArr = Uis("play", 2, null, false);
        p.commantspopup = Uis("say", 3, null, false); p.NextArr = Uis("next", 2, null, false);
        int n = 0; // foods to 0-4, seesaw kids to 5 and 6, the girl into the ball at 7
        // n numbers the drags 0 to 7 in the order listed, so each object's index matches its
        // Handpos target.
        foreach (GameObject o in p.EatingArr.Concat(p.obj.Skip(5)).Append(p.Girl))
            Drags(o, p.begindrag, p.ondrag, p.endDrag, n++);
        On(p.OnCompleteScene, p.LevelScene);
        return p;
    }

    [Fact]
    public void PlaygroundFeedsFiveFoodsInRandomOrderThenListsTheActivities()
    {
        // Seed 7 fixes the random food order read from FoodArr.
        Random.InitState(7);
        playground p = Ground();
        Host.Run(1.1f);
        // FoodArr must hold each of 0 to 4 once.
        Assert.Equal(Enumerable.Range(0, 5), p.FoodArr.OrderBy(k => k));
        foreach (int k in p.FoodArr)
        {
            Assert.True(Up(p.popupitem[k]) && Host.Drag(p.EatingArr[k], p.Handpos[k]));
            Assert.False(Up(p.popupitem[k]) || Up(p.EatingArr[k]));
            // Foods 1 and 4 go to the teddy and hide it; the others hide the girl.
            Assert.False(Up(k == 1 || k == 4 ? p.Teddy : p.Girl));
            Assert.True(Up(p.AnimArr[k]));
            Host.Run(1.6f);
            Assert.False(Up(p.AnimArr[k]));
        }
        Assert.True(Up(p.commantspopup[0]) && TempVars.Checkvars);
        // The first visit ends with count 1 and temp 4, and every activity arrow shows with its
        // game reachable.
        Assert.Equal((1, 4), (TempVars.playgroundCount, TempVars.playgroundTemp));
        Assert.True(p.Arrows.All(Up) && p.GAME.All(Host.Reaches));
        Host.Run(2);
        Assert.Equal(50, p.Bubbles.particleCount);
        // Back from the swing, activity 1: the scene is loaded again.
        TempVars.playGroundValue[1] = 1;
        // Kept across the reload so the clips set in the constructor survive.
        Object.DontDestroyOnLoad(Sound);
        SceneManager.LoadScene("PlayGround");
        p = Ground();
        Host.Run(1.5f);
        // With activity 1 marked done, its arrow and object stay hidden on return, and no popup or
        // hint shows.
        Assert.True(Up(p.Arrows[0]) && !Up(p.Arrows[1]) && Up(p.Arrows[2]));
        Assert.False(Up(p.obj[1]) || Up(p.Hand) || p.commantspopup.Concat(p.popupitem).Any(Up));
    }

    [Fact]
    public void PlaygroundSecondVisitAfterTwoActivitiesEndsInTheBall()
    {
        Random.InitState(7);
        CommonManager.IsGameMode = "LEVEL";
        // Presets the state after a first visit with activities 0 and 2 done.
        TempVars.playgroundCount = 1; TempVars.playgroundTemp = 4;
        TempVars.Checkvars = TempVars.popvar = true;
        TempVars.playGroundValue = new[] { 1, 0, 1 };
        playground p = Ground();
        Host.Run(2.5f);
        // The second visit opens with the second comment, the middle arrow and the teddy's head
        // animation.
        Assert.True(Up(p.commantspopup[1]) && Up(p.Arrows[1]) && !Up(p.Arrows[0]));
        Assert.True(Up(p.TeddyHeadAnim) && !Up(p.Teddy));
        for (int i = 5; i < 7; i++)
        {
            Host.Run(0.6f);
            Assert.True(Host.Drag(p.obj[i], p.Handpos[i]));
            Assert.False(Up(p.obj[i]) || Up(p.seasaw[i - 5]));
            // The play animation shows after the first seat is filled, and goes again when the
            // second kid is seated.
            Assert.Equal(i == 5, Up(p.playArr[0]));
        }
        Assert.True(Up(p.AnimArr[5]) && !Up(p.Eye) && !Up(p.Teddy));
        Assert.Equal(2, TempVars.playgroundCount);
        // The girl cannot be dropped into the ball until BallHit has run.
        Assert.False(Host.Drag(p.Girl, p.Handpos[7]));
        Host.Run(2.1f);
        Assert.True(Up(p.commantspopup[2]) && !Up(p.AnimArr[5]) && !Up(p.TeddyHeadAnim));
        p.BallHit(); // an animation event of the scene
        Assert.True(Up(p.Hand) && Host.Drag(p.Girl, p.Handpos[7]));
        Assert.True(Up(p.AnimArr[6]) && !Up(p.Girl) && !Up(p.HAd));
        Host.Run(1.1f);
        // In LEVEL mode the finish shows the ad and NextArr[1], and hides the door arrow.
        Assert.True(Up(p.HAd) && !Up(p.DoorArrow) && Up(p.NextArr[1]) && !Up(p.NextArr[0]));
    }

    [Fact]
    public void SeaSawSeatsTwoThenTenSwingsMarkTheActivity()
    {
        var s = new GameObject("ss").AddComponent<playground>();
        // The same component runs the seesaw when its level name is Sea-Saw.
        s.levelName = "Sea-Saw";
        s.Tool = Ui("tool", 0, 0); s.SlideTool = Ui("slide"); s.seaSaw = Ui("marks"); s.outerparent = Ui("outer");
        // Kids are children of the bench, which the missed-drop check below expects them to return
        // to.
        s.Hand = Ui("hand", null, false); s.Players = Uis("kid", 2, (go = Ui("bench")).transform); s.seasaw = Uis("seat", 2);
        s.prograssBar = Ui("bar", null, false); s.Bar = Ui("fill"); s.FinalImg = Ui("final", null, false);
        s.anim = Ui("anim"); s.eyes = Uis("eye", 2); s.NextArr = Uis("next", 2, null, false);
        s.Slider = Ui("1", s.SlideTool.transform);
        Slider sl = s.Slider.AddComponent<Slider>();
        Animator a = s.anim.AddComponent<Animator>();
        for (int i = 0; i < 2; i++)
            Drags(s.Players[i], s.begindrag, s.ondrag, s.endDrag, i);
        On(s.OnComplete, s.LevelScene);
        Host.Frame();
        Assert.True(Up(s.Hand) && !Up(s.Tool) && !Up(s.SlideTool) && !Up(s.seasaw[0]));
        // A drop that misses: back to its place, parent and order.
        Vector3 at = s.Players[0].transform.position;
        // A drop at (4, 0, 0) misses the tool.
        Assert.True(Host.Drag(s.Players[0], new Vector3(4, 0, 0)));
        Assert.Equal((at, go.transform, 0), (s.Players[0].transform.position, s.Players[0].transform.parent, s.Players[0].transform.GetSiblingIndex()));
        Assert.False(Up(s.seasaw[0]) || !Up(s.seaSaw));
        Host.Drag(s.Players[0], s.Tool);
        // Each seated kid hides itself and shows its seat; after both, the seats give way to the
        // tool and the slider.
        Assert.True(Up(s.seasaw[0]) && !Up(s.Players[0]) && !Up(s.Tool));
        Host.Drag(s.Players[1], s.Tool);
        Assert.True(Up(s.Tool) && Up(s.SlideTool) && !s.seasaw.Any(Up));
        sl.value = 0.5f;
        s.swingcntrl(sl);
        Assert.True(Up(s.prograssBar) && !Up(s.eyes[0]) && a.GetCurrentAnimatorStateInfo(0).IsName("Anim"));
        // A slider value of 0.5 holds the animator still at half its clip and leaves the bar
        // empty.
        Assert.Equal((0f, 0.5f, 0f), (a.speed, a.GetCurrentAnimatorStateInfo(0).normalizedTime, s.Bar.transform.localScale.x));
        for (int i = 0; i < 10; i++)
        {
            Assert.False(Up(s.FinalImg) || TempVars.playGroundValue[1] == 1);
            // Values alternate 0, 1, 0, 1; the final image is still hidden before the tenth call,
            // so the tenth swing completes the bar.
            sl.value = i % 2;
            s.swingcntrl(sl);
        }
        Assert.Equal(1, s.Bar.transform.localScale.x, 3);
        // Completing the seesaw marks activity 1 in playGroundValue and shows the first next
        // arrow.
        Assert.Equal(new[] { 0, 1, 0 }, TempVars.playGroundValue);
        Assert.True(Up(s.FinalImg) && !Up(s.Slider) && !Up(s.prograssBar) && !Up(s.anim) && Up(s.NextArr[0]));
    }
}
