/*
 * Tests of the dress-up scene: paging through parts and their choices, dragging a choice onto a
 * model part, saving that pick in PlayerPrefs and restoring it when the scene is rebuilt, and the
 * drag component's lift-and-return. Scene<T> builds one layout for either manager type and wires
 * clicks and drag events by method name, as the Inspector would. The small helpers turn
 * visibility, sprites and slots into strings or tuples that the asserts compare.
 */
using System;
using System.Linq;
using StandIn;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class DressupTests : SceneTest
{
    GameObject canvas;
    /// <summary>
    /// The cast goes through object because D is an unconstrained type parameter, and C# allows no
    /// direct cast from Delegate to it.
    /// </summary>
    static D A<D>(object o, string m) => (D)(object)Delegate.CreateDelegate(typeof(D), o, m);
    static string Spr(GameObject o) => o.GetComponent<Image>().sprite.name;
    /// <summary>
    /// Digit i is 1 when an object named PartBtn-i is found, so "11110000" means part buttons 0 to
    /// 3 are shown.
    /// </summary>
    static string Shown() => string.Concat(Enumerable.Range(0, 8).Select(i => GameObject.Find("PartBtn-" + i) ? 1 : 0));
    /// <summary>
    /// Parent, sibling index and world position together show whether a dragged item went back
    /// exactly where it was.
    /// </summary>
    static (Transform, int, Vector3) Slot(GameObject o) => (o.transform.parent, o.transform.GetSiblingIndex(), o.transform.position);
    /// <summary>
    /// Each active object gives its name and each inactive one a dash, so "-Pn21" is a hidden Prev
    /// and a shown Next named Pn21.
    /// </summary>
    static string On(GameObject[] g) => string.Concat(g.Select(o => o.activeSelf ? o.name : "-"));

    // The dress-up scene: 8 parts on pages of 4, 8 choices a part shown 4 at a time, each dragged by its CustomDrag.
    T Scene<T>() where T : MonoBehaviour
    {
        canvas = Ui("Canvas");
        Ui("CustomDragHandler", canvas.transform).AddComponent<CustomDragHandler>();
        T mgr = Ui("Mgr", canvas.transform).AddComponent<T>();
        // dynamic lets this one setup assign the same-named fields on whichever manager type T is.
        dynamic m = mgr;
        GameObject p2 = m.Panel2 = Ui("P2", canvas.transform), p3 = m.Panel3 = Ui("P3", canvas.transform);
        GameObject tpl = m.Panel2Btn = Ui("PartBtn", p2.transform, false);
        Clicks(tpl, A<UnityAction<GameObject>>(mgr, "Panel2ButtonClick"), tpl);
        GameObject[] pn2 = m.Panel2PrevNextBtns = Uis("Pn2", 2, p2.transform), pn3 = m.Panel3PrevNextBtns = Uis("Pn3", 2, p3.transform);
        for (int n = 0; n < 2; n++)
        {
            Clicks(pn2[n], A<UnityAction<int>>(mgr, "Panel2BtnPrevNext"), n);
            Clicks(pn3[n], A<UnityAction<int>>(mgr, "Panel3BtnPrevNext"), n);
        }
        GameObject[] cs = m.Panel3Btns = Uis("C", 4, p3.transform);
        foreach (GameObject c in cs)
        {
            var d = c.AddComponent<CustomDrag>();
            // Each choice passes itself to BeginDragButton as a fixed argument, while Drag and
            // EndDrag pass none.
            UnityEventTools.AddObjectPersistentListener(d.BeginDrag, A<UnityAction<GameObject>>(mgr, "BeginDragButton"), c);
            UnityEventTools.AddPersistentListener(d.Drag, A<UnityAction>(mgr, "OnDrag"));
            UnityEventTools.AddPersistentListener(d.EndDrag, A<UnityAction>(mgr, "EndDragButton"));
        }
        m.ModelParts = Uis("Part", 8, canvas.transform);
        m.Panel2BtnSpr = Enumerable.Range(0, 8).Select(i => Spr("B" + i)).ToArray();
        // There are 64 sprites, eight choices for each of the eight parts, so part p's choices are
        // S(8p) to S(8p+7).
        m.ModelPartsSpr = Enumerable.Range(0, 64).Select(i => Spr("S" + i)).ToArray();
        m.InvisObj1 = Ui("Inv1", canvas.transform);
        m.InvisObj2 = Ui("Inv2", canvas.transform);
        m.SaveSpriteMode = true;
        return mgr;
    }

    [Fact]
    public void DressupPagesPartsAndChoicesSwapsOnADropSavesAndRestores()
    {
        var m = Scene<DressupManager>();
        Host.Frame();
        Assert.Equal("11110000", Shown());
        // Eight parts in pages of four: on page 0 only Next shows, and on page 1 only Prev.
        Assert.Equal("-Pn21", On(m.Panel2PrevNextBtns));
        Host.Click(m.Panel2PrevNextBtns[1]);
        Assert.Equal("00001111", Shown());
        Assert.Equal("Pn20-", On(m.Panel2PrevNextBtns));
        Host.Click(m.Panel2PrevNextBtns[0]);
        Assert.Equal("11110000", Shown());
        Assert.False(m.Panel3.activeSelf);
        Host.Click(GameObject.Find("PartBtn-1"));
        Host.Frame();
        // Opening part 1 shows its choices 8 to 11, so the third button carries S10; the next page
        // shows 12 to 15.
        Assert.Equal("891011", On(m.Panel3Btns));
        Assert.Equal("S10", Spr(m.Panel3Btns[2]));
        Host.Click(m.Panel3PrevNextBtns[1]);
        Assert.Equal("12131415", On(m.Panel3Btns));
        Assert.Equal("Pn30-", On(m.Panel3PrevNextBtns));

        GameObject c = m.Panel3Btns[2];
        var was = Slot(c);
        // The third choice on that page is 14, so dropping it on part 1 gives that part S14 and
        // saves 14 under Dress1DRESSUP; the choice itself returns to its slot.
        Assert.True(Host.Drag(c, m.ModelParts[1]));
        Assert.Equal("S14", Spr(m.ModelParts[1]));
        Assert.Equal(14, PlayerPrefs.GetInt("Dress1DRESSUP"));
        Assert.Equal(was, Slot(c));
        Assert.False(m.InvisObj1.activeSelf || m.InvisObj2.activeSelf);
        // A drop far from every part changes neither the sprite nor the saved value.
        Host.Drag(m.Panel3Btns[0], new Vector3(-5000, 0, 0));
        Assert.Equal("S14", Spr(m.ModelParts[1]));
        Assert.Equal(14, PlayerPrefs.GetInt("Dress1DRESSUP"));

        UnityEngine.Object.Destroy(canvas);
        m = Scene<DressupManager>();
        Host.Frame();
        // After a rebuild, part 1 restores S14 from PlayerPrefs, while the untouched parts keep
        // the starting sprite named after them.
        Assert.Equal("Part0 S14 Part2", string.Join(" ", m.ModelParts.Take(3).Select(Spr)));
    }

    void OnePage(dynamic m)
    {
        // With these Breakup values and part 2 opened, both managers are expected to hide all four
        // prev/next buttons.
        m.Panel2Breakup = "3";
        m.Panel3BreakupSingle = "4";
        Host.Frame();
        Host.Click(GameObject.Find("PartBtn-2"));
        Assert.Equal("----", On(m.Panel2PrevNextBtns) + On(m.Panel3PrevNextBtns));
        UnityEngine.Object.Destroy(canvas);
    }

    [Fact]
    public void OnePageOfPartsOrChoicesShowsNoNext()
    {
        OnePage(Scene<DressupManager>());
        OnePage(Scene<DressupManagerHairSaloon5>());
    }

    [Fact]
    public void HairSaloonDropPlaysItsSoundShowsDoneAndDoneCountsTheShop()
    {
        var m = Scene<DressupManagerHairSaloon5>();
        m.DropSnd = new GameObject("DropSnd", typeof(AudioSource)).GetComponent<AudioSource>();
        GameObject done = m.DoneBtn = Ui("Done", canvas.transform, false);
        Clicks(done, m.IncreaseShopCount);
        PlayerPrefs.SetInt("ShopCount", 2);
        Host.Frame();
        Host.Click(GameObject.Find("PartBtn-0"));
        Host.Frame();
        // A miss leaves part 0 on its starting sprite, plays no sound and keeps Done hidden; a hit
        // sets S1, saves 1, plays DropSnd and shows Done.
        Host.Drag(m.Panel3Btns[1], new Vector3(-5000, 0, 0));
        Assert.False(m.DropSnd.isPlaying || done.activeSelf);
        Assert.Equal("Part0", Spr(m.ModelParts[0]));
        Host.Drag(m.Panel3Btns[1], m.ModelParts[0]);
        Assert.True(m.DropSnd.isPlaying && done.activeSelf);
        Assert.Equal("S1", Spr(m.ModelParts[0]));
        Assert.Equal(1, PlayerPrefs.GetInt("Dress0DRESSUP"));
        Assert.True(Host.Click(done));
        // Clicking Done raises the ShopCount of 2 that was set beforehand to 3.
        Assert.Equal(3, PlayerPrefs.GetInt("ShopCount"));
    }

    class Probe : MonoBehaviour
    {
        public CustomDragHandler h;
        public string log = "";
        public void B() => N("B");
        public void D() => N("D");
        public void E() => N("E");
        /// <summary>
        /// Each entry records the event letter, the dragged object's parent and sibling index, and
        /// its x, so the log shows where the item sits at each step.
        /// </summary>
        void N(string e) => log += e + h.curObj.transform.parent.name + h.curObj.transform.GetSiblingIndex() + "@" + h.curObj.transform.position.x + " ";
    }

    [Fact]
    public void CustomDragLiftsTheItemTellsTheHandlerFiresAndPutsItBack()
    {
        canvas = Ui("Canvas");
        var h = Ui("CustomDragHandler").AddComponent<CustomDragHandler>();
        GameObject shelf = Ui("Shelf", canvas.transform), to = Ui("To", 50, 60, canvas.transform);
        GameObject[] items = Uis("I", 3, shelf.transform);
        var p = Ui("Probe").AddComponent<Probe>();
        p.h = h;
        foreach (GameObject i in items)
            i.AddComponent<CustomDrag>();
        var d = items[1].GetComponent<CustomDrag>();
        UnityEventTools.AddPersistentListener(d.BeginDrag, p.B);
        UnityEventTools.AddPersistentListener(d.Drag, p.D);
        UnityEventTools.AddPersistentListener(d.EndDrag, p.E);
        items[0].name = "hat-5";
        items[1].name = "3-1-hat";
        items[2].name = "7";
        Host.Frame();
        Vector3 at = items[1].transform.position;
        Assert.True(Host.Drag(items[1], to));
        // On BeginDrag the item already sits under Canvas as its third child (after Shelf and To)
        // at its old x; Drag and EndDrag find it at To's x of 50; afterwards it is back at index 1
        // under Shelf.
        Assert.Equal($"BCanvas2@{at.x} DCanvas2@50 ECanvas2@50 ", p.log);
        Assert.Equal((items[1], 3, 1), (h.curObj, h.curDragID, h.GroupID));
        Assert.Equal((shelf.transform, 1, at), Slot(items[1]));
        Host.Drag(items[2], to);
        // "3-1-hat" gives id 3 and group 1; "7" sets only the id to 7 and leaves group 1; "hat-5"
        // leaves id 7 and sets group 5. A non-numeric field keeps the previous value.
        Assert.Equal((items[2], 7, 1), (h.curObj, h.curDragID, h.GroupID));
        Host.Drag(items[0], to);
        Assert.Equal((items[0], 7, 5), (h.curObj, h.curDragID, h.GroupID));
        // The drop target itself is not moved.
        Assert.Equal(new Vector3(50, 60, 0), to.transform.position);
    }
}
