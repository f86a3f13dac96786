/*
 * Tests the reward-ad flow in a scene. A RewardAdsManager gets an offer popup, a wait popup and a
 * block screen, and each RewardManager set has three objects whose unlock state is saved in
 * PlayerPrefs under rewardName, one digit per object. Each test builds its objects and runs
 * Host.Frame so their setup runs. It then clicks through with Host.Click, with Host.Run(1) after
 * each step so popups finish opening or closing. Further tests cover delayed scene switching with
 * a click sound, and the factories that map names to ad types.
 */
using IxleRa.Ads.Api;
using StandIn;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Keeps the parameters given to Init so the factory test can check what GetService passed on after
/// the name.
/// </summary>
public class DemoNet : IAdNetwork, IAdNetworkInit
{
    public object[] Args;
    public void Init(object[] parameters) => Args = parameters;
}
/// <summary>
/// The factory test asks for this type as "demohandler", so it checks that the name lookup ignores
/// case.
/// </summary>
public class DemoHandler : IAdHandler { }

public class RewardTests : SceneTest
{
    /// <summary>
    /// pops is {offer popup, wait popup}; objs always holds the three objects of the latest Rewards
    /// call.
    /// </summary>
    GameObject[] pops, objs;
    GameObject block, play, close, waitClose;

    /// <summary>
    /// Play is wired to CloseAndPlayAdVideo, and both Close and WaitClose to CloseRewardAdPopup;
    /// the popups and block screen start inactive, so tests can see them appear only on a request.
    /// </summary>
    RewardAdsManager Ads()
    {
        new GameObject("Mediation").AddComponent<MediationHandler>();
        var go = new GameObject("RewardAds") { tag = "RewardManager" };
        var a = go.AddComponent<RewardAdsManager>();
        a.AdPopups = pops = new[] { Ui("Offer", go.transform, false), Ui("Wait", go.transform, false) };
        a.blockScreen = block = Ui("Block", go.transform, false);
        Clicks(play = Ui("Play", pops[0].transform), a.CloseAndPlayAdVideo);
        Clicks(close = Ui("Close", pops[0].transform), a.CloseRewardAdPopup);
        Clicks(waitClose = Ui("WaitClose", pops[1].transform), a.CloseRewardAdPopup);
        return a;
    }

    /// <summary>
    /// With objIsButton the three objects themselves take the click and repeatButton is set;
    /// otherwise only the template RewardBtnD is wired. Either way the clicked object passes itself
    /// to rewardAdClick.
    /// </summary>
    RewardManager Rewards(bool objIsButton = false)
    {
        var rm = new GameObject("Rewards", typeof(RectTransform)).AddComponent<RewardManager>();
        objs = Uis("Toy", 3, Ui("Shelf").transform);
        rm.rewardObjs = objs;
        rm.RewardBtnD = Ui("RewardBtnD", rm.transform);
        rm.rewardPart = new GameObject("Sparkle").AddComponent<ParticleSystem>();
        rm.rewardName = "Toys";
        rm.alignWithObj = rm.rewardOnStart = true;
        rm.ObjIsButton = rm.repeatButton = objIsButton;
        // Only x and y are used in the tests: a button is expected at its object's position plus
        // (10, 5, 0).
        rm.BtnOffset = new Rect(10, 5, 0, 0);
        foreach (GameObject b in objIsButton ? objs : new[] { rm.RewardBtnD })
            Clicks(b, rm.rewardAdClick, b);
        return rm;
    }

    /// <summary>
    /// Tests read a raycast-taking Image as the sign that an object is unlocked.
    /// </summary>
    static bool Takes(GameObject o) => o.GetComponent<Image>().raycastTarget;

