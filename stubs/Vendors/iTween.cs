// Stand-in for iTween: each tween is an iTween component on its target that runs over its time by
// Time.deltaTime (linear; the ease type is accepted and not applied), reaches its end value and
// calls onupdate/oncomplete by SendMessage. A looping tween runs until Stop.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear }
    public enum LoopType { none, loop, pingPong }

    private enum Kind { Value, Move, Scale, Shake }

    private Kind kind;
    private Hashtable args;
    private Vector3 from, to;
    private float time, elapsed;
    private bool local, backward;
    private LoopType loop;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable();
        // An odd number of arguments silently drops the last one here, while iTween logs an error
        // and returns null.
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        // Only numbers can be tweened here: a Vector3, Color or Rect for from or to, which
        // iTween's ValueTo accepts, throws at Convert.ToSingle.
        Launch(target, Kind.Value, args, Vector3.right * Convert.ToSingle(args["from"]), Vector3.right * Convert.ToSingle(args["to"]));
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        bool local = args["islocal"] is bool b && b;
        Launch(target, Kind.Move, args, local ? target.transform.localPosition : target.transform.position, (Vector3)args["position"]);
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Scale, args, target.transform.localScale, (Vector3)args["scale"]);
    }

    /// <summary>Shakes the scale by up to amount, dying down to the starting scale.</summary>
    public static void ShakeScale(GameObject target, Vector3 amount, float time)
    {
        Launch(target, Kind.Shake, Hash("time", time), target.transform.localScale, amount);
    }

    public static void Stop(GameObject target)
    {
        foreach (iTween t in target.GetComponents<iTween>())
        {
            t.enabled = false;
            Destroy(t);
        }
    }

    private static void Launch(GameObject target, Kind kind, Hashtable args, Vector3 from, Vector3 to)
    {
        iTween t = target.AddComponent<iTween>();
        t.kind = kind;
        t.args = args;
        t.from = from;
        t.to = to;
        t.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
        t.local = args["islocal"] is bool b && b;
        object lt = args["looptype"];
        t.loop = lt is LoopType l ? l : lt == null ? LoopType.none : (LoopType)Enum.Parse(typeof(LoopType), lt.ToString(), true);
    }

    private void Update()
    {
        if (args == null) { Destroy(this); return; }
        elapsed += Time.deltaTime;
        float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
        float p = backward ? 1f - t : t;
        Vector3 v = Vector3.Lerp(from, to, p);
        switch (kind)
        {
            case Kind.Value:
                object start = args["from"];
                Callback("onupdate", Convert.ChangeType(v.x, start.GetType()));
                break;
            case Kind.Move:
                if (local) transform.localPosition = v; else transform.position = v;
                break;
            case Kind.Scale:
                transform.localScale = v;
                break;
            case Kind.Shake:
                float left = 1f - t;
                transform.localScale = from + new Vector3(to.x * UnityEngine.Random.Range(-1f, 1f), to.y * UnityEngine.Random.Range(-1f, 1f), to.z * UnityEngine.Random.Range(-1f, 1f)) * left;
                break;
        }
        if (kind != Kind.Value) Callback("onupdate", null);
        if (t < 1f) return;
        if (loop == LoopType.none)
        {
            enabled = false;
            Destroy(this);
            Callback("oncomplete", null);
            return;
        }
        elapsed = 0f;
        if (loop == LoopType.pingPong) backward = !backward;
    }

    private void Callback(string key, object value)
    {
        string method = args[key] as string;
        if (method == null) return;
        GameObject target = args[key + "target"] as GameObject ?? gameObject;
        target.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
    }
}
