// A small working replacement for iTween, the tween library: MoveTo (to a position over a time, or
// along a path at a speed), ScaleTo, ValueTo, Stop, Hash, EaseType and DrawPath, with only the keys
// the game's code passes, in any case. Like iTween it is a component on the moved object, run on the
// frame loop's time; a new tween of the same kind on an object replaces the old one. "oncomplete" is
// a method name sent to "oncompletetarget" (the object itself when not given) with
// "oncompleteparams", or a System.Action; ValueTo's "onupdate" is a System.Action<float>. Own code,
// written from the callers; not iTween's.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutQuart }
    enum Kind { Move, Scale, Value }

    Kind kind;
    Hashtable args;
    Vector3[] points;
    float from, to, startTime, duration;
    EaseType ease;
    bool loop;

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        args = Lower(args);
        var points = new List<Vector3> { target.transform.position };
        if (args["path"] is Transform[] path)
            points.AddRange(path.Select(t => t.position));
        else
            points.Add(args["position"] is Transform t ? t.position : (Vector3)args["position"]);
        Launch(target, Kind.Move, args, points.ToArray(), 0, 0);
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        args = Lower(args);
        Launch(target, Kind.Scale, args, new[] { target.transform.localScale, (Vector3)args["scale"] }, 0, 0);
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        args = Lower(args);
        Launch(target, Kind.Value, args, null, Convert.ToSingle(args["from"]), Convert.ToSingle(args["to"]));
    }

    /// <summary>Stops every tween on the object where it stands.</summary>
    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
            Destroy(tween);
    }

    /// <summary>Draws a path as editor gizmos; there is nothing to draw here.</summary>
    public static void DrawPath(Transform[] path) { }

    static Hashtable Lower(Hashtable args)
    {
        var table = new Hashtable();
        foreach (DictionaryEntry e in args)
            table[((string)e.Key).ToLower()] = e.Value;
        return table;
    }

    static void Launch(GameObject target, Kind kind, Hashtable args, Vector3[] points, float from, float to)
    {
        foreach (iTween old in target.GetComponents<iTween>().Where(t => t.kind == kind))
            Destroy(old);
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
        tween.points = points;
        tween.from = from;
        tween.to = to;
        tween.startTime = Time.time;
        tween.ease = args["easetype"] is EaseType e ? e : EaseType.linear;
        tween.loop = (args["looptype"] as string) == "loop";
        tween.duration = args.ContainsKey("speed") ? Length(points) / Convert.ToSingle(args["speed"]) : Convert.ToSingle(args["time"] ?? 1f);
    }

    static float Length(Vector3[] points)
    {
        float length = 0;
        for (int i = 1; i < points.Length; i++)
            length += Vector3.Distance(points[i - 1], points[i]);
        return length;
    }

    void Update()
    {
        // A little slack, as for Invoke, so that float time does not hold a move back a frame.
        float t = duration <= 0 ? 1 : Math.Min(1, (Time.time - startTime + 0.001f) / duration);
        Apply(ease == EaseType.easeOutQuart ? 1 - (float)Math.Pow(1 - t, 4) : t);
        if (t < 1)
            return;
        if (loop)
        {
            startTime = Time.time;
            return;
        }
        Destroy(this);
        if (args["oncomplete"] is Action action)
            action();
        else if (args["oncomplete"] is string method)
            ((args["oncompletetarget"] as GameObject) ?? gameObject).SendMessage(method, args["oncompleteparams"]);
    }

    void Apply(float t)
    {
        if (kind == Kind.Value)
        {
            (args["onupdate"] as Action<float>)?.Invoke(from + (to - from) * t);
            return;
        }
        Vector3 value = Along(points, t);
        if (kind == Kind.Move)
            transform.position = value;
        else
            transform.localScale = value;
    }

    /// <summary>The point at fraction t of the way along the line through points.</summary>
    static Vector3 Along(Vector3[] points, float t)
    {
        float left = Length(points) * t;
        for (int i = 1; i < points.Length; i++)
        {
            float leg = Vector3.Distance(points[i - 1], points[i]);
            if (left <= leg && leg > 0)
                return Vector3.Lerp(points[i - 1], points[i], left / leg);
            left -= leg;
        }
        return points[points.Length - 1];
    }
}