    [Fact]
    public void RewardButtonPlaysVideoUnlocksAndIsRestored()
    {
        Ads();
        RewardManager rm = Rewards();
        Host.Frame();
        // The button for the locked object 1 is found by this name after one frame, next to
        // objs[1] under the same parent.
        GameObject btn = GameObject.Find("RewardBtn-1");
        Assert.Same(objs[1].transform.parent, btn.transform.parent);
        Assert.Equal(objs[1].transform.position + new Vector3(10, 5, 0), btn.transform.position);
        Assert.Equal("000", PlayerPrefs.GetString("Toys"));
        Assert.False(Takes(objs[1]) || rm.RewardBtnD.activeSelf);
        Assert.True(Host.Click(btn));
        Host.Run(1);
        Assert.True(block.activeSelf && pops[0].activeSelf);
        Host.Click(play);
        Host.Run(1);
        Assert.False(block.activeSelf || pops[0].activeSelf);
        Assert.True(Takes(objs[1]) && rm.rewardPart.isPlaying);
        Assert.False(Takes(objs[0]) || Host.Reaches(btn));
        Assert.Equal(btn.transform.position, rm.rewardPart.transform.position);
        Assert.Equal("010", PlayerPrefs.GetString("Toys"));
        Assert.Equal(0, PlayerPrefs.GetInt("GAME_UNLOCK"));
        // Loading the scene drops every object, but PlayerPrefs keep "010", which drives the
        // rebuilt set.
        SceneManager.LoadScene("Scene");
        rm = Rewards();
        // With the particles hooked to OnRewarded, the check below sees them playing once the
        // saved unlock of object 1 is restored.
        On(rm.OnRewarded, rm.rewardPart.Play);
        Host.Frame();
        Assert.Null(GameObject.Find("RewardBtn-1"));
        Assert.NotNull(GameObject.Find("RewardBtn-2"));
        Assert.True(Takes(objs[1]) && rm.rewardPart.isPlaying);
        Assert.False(Takes(objs[2]));
    }

    [Fact]
    public void RepeatButtonIsNotSavedAndNoVideoAsksForOne()
    {
        Ads();
        RewardManager rm = Rewards(true);
        Host.Frame();
        // With objIsButton the object itself is renamed to the button name.
        Assert.Equal("RewardBtn-2", objs[2].name);
        Host.Click(objs[2]);
        Host.Run(1);
        Host.Click(play);
        Host.Run(1);
        // A repeat button unlocks without saving, so the object stays clickable and the string
        // stays "000".
        Assert.True(rm.rewardPart.isPlaying && Host.Reaches(objs[2]));
        Assert.Equal("000", PlayerPrefs.GetString("Toys"));
        // A click right after the only video played shows the wait popup instead of the offer, and
        // the mediation video reports loaded afterwards.
        Host.Click(objs[2]);
        Host.Run(1);
        Assert.True(block.activeSelf && pops[1].activeSelf);
        Assert.False(pops[0].activeSelf);
        Assert.True(MediationHandler.Instance.rewardBasedVideo.IsLoaded());
        Host.Click(waitClose);
        Host.Run(1);
        Assert.False(block.activeSelf || pops[1].activeSelf);
    }

    [Fact]
    public void WithoutRewardOnStartAnUnlockKeepsTheSavedOnes()
    {
        Ads();
        RewardManager rm = Rewards();
        // Set before the frame; with "100" already saved, unlocking object 1 must give "110", so
        // saved unlocks are kept. The value is checked right after Play without running time.
        rm.rewardOnStart = false;
        PlayerPrefs.SetString("Toys", "100");
        Host.Frame();
        Host.Click(rm.rewardBtns[1]);
        Host.Run(1);
        Host.Click(play);
        Assert.Equal("110", PlayerPrefs.GetString("Toys"));
    }

    class Count : MonoBehaviour
    {
        public int n;
        public void Add() => n++;
    }

    [Fact]
    public void OnlyTheLastClickedRewardUnlocksAfterACloseOrNoVideo()
    {
        Ads();
        // Both sets share the one ad manager; stickers is renamed before the frame so it saves
        // under its own key.
        RewardManager toys = Rewards(), stickers = Rewards();
        stickers.rewardName = "Stickers";
        var done = toys.gameObject.AddComponent<Count>();
        On(toys.OnComplete, done.Add);
        On(stickers.OnComplete, done.Add);
        Host.Frame();
        // Stickers' button then Close drops that request, and toys' button 2 then Play unlocks
        // only toys index 2: "001", "000" and one OnComplete.
        Tap(stickers.rewardBtns[0], close, toys.rewardBtns[2], play);
        Assert.Equal(("001", "000", 1), (PlayerPrefs.GetString("Toys"), PlayerPrefs.GetString("Stickers"), done.n));
        Assert.False(Takes(stickers.rewardObjs[0]));
        // The first request ends at the wait popup's close; only the later click on button 1 is
        // rewarded, giving "011".
        Tap(toys.rewardBtns[0], waitClose, toys.rewardBtns[1], play);
        Assert.Equal(("011", 2), (PlayerPrefs.GetString("Toys"), done.n));

        // Running one second after each click lets the popup transitions settle before the next
        // tap.
        static void Tap(params GameObject[] taps)
        {
            foreach (GameObject t in taps)
            {
                Host.Click(t);
                Host.Run(1);
            }
        }
    }

