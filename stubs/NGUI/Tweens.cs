// Stand-in for NGUI's UITweener, TweenAlpha, TweenPosition, TweenScale and TypewriterEffect. A
// tween moves its value linearly over `duration` seconds of frame time, then sets the end value,
// disables itself and runs the onFinished delegates added since it last finished, once.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    float factor;

    /// <summary>Sets the value at `factor` (0 = from, 1 = to).</summary>
    protected abstract void OnUpdate(float factor);

    /// <summary>Restarts the tween on go (added if it has none) from its current value.</summary>
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>() ?? go.AddComponent<T>();
        comp.duration = duration;
        comp.factor = 0f;
        comp.enabled = true;
        return comp;
    }

    /// <summary>A zero duration sets the end value at once and runs no delegates.</summary>
    protected static T EndIfInstant<T>(T comp) where T : UITweener
    {
        if (comp.duration <= 0f)
        {
            comp.OnUpdate(1f);
            comp.enabled = false;
        }
        return comp;
    }

    void Update()
    {
        factor = duration > 0f ? factor + Time.deltaTime / duration : 1f;
        // Sums of the frame step fall a hair short of whole seconds.
        if (factor < 0.9999f)
        {
            OnUpdate(factor);
            return;
        }
        OnUpdate(1f);
        enabled = false;
        List<EventDelegate> done = onFinished;
        onFinished = new List<EventDelegate>();
        EventDelegate.Execute(done);
    }
}

/// <summary>Fades the UIRect (widget or panel) on its object or below it.</summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;
    float own = 1f;

    public float value
    {
        get { UIRect r = GetComponentInChildren<UIRect>(true); return r != null ? r.alpha : own; }
        set { UIRect r = GetComponentInChildren<UIRect>(true); if (r != null) r.alpha = value; else own = value; }
    }

    protected override void OnUpdate(float factor) { value = Mathf.Lerp(from, to, factor); }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        comp.from = comp.value;
        comp.to = alpha;
        return EndIfInstant(comp);
    }
}

/// <summary>Moves its object's local position.</summary>
public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }

    protected override void OnUpdate(float factor) { value = Vector3.Lerp(from, to, factor); }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = Begin<TweenPosition>(go, duration);
        comp.from = comp.value;
        comp.to = pos;
        return EndIfInstant(comp);
    }
}

/// <summary>Scales its object's local scale.</summary>
public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }

    protected override void OnUpdate(float factor) { value = Vector3.Lerp(from, to, factor); }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale comp = Begin<TweenScale>(go, duration);
        comp.from = comp.value;
        comp.to = scale;
        return EndIfInstant(comp);
    }
}

/// <summary>
/// Shows its label's text a few characters at a time. The text is taken from the label on the
/// first frame after a (re)start; when all of it shows, the onFinished delegates run once.
/// </summary>
[RequireComponent(typeof(UILabel))]
public class TypewriterEffect : MonoBehaviour
{
    public int charsPerSecond = 20;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    UILabel label;
    string fullText;
    float shown;
    bool active;
    bool reset;

    public bool isActive { get { return active; } }

    void OnEnable() { ResetToBeginning(); }

    public void ResetToBeginning()
    {
        active = true;
        reset = true;
    }

    void Update()
    {
        if (!active) return;
        if (!TakeText()) shown += Time.deltaTime * charsPerSecond;
        if (shown < fullText.Length) label.text = fullText.Substring(0, (int)shown);
        else Finish();
    }

    /// <summary>Reads the label's text after a restart; false when it was read before.</summary>
    bool TakeText()
    {
        if (!reset) return false;
        reset = false;
        label = GetComponent<UILabel>();
        fullText = label.text;
        shown = 0f;
        return true;
    }

    /// <summary>Shows the whole text at once and runs the delegates.</summary>
    public void Finish()
    {
        if (!active) return;
        TakeText();
        active = false;
        label.text = fullText;
        List<EventDelegate> done = onFinished;
        onFinished = new List<EventDelegate>();
        EventDelegate.Execute(done);
    }
}
