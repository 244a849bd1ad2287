// Stand-in for LeanTween: each tween is a LeanTween component on its object that runs over its time
// by Time.deltaTime with its ease, reaches the end value and then calls its completion.
using System;
using UnityEngine;

/// <summary>
/// Only these four ease types exist in this stub; LeanTween defines many more.
/// </summary>
public enum LeanTweenType { notUsed, linear, easeOutQuad, easeOutCubic }

public class LTDescr
{
    internal enum Kind { Move, MoveLocal, Scale }

    internal Kind kind;
    internal Vector3 from, to;
    internal float time;
    internal LeanTweenType ease = LeanTweenType.linear;
    internal Action<object> onComplete;

    public LTDescr setEase(LeanTweenType easeType)
    {
        ease = easeType;
        return this;
    }

    public LTDescr setOnComplete(Action<object> onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }
}

public class LeanTween : MonoBehaviour
{
    private LTDescr tween;
    private float passed;

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        return Add(gameObject, LTDescr.Kind.Move, gameObject.transform.position, to, time);
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        return Add(gameObject, LTDescr.Kind.MoveLocal, gameObject.transform.localPosition, to, time);
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        return Add(gameObject, LTDescr.Kind.Scale, gameObject.transform.localScale, to, time);
    }

    /// <summary>Stops every tween of the object where it is, without its completion.</summary>
    public static void cancel(GameObject gameObject)
    {
        foreach (LeanTween t in gameObject.GetComponents<LeanTween>())
        {
            t.enabled = false;
            Destroy(t);
        }
    }

    private static LTDescr Add(GameObject gameObject, LTDescr.Kind kind, Vector3 from, Vector3 to, float time)
    {
        LTDescr d = new LTDescr { kind = kind, from = from, to = to, time = time };
        // Each tween is its own component on the tweened object, run by that component's Update;
        // LeanTween instead runs all its tweens from one shared object of its own.
        gameObject.AddComponent<LeanTween>().tween = d;
        return d;
    }

    private void Update()
    {
        if (tween == null) { Destroy(this); return; }
        passed += Time.deltaTime;
        float t = tween.time > 0f ? Mathf.Clamp01(passed / tween.time) : 1f;
        float p = t;
        if (tween.ease == LeanTweenType.easeOutQuad) p = t * (2f - t);
        else if (tween.ease == LeanTweenType.easeOutCubic) p = (t - 1f) * (t - 1f) * (t - 1f) + 1f;
        Vector3 v = Vector3.Lerp(tween.from, tween.to, p);
        if (tween.kind == LTDescr.Kind.Move) transform.position = v;
        else if (tween.kind == LTDescr.Kind.MoveLocal) transform.localPosition = v;
        else transform.localScale = v;
        if (t < 1f) return;
        enabled = false;
        Destroy(this);
        if (tween.onComplete != null) tween.onComplete(null);
    }
}