    [Fact]
    public void GameUnlockHidesAllButImportantSets()
    {
        // No ad manager is built here. With GAME_UNLOCK at 1, the plain set deactivates with no
        // buttons, and only IsImportant keeps its three.
        PlayerPrefs.SetInt("GAME_UNLOCK", 1);
        RewardManager rm = Rewards(), imp = Rewards();
        imp.IsImportant = true;
        Host.Frame();
        Assert.False(rm.gameObject.activeSelf);
        Assert.Empty(rm.rewardBtns);
        Assert.True(imp.gameObject.activeSelf);
        Assert.Equal(3, imp.rewardBtns.Length);
    }

    [Fact]
    public void AdPopupOffersClosesAndPlaysTheVideo()
    {
        RewardAdsManager ads = Ads();
        // A second manager with the same tag destroys itself; Unity's == reports the destroyed
        // component as null, and Instance stays the first.
        var dup = new GameObject("Dup") { tag = "RewardManager" }.AddComponent<RewardAdsManager>();
        Assert.True(dup == null && RewardAdsManager.Instance == ads);
        int done = 0;
        ads.OnVideoComplete += () => done++;
        ads.RewardVideoPlay();
        Host.Run(1);
        Assert.True(block.activeSelf && pops[0].activeSelf && !pops[1].activeSelf);
        Assert.Equal(Vector3.one, pops[0].transform.localScale);
        Host.Click(close);
        Host.Run(1);
        Assert.False(block.activeSelf || pops[0].activeSelf);
        // Closing the offer must not raise OnVideoComplete.
        Assert.Equal(0, done);
        ads.RewardVideoPlay();
        Host.Run(1);
        Host.Click(play);
        Host.Run(1);
        Assert.Equal(1, done);
        // Playing uses up the loaded video, so IsAvailable is false afterwards.
        Assert.False(block.activeSelf || pops[0].activeSelf || ads.IsAvailable());
    }

    [Fact]
    public void ScenesLoadByNameAfterTheClickAndReload()
    {
        var click = AudioClip.Create("click", 1, 1, 1, false);
        Sound.BtnClickClip = click;
        var sw = Sound.gameObject.AddComponent<SwitchSceneCS>();
        GameObject go = Ui("Go");
        UnityEventTools.AddStringPersistentListener(go.AddComponent<Button>().onClick, sw.LoadLevel, "Garden");
        Host.Frame();
        Host.Click(go);
        Assert.True(Sound.SoundSource.clip == click && Sound.SoundSource.isPlaying);
        // At 0.26 s the old scene and button remain; by 0.32 s Garden is loaded, so the load waits
        // for a moment between the two.
        Host.Run(0.26f);
        Assert.True(go && SceneManager.GetActiveScene().name == "Scene");
        Host.Run(0.06f);
        Assert.False(go);
        Assert.Equal("Garden", SceneManager.GetActiveScene().name);
        var m = new GameObject("Menu", typeof(AudioSource), typeof(SettingsManager), typeof(SwitchSceneCS));
        var s = m.GetComponent<SettingsManager>();
        s.SoundSource = m.GetComponent<AudioSource>();
        s.BtnClickClip = click;
        // This SwitchSceneCS sits on an object with its own SettingsManager, and LoadCurrentScene
        // reloads Garden within the click itself, with no time run.
        Clicks(go = Ui("Again"), m.GetComponent<SwitchSceneCS>().LoadCurrentScene);
        Host.Frame();
        Host.Click(go);
        Assert.True(s.SoundSource.clip == click && s.SoundSource.isPlaying && !go);
        Assert.Equal("Garden", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void FactoriesGiveServicesByNameAndInitNetworks()
    {
        // Arguments after the name reach Init in order.
        var net = Assert.IsType<DemoNet>(new AdNetworkFactory().GetService("DemoNet", "unit-1", 3));
        Assert.Equal(new object[] { "unit-1", 3 }, net.Args);
        Assert.IsType<DemoHandler>(new AdHandlerFactory().GetService("demohandler"));
    }

    [Fact]
    public void UnknownNameGivesTheNullService()
    {
        // Unknown names give the null-object types, not null.
        Assert.IsType<NullAdNetwork>(new AdNetworkFactory().GetService("nope", 1));
        Assert.IsType<NullAdHandler>(new AdHandlerFactory().GetService("nope"));
    }
}
