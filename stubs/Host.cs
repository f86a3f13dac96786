// The host's part, stand-in only: what the Unity player does around the game's scripts. A frame loop
// that advances time and runs Start, Update, due Invokes and coroutines (the tweens are components
// and update with the rest), a reset that clears the scene between runs, and a pointer that clicks or
// drags an object as a finger would. Not part of Unity's API.
using System.Collections.Generic;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace StandIn
{
    public static class Host
    {
        public const float FrameTime = 0.02f;

        /// <summary>What the game logged with Debug.Log and print, and the stand-in's errors.</summary>
        public static List<string> Logs => Debug.logs;

        /// <summary>An empty scene named sceneName, empty PlayerPrefs, time at zero.</summary>
        public static void Reset(string sceneName = "Scene")
        {
            foreach (GameObject g in SceneState.roots.ToArray())
                g.DestroyTree();
            SceneState.kept.Clear();
            SceneState.behaviours.Clear();
            SceneState.invokes.Clear();
            SceneState.routines.Clear();
            SceneState.sceneName = sceneName;
            PlayerPrefs.DeleteAll();
            Debug.logs.Clear();
            Time.time = 0;
            Input.mousePosition = Vector3.zero;
            RewardBasedVideoAd.instance = null;
        }

        public static void Frame()
        {
            Time.deltaTime = FrameTime;
            Time.time += FrameTime;
            SceneState.behaviours.RemoveAll(b => b.destroyed);
            SceneState.frame++;
            for (MonoBehaviour b; (b = SceneState.behaviours.FirstOrDefault(b => !b.started && Runs(b))) != null;)
            {
                b.started = true;
                SceneState.Call(SceneState.FindMethod(b.GetType(), "Start", 0), b);
            }
            foreach (MonoBehaviour b in SceneState.behaviours.Where(b => b.started).ToArray())
                if (Runs(b))
                    SceneState.Call(SceneState.FindMethod(b.GetType(), "Update", 0), b);
            foreach (SceneState.Invocation i in SceneState.invokes.Where(i => i.due <= Time.time + Epsilon).ToArray())
            {
                SceneState.invokes.Remove(i);
                if (!i.owner.destroyed)
                    SceneState.Call(i.method, i.owner);
            }
            SceneState.routines.RemoveAll(c => c.done || c.owner.destroyed || !c.owner.gameObject.activeInHierarchy);
            foreach (Coroutine c in SceneState.routines.Where(c => c.frame < SceneState.frame && c.resumeAt <= Time.time + Epsilon).ToArray())
                c.Step();
        }

        const float Epsilon = 0.001f;
        static bool Runs(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        /// <summary>Frames until the given time has passed.</summary>
        public static void Run(float seconds)
        {
            float end = Time.time + seconds - FrameTime / 2;
            while (Time.time < end)
                Frame();
        }

        /// <summary>Whether a finger reaches the object: active, with an Image that takes pointer input.</summary>
        public static bool Reaches(GameObject obj)
        {
            Image image = obj.GetComponent<Image>();
            return obj && obj.activeInHierarchy && image != null && image.enabled && image.raycastTarget;
        }

        /// <summary>A tap: the object's EventTriggers get OnPointerClick and its Button clicks.</summary>
        public static bool Click(GameObject obj)
        {
            if (!Reaches(obj))
                return false;
            Input.mousePosition = obj.transform.position;
            foreach (EventTrigger trigger in obj.GetComponents<EventTrigger>())
                trigger.OnPointerClick(new PointerEventData { position = Input.mousePosition });
            Button button = obj.GetComponent<Button>();
            if (button != null && button.enabled)
                button.onClick.Invoke();
            return true;
        }

        /// <summary>A drag from where the object stands to a drop point, through its EventTriggers.</summary>
        public static bool Drag(GameObject obj, Vector3 to)
        {
            if (!Reaches(obj))
                return false;
            EventTrigger[] triggers = obj.GetComponents<EventTrigger>();
            Input.mousePosition = obj.transform.position;
            foreach (EventTrigger t in triggers)
                t.OnBeginDrag(new PointerEventData { position = Input.mousePosition });
            Input.mousePosition = to;
            foreach (EventTrigger t in triggers)
                t.OnDrag(new PointerEventData { position = to });
            foreach (EventTrigger t in triggers)
                t.OnEndDrag(new PointerEventData { position = to });
            return true;
        }

        public static bool Drag(GameObject obj, GameObject onto) => Drag(obj, onto.transform.position);
    }
}
