// The host's part for the tests: a fresh scene for each test, and the objects and wiring a scene
// would give the game's scripts.
using StandIn;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit makes a new instance for each test, so this constructor resets Host and the static game
/// state before every test. Because that state is static, the assembly attribute runs the tests one
/// at a time.
/// </summary>
public abstract class SceneTest
{
    /// <summary>
    /// Shared by every Ui call and never reset, so each object gets its own x: the third call gives
    /// 1000 + 20 * 3 = 1060.
    /// </summary>
    static int placed;

    protected SettingsManager Sound;

    protected SceneTest()
    {
        Host.Reset();
        CommonManager.isCleanCompleted = CommonManager.isDishMake = CommonManager.IsHallCleanup = false;
        CommonManager.IsGameMode = "STORY";
        CommonManager.kitchenId = 0;
        TempVars.playgroundCount = TempVars.playgroundTemp = 0;
        TempVars.playGroundValue = new int[3];
        TempVars.Checkvars = TempVars.BallHit = TempVars.popvar = false;
        // The first AudioSource becomes SoundSource and the second ParticleSource; GetComponents
        // returns them in the order they were added.
        var go = new GameObject("Settings", typeof(AudioSource), typeof(AudioSource), typeof(SettingsManager));
        Sound = go.GetComponent<SettingsManager>();
        Sound.SoundSource = go.GetComponents<AudioSource>()[0];
        Sound.ParticleSource = go.GetComponents<AudioSource>()[1];
        // Arrays of 15 and 4 null clips.
        Sound.ParticleClips = new AudioClip[15];
        Sound.AtOnceClips = new AudioClip[4];
    }

    /// <summary>A blank placeholder sprite.</summary>
    protected static Sprite Spr(string name, int width = 128, int height = 128)
    {
        Sprite s = Sprite.Create(new Texture2D(width, height), new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
        s.name = name;
        return s;
    }

    /// <summary>A UI object with an Image, each at its own place unless one is given.</summary>
    protected static GameObject Ui(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name, typeof(RectTransform), typeof(Image));
        go.GetComponent<Image>().sprite = Spr(name);
        // The place is set before SetParent, which keeps world position by default, so the x stays
        // distinct under any parent.
        go.transform.position = new Vector3(1000 + 20 * ++placed, 0, 0);
        go.transform.SetParent(parent);
        go.SetActive(active);
        return go;
    }

    protected static GameObject Ui(string name, float x, float y, Transform parent = null)
    {
        // The base Ui still advances the counter; the given place then replaces it.
        GameObject go = Ui(name, parent);
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// Names run from name0 to name(count-1), e.g. "Toy" with 3 gives Toy0, Toy1, Toy2.
    /// </summary>
    protected static GameObject[] Uis(string name, int count, Transform parent = null, bool active = true)
    {
        var objs = new GameObject[count];
        for (int i = 0; i < count; i++)
            objs[i] = Ui(name + i, parent, active);
        return objs;
    }

    /// <summary>
    /// Adds an entry for this event type to the object's EventTrigger, making one if there is none,
    /// and returns its callback for listeners.
    /// </summary>
    protected static EventTrigger.TriggerEvent Trigger(GameObject obj, EventTriggerType id)
    {
        var entry = new EventTrigger.Entry { eventID = id };
        (obj.GetComponent<EventTrigger>() ?? obj.AddComponent<EventTrigger>()).triggers.Add(entry);
        return entry.callback;
    }

    /// <summary>A drag wired as a scene wires an item: begin with the item, drag, end.</summary>
    protected static void Drags(GameObject item, UnityAction<GameObject> begin, UnityAction drag, UnityAction end)
    {
        // Persistent listeners are stored with their fixed argument as the Inspector stores them,
        // so begin always gets this item.
        UnityEventTools.AddObjectPersistentListener(Trigger(item, EventTriggerType.BeginDrag), begin, item);
        UnityEventTools.AddVoidPersistentListener(Trigger(item, EventTriggerType.Drag), drag);
        UnityEventTools.AddVoidPersistentListener(Trigger(item, EventTriggerType.EndDrag), end);
    }

    /// <summary>The same with an end handler that takes the item's number.</summary>
    protected static void Drags(GameObject item, UnityAction<GameObject> begin, UnityAction drag, UnityAction<int> end, int n)
    {
        UnityEventTools.AddObjectPersistentListener(Trigger(item, EventTriggerType.BeginDrag), begin, item);
        UnityEventTools.AddVoidPersistentListener(Trigger(item, EventTriggerType.Drag), drag);
        // n is fixed when wired and passed to end on each drag end.
        UnityEventTools.AddIntPersistentListener(Trigger(item, EventTriggerType.EndDrag), end, n);
    }

    /// <summary>
    /// An existing Button is reused, so several Clicks calls on one object add to the same onClick.
    /// </summary>
    static Button.ButtonClickedEvent OnClick(GameObject obj) => (obj.GetComponent<Button>() ?? obj.AddComponent<Button>()).onClick;
    protected static void Clicks(GameObject obj, UnityAction call) => UnityEventTools.AddPersistentListener(OnClick(obj), call);
    /// <summary>
    /// n and arg are fixed at wiring and passed on every click.
    /// </summary>
    protected static void Clicks(GameObject obj, UnityAction<int> call, int n) => UnityEventTools.AddIntPersistentListener(OnClick(obj), call, n);
    protected static void Clicks(GameObject obj, UnityAction<GameObject> call, GameObject arg) => UnityEventTools.AddObjectPersistentListener(OnClick(obj), call, arg);

    /// <summary>A listener wired to a UnityEvent in the Inspector.</summary>
    protected static void On(UnityEvent e, UnityAction call) => UnityEventTools.AddPersistentListener(e, call);
}
