// Stand-in for Unity's UI and event code (UnityEngine.UI: Image, Slider, Button, Text, Toggle;
// UnityEngine.Events: UnityEvent with persistent listeners; UnityEngine.EventSystems: EventTrigger;
// UnityEngine.SceneManagement: SceneManager; UnityEditor.Events: UnityEventTools, with which the
// host wires persistent listeners as a scene's Inspector does). Plain C#, not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool raycastTarget = true;
        public void SetNativeSize()
        {
            if (sprite != null)
                GetComponent<RectTransform>().sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class Slider : MonoBehaviour
    {
        public float minValue, maxValue = 1f, value;
        /// <summary>
        /// Unity's Slider clamps value to the range and gives a normalizedValue of 0 when minValue
        /// equals maxValue; this stub has a plain unclamped field and divides by the difference.
        /// </summary>
        public float normalizedValue => (value - minValue) / (maxValue - minValue);
    }

    public class Button : MonoBehaviour
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Text : MonoBehaviour
    {
        public string text;
    }

    public class Toggle : MonoBehaviour
    {
        public bool isOn;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>A listener wired in the Inspector: its target, method and static argument, if any.</summary>
    [Serializable]
    internal class PersistentCall
    {
        public Object target;
        public MethodInfo method;
        public object argument;
        public bool hasArgument;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        internal List<PersistentCall> persistentCalls = new List<PersistentCall>();
        [NonSerialized] internal List<Delegate> runtimeCalls;

        public int GetPersistentEventCount() => persistentCalls.Count;

        internal void AddRuntime(Delegate call) => (runtimeCalls ?? (runtimeCalls = new List<Delegate>())).Add(call);

        internal void InvokeCalls(object dynamicArgument)
        {
            foreach (PersistentCall call in persistentCalls.ToArray())
            {
                SceneState.Call(call.method, call.target, call.hasArgument ? call.argument : dynamicArgument);
            }
            foreach (Delegate d in runtimeCalls?.ToArray() ?? new Delegate[0])
                SceneState.Call(d.Method, d.Target, dynamicArgument);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddRuntime(call);
        public void Invoke() => InvokeCalls(null);
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => AddRuntime(call);
        public void Invoke(T0 arg0) => InvokeCalls(arg0);
    }
}

namespace UnityEditor.Events
{
    /// <summary>The editor's way to add the listeners a scene wires in the Inspector.</summary>
    public static class UnityEventTools
    {
        static void Add(UnityEventBase unityEvent, Delegate call, object argument, bool hasArgument) =>
            unityEvent.persistentCalls.Add(new PersistentCall { target = (UnityEngine.Object)call.Target, method = call.Method, argument = argument, hasArgument = hasArgument });

        public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call) => Add(unityEvent, call, null, false);
        public static void AddVoidPersistentListener(UnityEventBase unityEvent, UnityAction call) => Add(unityEvent, call, null, false);
        public static void AddStringPersistentListener(UnityEventBase unityEvent, UnityAction<string> call, string argument) => Add(unityEvent, call, argument, true);
        public static void AddIntPersistentListener(UnityEventBase unityEvent, UnityAction<int> call, int argument) => Add(unityEvent, call, argument, true);
        public static void AddObjectPersistentListener<T>(UnityEventBase unityEvent, UnityAction<T> call, T argument) where T : UnityEngine.Object => Add(unityEvent, call, argument, true);
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
    }

    public enum EventTriggerType { PointerClick = 4, Drag = 5, BeginDrag = 13, EndDrag = 14 }

    /// <summary>Runs the entries wired for each pointer event, as a scene's EventTrigger does.</summary>
    public class EventTrigger : MonoBehaviour
    {
        [Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        void Execute(EventTriggerType id, BaseEventData data)
        {
            foreach (Entry entry in triggers.Where(e => e.eventID == id).ToArray())
                entry.callback.Invoke(data);
        }

        public virtual void OnBeginDrag(PointerEventData eventData) => Execute(EventTriggerType.BeginDrag, eventData);
        public virtual void OnDrag(PointerEventData eventData) => Execute(EventTriggerType.Drag, eventData);
        public virtual void OnEndDrag(PointerEventData eventData) => Execute(EventTriggerType.EndDrag, eventData);
        public virtual void OnPointerClick(PointerEventData eventData) => Execute(EventTriggerType.PointerClick, eventData);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>
        /// Destroys the scene's objects but those kept by DontDestroyOnLoad; name becomes the active
        /// scene. Its objects are the host's to build.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            // Unity completes LoadScene in the next frame, while this stub destroys the unkept
            // objects at once.
            foreach (GameObject g in SceneState.roots.ToArray())
                if (!SceneState.kept.Contains(g))
                    g.DestroyTree();
            SceneState.sceneName = sceneName;
        }

        public static Scene GetActiveScene() => new Scene { name = SceneState.sceneName };
    }
}
