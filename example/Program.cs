// The host's part for one screen, stand-in only: the dress-up screen (DressupManager,
// SaveSpriteMode on) built as its scene is, run by the stand-in's frame loop and pointer. Clicks part
// button <part>, drags shown choice <choice> onto that model part (or away with "miss"), and prints
// each part's sprite and saved choice.   dotnet run --project example -- <part 0-7> <choice 0-3> [miss]
using System;
using StandIn;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    static readonly string[] Parts = { "Hair", "Eyes", "Mouth", "Dress", "Shoes", "Bag", "Hat", "Necklace" };

    // A blank placeholder sprite.
    static Sprite Spr(string name)
    {
        Sprite s = Sprite.Create(new Texture2D(128, 128), new Rect(0, 0, 128, 128), new Vector2(0.5f, 0.5f));
        s.name = name;
        return s;
    }

    static GameObject Ui(string name, Transform parent, float x, float y)
    {
        var go = new GameObject(name, typeof(RectTransform), typeof(Image));
        go.GetComponent<Image>().sprite = Spr(name);
        go.transform.SetParent(parent);
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    // Prev (0) and Next (1), each wired to the page handler with its number.
    static GameObject[] PrevNext(Transform panel, float y, UnityEngine.Events.UnityAction<int> page)
    {
        var btns = new GameObject[2];
        for (int n = 0; n < 2; n++)
        {
            btns[n] = Ui(panel.name + (n == 0 ? "Prev" : "Next"), panel, -100 + 200 * n, y);
            UnityEventTools.AddIntPersistentListener(btns[n].AddComponent<Button>().onClick, page, n);
        }
        return btns;
    }

    static int Main(string[] args)
    {
        if (args.Length < 2 || !int.TryParse(args[0], out int part) || !int.TryParse(args[1], out int choice)
            || part < 0 || part > 7 || choice < 0 || choice > 3)
        {
            Console.Error.WriteLine("usage: dotnet run --project example -- <part 0-7> <choice 0-3> [miss]");
            return 2;
        }
        bool miss = args.Length > 2 && args[2] == "miss";

        Host.Reset("Dressup");
        Transform canvas = new GameObject("Canvas", typeof(RectTransform)).transform;
        new GameObject("CustomDragHandler", typeof(CustomDragHandler));
        var dm = new GameObject("DressupManager").AddComponent<DressupManager>();
        dm.SaveSpriteMode = true;
        dm.Panel2 = Ui("Panel2", canvas, -400, 0);
        dm.Panel3 = Ui("Panel3", canvas, 400, 0);

        // The part button prefab: an inactive template whose click passes itself; each clone gets itself.
        dm.Panel2Btn = Ui("PartBtn", dm.Panel2.transform, -400, 0);
        UnityEventTools.AddObjectPersistentListener(dm.Panel2Btn.AddComponent<Button>().onClick, dm.Panel2ButtonClick, dm.Panel2Btn);
        dm.Panel2Btn.SetActive(false);
        dm.Panel2PrevNextBtns = PrevNext(dm.Panel2.transform, -300, dm.Panel2BtnPrevNext);
        dm.Panel3PrevNextBtns = PrevNext(dm.Panel3.transform, 300, dm.Panel3BtnPrevNext);

        // The choice buttons, each dragged through its CustomDrag.
        dm.Panel3Btns = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            GameObject b = dm.Panel3Btns[i] = Ui("Choice" + i, dm.Panel3.transform, 400, 200 - 100 * i);
            var drag = b.AddComponent<CustomDrag>();
            UnityEventTools.AddObjectPersistentListener(drag.BeginDrag, dm.BeginDragButton, b);
            UnityEventTools.AddPersistentListener(drag.Drag, dm.OnDrag);
            UnityEventTools.AddPersistentListener(drag.EndDrag, dm.EndDragButton);
        }

        // The model, its parts spaced well beyond HitValue, and eight choices a part.
        dm.ModelParts = new GameObject[8];
        dm.Panel2BtnSpr = new Sprite[8];
        dm.ModelPartsSpr = new Sprite[64];
        for (int i = 0; i < 8; i++)
        {
            dm.ModelParts[i] = Ui(Parts[i] + " (plain)", canvas, 0, 300 - 80 * i);
            dm.Panel2BtnSpr[i] = Spr(Parts[i] + " button");
        }
        for (int k = 0; k < 64; k++)
            dm.ModelPartsSpr[k] = Spr(Parts[k / 8] + " " + k % 8);
        dm.InvisObj1 = Ui("InvisObj1", canvas, 0, -400);
        dm.InvisObj2 = Ui("InvisObj2", canvas, 0, -450);

        Host.Frame();
        if (part > 3)
            Host.Click(dm.Panel2PrevNextBtns[1]);
        Host.Click(GameObject.Find("PartBtn-" + part));
        Host.Frame();
        GameObject choiceBtn = dm.Panel3Btns[choice];
        string index = choiceBtn.name;
        Host.Drag(choiceBtn, miss ? new Vector3(0, -600, 0) : dm.ModelParts[part].transform.position);

        Console.WriteLine("Clicked PartBtn-" + part + " (" + Parts[part] + "), dragged choice " + choice + " (sprite "
            + dm.ModelPartsSpr[int.Parse(index)].name + ") " + (miss ? "away from the model" : "onto the model's " + Parts[part]));
        for (int i = 0; i < 8; i++)
            Console.WriteLine("  " + Parts[i].PadRight(9) + " sprite: " + dm.ModelParts[i].GetComponent<Image>().sprite.name.PadRight(16)
                + " saved " + dm.LevelName + i + "DRESSUP = " + PlayerPrefs.GetInt(dm.LevelName + i + "DRESSUP", -1));
        return 0;
    }
}
