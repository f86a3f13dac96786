/*
 * Tests for CommonManager's static helpers: coin counts and level strings saved in PlayerPrefs,
 * breaking an amount into coin clones, shuffling, fitting a column of sprite buttons into panel3,
 * and eye animation states. Each test builds its objects with the Ui, Uis and Spr helpers, then
 * checks the resulting names, sprites, sizes, positions and saved values.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CommonManagerTests : SceneTest
{
    [Fact]
    public void CoinsAndLevelsAreSaved()
    {
        // 30 added and 12 removed leaves 18 under CoinCount.
        CommonManager.AddCoins(30);
        CommonManager.RemoveCoins(12);
        Assert.Equal(18, PlayerPrefs.GetInt("CoinCount"));

        CommonManager.AddLevels("Garden", 2);
        CommonManager.UpdateLevels("Garden", 1);
        // The expected "0100" means the second AddLevels extends Garden to four characters and
        // keeps the 1 that UpdateLevels wrote at index 1.
        CommonManager.AddLevels("Garden", 2);
        Assert.Equal("0100", PlayerPrefs.GetString("Garden"));
    }

    static GameObject Coin()
    {
        // The template carries an ObjManager, whose myID and myGroup are read from each clone.
        GameObject c = Ui("Coin", null, false);
        c.AddComponent<ObjManager>();
        return c;
    }
    static int[] Ids(GameObject[] coins) => coins.Select(c => c.GetComponent<ObjManager>().myID).ToArray();

    [Fact]
    public void MoneyIsGreedyChangeOfSizedCoinClones()
    {
        GameObject coin = Coin(), wallet = Ui("Wallet");
        Sprite[] sprs = { Spr("c1", 40, 40), Spr("c5", 50, 25), Spr("c10", 80, 60) };
        GameObject[] coins = CommonManager.GenerateMoney(28, coin, sprs, new[] { 1, 5, 10 }, wallet.transform, 50);
        // Greedy change for 28 from 1, 5 and 10: two 10s leave 8, a 5 leaves 3, then three 1s.
        // myGroup is the value's index in the array, and each clone is named after its value.
        Assert.Equal(new[] { 10, 10, 5, 1, 1, 1 }, Ids(coins));
        Assert.Equal(new[] { 2, 2, 1, 0, 0, 0 }, coins.Select(c => c.GetComponent<ObjManager>().myGroup));
        Assert.Equal("5", coins[2].name);
        Assert.Same(sprs[1], coins[2].GetComponent<Image>().sprite);
        // The 5-coin's 50x25 sprite, with the size argument 50, is expected at 25x12.5.
        Assert.Equal(new Vector2(25, 12.5f), coins[2].GetComponent<RectTransform>().sizeDelta);
        Assert.All(coins, c => Assert.True(c.activeSelf && c.transform.parent == wallet.transform));
        // The template ends inactive, while every clone is active under the wallet.
        Assert.False(coin.activeSelf);
        float[] offs = coins.SelectMany(c => new[] { c.transform.localPosition.x, c.transform.localPosition.y }).ToArray();
        Assert.All(offs, o => Assert.InRange(o, -1f, 1f));
        Assert.Contains(offs, o => o % 1 != 0); // the int Range gives only -1 or 0
        int[] ary = CommonManager.GenerateRandArray(new[] { 9, 9, 9, 9, 9, 9 }, 5);
        // Six slots of 9 with a count of 5: the first five become 0 to 4 in some order and the
        // sixth keeps its 9, so only the sorted head is compared.
        Assert.Equal(new[] { 0, 1, 2, 3, 4, 9 }, ary.Take(5).OrderBy(i => i).Append(ary[5]));
    }

    [Fact]
    public void MoneyDropsARemainderBelowTheSmallestCoin()
    {
        GameObject coin = Coin(), wallet = Ui("Wallet");
        Sprite[] sprs = { Spr("c2"), Spr("c5") };
        int[] vals = { 2, 5 };
        // 13 from 2 and 5: two 5s leave 3 and a 2 leaves 1, which no coin fits and is dropped; an
        // amount of 1 gives no coins at all.
        Assert.Equal(new[] { 5, 5, 2 }, Ids(CommonManager.GenerateMoney(13, coin, sprs, vals, wallet.transform)));
        Assert.Empty(CommonManager.GenerateMoney(1, coin, sprs, vals, wallet.transform));
    }

    // Three buttons of 260x130, 130x130 and 390x130 px sprites in panel3 of the given height.
    static GameObject[] Column(float height)
    {
        // The panel, resize and button statics and parentStartY are all assigned before SetSpriteG
        // and checkHeight lay the buttons out.
        GameObject panel = CommonManager.panel3 = Ui("Panel3");
        panel.GetComponent<RectTransform>().sizeDelta = new Vector2(300, height);
        GameObject resize = CommonManager.resize = Ui("Resize", panel.transform);
        GameObject[] btns = CommonManager.Btns = Uis("Btn", 3, resize.transform);
        CommonManager.parentStartY = 100;
        int[] w = { 260, 130, 390 };
        for (int i = 0; i < 3; i++)
            CommonManager.SetSpriteG(btns[i], Spr("b" + i, w[i], 130), panel, resize, btns);
        CommonManager.checkHeight();
        return btns;
    }
    static Vector2[] Sizes(GameObject[] b) => b.Select(o => o.GetComponent<RectTransform>().sizeDelta).ToArray();
    static float[] Ys(GameObject[] b) => b.Select(o => o.transform.localPosition.y).ToArray();

    [Fact]
    public void ButtonsShrinkUntilTheyFitThenStackCentred()
    {
        GameObject[] b = Column(250);
        Assert.Equal("b1", b[1].GetComponent<Image>().sprite.name);
        // 65+130+43 px shrink 1 px a pass to fit 250-77-12 = 161 px
        Assert.Equal(new[] { new Vector2(104, 39), new Vector2(104, 104), new Vector2(104, 17) }, Sizes(b));
        // Four gaps share what 160 px of buttons leave of 250 - 77 px: (173 - 160) / 4 = 3.25.
        Assert.Equal(3.25f, CommonManager.btnSpace);
        // Centres stack down from 0: -39/2, then -(39 + 3.25 + 104/2), then -(39 + 3.25 + 104 +
        // 3.25 + 17/2).
        Assert.Equal(new[] { -19.5f, -94.25f, -158f }, Ys(b));
        // resize sits one gap below parentStartY.
        Assert.Equal(100 - 3.25f, CommonManager.resize.transform.localPosition.y);
    }

    [Fact]
    public void ButtonsThatFitKeepTheirWidthOf130()
    {
        GameObject[] b = Column(400);
        // 65 + 130 + 43 = 238 px fits within 400 - 77 - 12, so widths stay 130 and each height
        // follows its sprite's aspect (390x130 gives 43).
        Assert.Equal(new[] { new Vector2(130, 65), new Vector2(130, 130), new Vector2(130, 43) }, Sizes(b));
        // The same stacking, with a gap of (400 - 77 - 238) / 4 = 21.25.
        Assert.Equal(new[] { -32.5f, -151.25f, -259f }, Ys(b));
        Assert.Equal(100 - 21.25f, CommonManager.resize.transform.localPosition.y);
    }

    static Animator Eyes() => new GameObject("Eyes", typeof(Animator)).GetComponent<Animator>();

    [Fact]
    public void EyesPlayANewState()
    {
        // After 0.1 s in Open, asking for Blink starts Blink at normalised time 0.
        Animator eyes = CommonManager.EyeControl(Eyes(), "Open");
        Host.Run(0.1f);
        CommonManager.EyeControl(eyes, "Blink");
        AnimatorStateInfo s = eyes.GetCurrentAnimatorStateInfo(0);
        Assert.True(s.IsName("Blink") && s.normalizedTime == 0);
    }

    [Fact]
    public void EyesLeaveAPlayingStateRunning()
    {
        Animator eyes = Eyes();
        // Asking for the state already playing does not restart it, so its time keeps running to
        // 0.2 over ten frames.
        for (int i = 0; i < 10; i++)
        {
            CommonManager.EyeControl(eyes, "Blink");
            Host.Frame();
        }
        Assert.Equal(0.2, eyes.GetCurrentAnimatorStateInfo(0).normalizedTime, 3);
    }
}
