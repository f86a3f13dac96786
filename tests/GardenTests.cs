/*
 * Drives the flower-garden, fish-tank, flower-picking and garden-clearing scenes through frames,
 * clicks and drags from Host, and checks which objects show, where they move and which steps stay
 * locked. Scene builds one FlowerGarden and one FishFeed, kept in fg and ff, binds their handlers
 * to objects and links the fish-food completion to fg.pathflow, so feeding the fish starts the
 * squirrel's walk. Pick adds a Flowerpick whose Callflower is fg, so it needs Scene to have run
 * first. The one-letter helpers keep each chain of checks on one line.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

public class GardenTests : SceneTest
{
    /// <summary>
    /// Garden under test, set by Scene and reused by Pick as the flower callback.
    /// </summary>
    FlowerGarden fg;
    /// <summary>
    /// Fish feeder whose onFishFood event is bound to fg.pathflow in Scene.
    /// </summary>
    FishFeed ff;

    // a failing check shows its index
    static void T(params bool[] checks) => Assert.All(checks, Assert.True);
    /// <summary>
    /// Reads only the object's own active flag, so an object under an inactive parent still counts
    /// as shown.
    /// </summary>
    static bool A(GameObject g) => g.activeSelf;
    static Vector3 P(GameObject g) => g.transform.position;
    /// <summary>
    /// H and Hs call Ui and Uis with no parent and false as the last argument; they are used for
    /// hands, arrows, popups and buttons whose showing the tests check.
    /// </summary>
    static GameObject H(string n) => Ui(n, null, false);
    static GameObject[] Hs(string n, int c) => Uis(n, c, null, false);
    // fish j swims at y 10j from x 0 (turned j) to 20 (turned 180 + j)
    static void Tank(dynamic c, int k)
    {
        // Two fish, two start markers and two end markers per call.
        GameObject[] f = Uis("fish", 2), s = Uis("s", 2), e = Uis("e", 2);
        // Fish i sits at y 10(k + i), its start marker on top of it and its end marker at x 20 on
        // the same row; with k = 2 the rows are y 20 and 30, following the feeder's rows 0 and 10.
        for (int i = 0; i < 2; i++) { f[i].SetPosition(0, 10 * (k + i), 0); s[i].SetPosition(f[i]); e[i].SetPosition(20, 10 * (k + i), 0); }
        // The dynamic parameter lets one helper fill both FishFeed and FishMove through same-named
        // fields, so a misspelt field only fails at run time. Start turns are k and k + 1, end
        // turns 180 + k and 181 + k, so across both tanks fish j starts turned j.
        c.cupFish = f; c.startPoss = s; c.endPos = e; c.Srot = new float[] { k, k + 1 }; c.Erot = new float[] { 180 + k, 181 + k };
    }
    void Scene()
    {
        fg = new GameObject("Garden").AddComponent<FlowerGarden>();
        fg.ComPopup = Hs("cp", 3); fg.Arrows = Hs("ar", 5);
        fg.PanelView = Hs("pv", 5); fg.pane3Arr = Hs("p3", 5);
        fg.BackFlowerArr = Uis("bf", 5); fg.ButtonsArr = Uis("start", 5); fg.botArr = Uis("bot", 5);
        // Passing n tells the start and bot handlers which of the five steps was clicked.
        for (int n = 0; n < 5; n++) { fg.botArr[n].EnableDrag(false); Clicks(fg.ButtonsArr[n], fg.startclick, n); Clicks(fg.botArr[n], fg.flowerbotclick, n); }
        fg.Bird = Ui("bird"); fg.Bird.EnableDrag(false); fg.BirdArrow = H("ba");
        fg.Fishtank = Ui("tank"); fg.Fishtank.EnableDrag(false); fg.FishArrow = H("fa");
        // The squirrel starts at (-28, 50); the path climbs straight up to p0 at (-28, 64), then
        // runs right to p1 at (0, 64), and the return path leads back to the start point.
        fg.Squirrel = Ui("sq", -28, 50);
        fg.pathpoints = new[] { Ui("p0", -28, 64).transform, Ui("p1", 0, 64).transform };
        fg.returnpathpoints = new[] { Ui("r0", -28, 50).transform };
        fg.Girl = Ui("girl", 0, 80); fg.FinalGirl = Ui("fgirl", 0, 80);
        fg.AnimGirl = H("ag"); fg.AnimGirl.AddComponent<Animator>();
        fg.AnimSquirrel = H("as"); fg.ReturnSquirrel = H("rs");
        fg.Hand = H("hand"); fg.Apple1 = Ui("apple", 20, 80);
        Drags(fg.Apple1, fg.BeginDrag, fg.ondrag, fg.endDrag);
        fg.Replaybtn = H("rp"); fg.DoneBtn = H("dn"); fg.moreGame = H("mg"); fg.Flowerpart = H("fp");

        ff = new GameObject("Fish").AddComponent<FishFeed>();
        Tank(ff, 0);
        // The tank top at (10, 40) is the drop target for the food, which starts at (40, 0).
        ff.fishfood = Ui("food", 40, 0); ff.tanktop = Ui("top", 10, 40); ff.fishtank = Ui("ft"); ff.Arrow = Ui("fa");
        ff.Hand = H("fh"); ff.runobj = H("run"); ff.Food = H("fd"); ff.PartFood = H("pf");
        ff.Bird = Ui("fb"); ff.Bird.EnableDrag(false); ff.DragSprs = Spr("drag");
        Drags(ff.fishfood, ff.beginDrag, ff.onDrag, ff.endDrag);
        // Finishing the feed starts the garden's squirrel path, which is how the squirrel comes to
        // move above y 50 in the fish test.
        On(ff.onFishFood, fg.pathflow);
    }
    Flowerpick Pick()
    {
        var p = new GameObject("Pick").AddComponent<Flowerpick>();
        // Three flowers go into the basket, then five decorations onto it.
        p.flowerCount = 3; p.flowers = Uis("fl", 3); p.FlowersArr = Hs("in", 3);
        p.basketArr = Uis("dec", 5); p.basketArr.EnableDrag(false); p.basketdecor = Hs("bd", 5); p.tableArr = Uis("tb", 5);
        p.Hand = H("ph"); p.Endobj = Ui("end", 0, -20); p.flowerObj = Ui("basket", 0, -20);
        // The basket later moves first to (10, -20) and then to (60, -20).
        p.flowerEndpos = Ui("fe", 10, -20); p.flowerEndpos1 = Ui("fe1", 60, -20); p.Callflower = fg;
        for (int n = 0; n < 5; n++)
        {
            if (n < 3) Drags(p.flowers[n], p.beginDrag, p.ondrag, p.endDrag, n);
            // Basket decorations share the flowers' begin and drag handlers but end with
            // flowerEndDrag.
            Drags(p.basketArr[n], p.beginDrag, p.ondrag, p.flowerEndDrag, n);
        }
        // Completing the pick calls InsideDecoration, which starts the decoration step.
        On(p.OnCompletepick, p.InsideDecoration);
        return p;
    }
    [Fact]
    public void FishSwimToAndFroAndAreFedOnce()
    {
        Scene();
        var mv = new GameObject("Move").AddComponent<FishMove>();
        // With k = 2 the mover's fish get indices 2 and 3 in the joined array, so fish j is always
        // on row 10j.
        Tank(mv, 2);
        GameObject[] fish = ff.cupFish.Concat(mv.cupFish).ToArray();
        // Holds each fish's last seen turn, starting from its start turn j, so a change marks a
        // new leg.
        float[] last = { 0, 1, 2, 3 };
        int[] legs = new int[4];
        // 8000 steps with a frame every fourth step give 2000 frames, and each fish is checked
        // once per frame.
        for (int f = 0; f < 8000; f++)
        {
            if (f % 4 == 0) Host.Frame();
            int j = f % 4; Transform t = fish[j].transform; float r = t.rotation.eulerAngles.y;
            // Scale x 1 for the feeder's fish and -1 for the mover's, which the swimming must
            // keep.
            T(t.position.y == 10 * j, t.position.x >= 0 && t.position.x <= 20, t.localScale.x == (j < 2 ? 1 : -1));
            // A new turn must happen at an end: turned 180 + j means the fish reached x 20, any
            // other turn means it is back at x 0.
            if (r != last[j]) { legs[j]++; Assert.Equal(r == 180 + j ? 20 : 0, t.position.x, 3); last[j] = r; }
        }
        // Over 2000 frames each fish should turn between 4 and 8 times.
        Assert.All(legs, n => Assert.InRange(n, 4, 8));
        T(A(ff.Hand), Host.Drag(ff.fishfood, ff.tanktop), !A(ff.Hand), !A(ff.runobj), A(ff.Food), A(ff.PartFood));
        Host.Run(1.6f);
        // After 1.6 s the partial food hides, the bird becomes reachable and the squirrel has
        // climbed; a second drop on the tank is refused, so food is given only once.
        T(!A(ff.PartFood), Host.Reaches(ff.Bird), P(fg.Squirrel).y > 50, !Host.Drag(ff.fishfood, ff.tanktop));
    }
    [Theory, InlineData("STORY"), InlineData("LEVEL")]
    public void GardenPathIsClearedPavedAndFenced(string mode)
    {
        CommonManager.IsGameMode = mode;
        var g = new GameObject("Garden").AddComponent<Garden>();
        // Each piece's Rigidbody2D is kept in Pieces at the same index.
        g.PieceArr = Uis("piece", 7); g.Pieces = g.PieceArr.Select(p => p.AddComponent<Rigidbody2D>()).ToArray();
        g.Compopup = Hs("pop", 1); g.DoorArrow = Ui("da"); g.Arrow = Hs("ar", 2);
        g.Panelvar = Ui("pv", 100, 0); g.panelArr = Uis("pa", 7); g.panelpos = Ui("pp", 0, -10); g.panelendpos = Ui("pe", 100, -10);
        GameObject[] items = Uis("item", 7, g.Panelvar.transform);
        g.objhitpos = Ui("hit", 0, 10); g.woodpos = Ui("wp", 20, 0);
        g.Girl = Ui("girl", -50, -50); g.girlpos = Ui("gp", 0, -50);
        var walk = g.Girl.AddComponent<Animator>(); walk.enabled = false;
        g.HouseArr = Uis("h", 2).Concat(Hs("hw", 2)).ToArray();
        g.EyeBlink = Ui("eye"); g.Hand = H("hand"); g.PanelButton = H("pb");
        g.MoreBtn = H("more"); g.NextArr = Hs("next", 2);
        for (int n = 0; n < 7; n++)
        {
            // Pieces start unsimulated so they stay put until clicked; the check at 116 expects
            // every click to switch simulation on.
            g.Pieces[n].simulated = false;
            Clicks(g.PieceArr[n], g.PieceDown, n);
            Drags(items[n], g.BeginDrag, g.ondrag, g.endDrag, n);
            if (n < 2) Drags(g.HouseArr[n], g.BeginDrag, g.ondrag, g.endDrag, n);
        }
        Clicks(g.PanelButton, g.panelview);
        On(g.onCompleteGarden, g.nextScene);
        Host.Frame();
        // On the first frame the comment popup shows and pieces refuse clicks until the arrow
        // appears 3.1 s later.
        T(A(g.Compopup[0]), !Host.Click(g.PieceArr[0]), !A(g.panelArr[0]));
        Host.Run(3.1f);
        T(A(g.Arrow[1]));
        T(g.PieceArr.All(Host.Click), g.Pieces.All(r => r.simulated));
        // One Garden.RemoveObj log line is expected per piece, seven in all.
        Assert.Equal(7, Host.Logs.Count(l => l.Contains("Garden.RemoveObj")));
        Host.Run(2);
        // Two seconds later every piece compares equal to null, as Unity does for destroyed
        // objects.
        T(g.PieceArr.All(p => p == null));
        Host.Run(1);
        Assert.Equal(1, g.PanelButton.transform.localScale.x, 3);
        Host.Click(g.PanelButton);
        Host.Run(1);
        // The panel, placed at (100, 0), has slid to panelpos after a second.
        Assert.Equal(P(g.panelpos), P(g.Panelvar));
        // Dropping all seven items on the hit point shows every panel entry and hides the eye
        // blink.
        T(items.All(p => Host.Drag(p, g.objhitpos)), g.panelArr.All(A), !A(g.EyeBlink));
        Host.Run(1.1f);
        T(walk.enabled);
        Host.Run(3.1f);
        // The walk animator runs from 1.1 s and is off again once the girl reaches girlpos.
        Assert.Equal(P(g.girlpos), P(g.Girl));
        T(!walk.enabled, A(g.EyeBlink), A(g.Hand), Host.Drag(g.HouseArr[0], g.woodpos), Host.Drag(g.HouseArr[1], g.woodpos));
        // The mode picks the next arrow: NextArr[0] for STORY, NextArr[1] for LEVEL.
        T(A(g.HouseArr[2]), A(g.HouseArr[3]), A(g.MoreBtn), A(g.NextArr[0]) == (mode == "STORY"), A(g.NextArr[1]) == (mode == "LEVEL"));
    }
    [Theory, InlineData("STORY"), InlineData("LEVEL")]
    public void FlowersAreTendedThenTheSquirrelCatchesTheApple(string mode)
    {
        CommonManager.IsGameMode = mode;
        Scene();
        var pop = fg.PanelView[0].AddComponent<FlowerPopup>();
        GameObject[] b = pop.btns = Uis("care", 3, fg.PanelView[0].transform);
        // The first two popup buttons pass 1 and 2 to EnableBtn, and the third calls
        // flowervisible.
        Clicks(b[0], pop.EnableBtn, 1); Clicks(b[1], pop.EnableBtn, 2); Clicks(b[2], fg.flowervisible, 0);
        Host.Frame();
        // Bot 1 refuses clicks until bot 0 is clicked.
        T(A(fg.ComPopup[0]), A(fg.Arrows[0]), !A(fg.FinalGirl), !Host.Click(fg.botArr[1]), Host.Click(fg.botArr[0]));
        T(A(fg.PanelView[0]), !A(fg.Arrows[0]), !Host.Reaches(fg.botArr[0]));
        Host.Frame();
        // The increment clicks b[k] after its checks, so each pass expects only button k to be
        // reachable and opaque while the rest stay at alpha 95/255.
        for (int k = 0; k < 3; Host.Click(b[k++]))
            for (int i = 0; i < 3; i++)
                T(Host.Reaches(b[i]) == (i == k), b[i].getAlpha() == (i == k ? 1 : 95 / 255f));
        T(!A(fg.BackFlowerArr[0]));
        fg.fishFood(); // its caller is not in the code
        T(A(fg.FishArrow), Host.Reaches(fg.Fishtank), Host.Drag(ff.fishfood, ff.tanktop));
        Host.Run(4.5f);
        // After 4.5 s the squirrel is near (-21, 64), 7 units into the stretch from p0 (-28, 64)
        // towards p1 (0, 64), and the second comment has not shown yet.
        T(Vector2.Distance(P(fg.Squirrel), new Vector2(-21, 64)) < 0.3f, !A(fg.ComPopup[1]));
        Host.Run(3.1f);
        Assert.Equal(fg.pathpoints[1].position, P(fg.Squirrel));
        // Dropping the apple on the girl hides apple, girl and hand and starts the Applethrow
        // state on AnimGirl.
        T(A(fg.ComPopup[1]), A(fg.Hand), Host.Drag(fg.Apple1, fg.Girl), !A(fg.Apple1), !A(fg.Girl), !A(fg.Hand));
        T(fg.AnimGirl.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Applethrow"));
        Host.Run(1);
        T(A(fg.AnimSquirrel), !A(fg.Squirrel));
        Host.Run(1);
        T(A(fg.ComPopup[2]), A(fg.ReturnSquirrel), A(fg.FinalGirl), !A(fg.AnimSquirrel), !A(fg.AnimGirl), !A(fg.moreGame));
        Host.Run(2);
        T(A(fg.moreGame), A(fg.Flowerpart), A(fg.Replaybtn) == (mode == "STORY"), A(fg.DoneBtn) == (mode == "LEVEL"));
        // STORY stores "1" under the Menu key; LEVEL is expected to store nothing there.
        Assert.Equal(mode == "STORY" ? "1" : "", PlayerPrefs.GetString("Menu"));
    }
    [Fact]
    public void BotsOpenPane3AfterFourStartClicks()
    {
        Scene();
        Host.Frame();
        Host.Click(fg.botArr[0]);
        // Start click n shows arrow n and bot n; bots 1 to 3 open their panel view, while bot 4
        // opens pane3Arr instead.
        for (int n = 1; n < 5; n++)
            T(Host.Click(fg.ButtonsArr[n]), A(fg.Arrows[n]), Host.Click(fg.botArr[n]), A(fg.PanelView[n]) == n < 4, A(fg.pane3Arr[n]) == (n == 4));
    }
    [Fact]
    public void FlowersArePickedAndTheBasketDecorated()
    {
        Scene();
        Flowerpick p = Pick();
        Host.Frame();
        // Each flower dropped on the end object shows its copy in the basket and hides itself.
        T(p.flowers.All(f => Host.Drag(f, p.Endobj)), p.FlowersArr.All(A), !p.flowers.Any(A));
        Host.Run(1.1f);
        Assert.Equal(P(p.flowerEndpos), P(p.flowerObj));
        for (int k = 0; k < 5; k++)
        {
            Vector3 at = P(p.basketArr[k]);
            // Only the current decoration is reachable, so they must be placed in order.
            Assert.Equal(new[] { p.basketArr[k] }, p.basketArr.Where(Host.Reaches));
            T(A(p.Hand), Host.Drag(p.basketArr[k], p.flowerObj), A(p.basketdecor[k]), !A(p.tableArr[k]), !A(fg.BirdArrow));
            // Decorations 0 to 3 stay shown and back at their place after the drop; the fifth ends
            // up hidden or moved.
            T((A(p.basketArr[k]) && P(p.basketArr[k]).Equals(at)) == k < 4);
            Host.Run(1);
        }
        // Only after all five decorations does the bird arrow show.
        T(A(fg.BirdArrow), Host.Reaches(fg.Bird));
        Host.Run(1.1f);
        Assert.Equal(P(p.flowerEndpos1), P(p.flowerObj));
    }
    [Fact]
    public void MissedDropsChangeNothing()
    {
        Scene();
        Flowerpick p = Pick();
        Host.Frame();
        Vector3 at = P(p.flowers[0]);
        // Food dropped at (40, -40), away from the tank top, stays opaque and shows nothing.
        T(Host.Drag(ff.fishfood, new Vector3(40, -40)), ff.fishfood.getAlpha() == 1, !A(ff.runobj), !A(ff.Food), !A(ff.PartFood));
        // The flower's drop at (0, -30) misses the end object at (0, -20), so its basket copy
        // stays hidden and the flower goes back.
        T(Host.Drag(ff.fishfood, ff.tanktop), A(ff.Food), Host.Drag(p.flowers[0], new Vector3(0, -30)), !A(p.FlowersArr[0]));
        Assert.Equal(at, P(p.flowers[0]));
        Host.Drag(fg.Apple1, new Vector3(20, 60));
        // A missed apple drop is expected to leave the apple at the drop point, with z 100, rather
        // than return it.
        Assert.Equal(new Vector3(20, 60, 100), P(fg.Apple1));
        T(A(fg.Girl), !A(fg.AnimGirl));
    }
}
