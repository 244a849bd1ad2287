// Stand-in for NGUI's EventDelegate: a callback, or a script and the name of its method (as a
// scene sets it), run by Execute.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;
    Callback mCallback;

    public EventDelegate() { }

    public EventDelegate(Callback call) { mCallback = call; }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
    }

    /// <summary>False when there is nothing to call.</summary>
    public bool Execute()
    {
        if (mCallback != null)
        {
            mCallback();
            return true;
        }
        return mTarget != null && !string.IsNullOrEmpty(mMethodName) && EnginePlayer.Message(mTarget, mMethodName, null, false);
    }

    /// <summary>Adds the callback unless the list holds it already; returns its delegate.</summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        foreach (EventDelegate d in list)
        {
            if (d != null && d.mCallback == callback) return d;
        }
        EventDelegate added = new EventDelegate(callback);
        list.Add(added);
        return added;
    }

    /// <summary>
    /// A one-shot delegate runs once and is dropped; the stand-in's tweens and typewriter drop
    /// every delegate once it has run.
    /// </summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        return Add(list, callback);
    }

    /// <summary>Runs each delegate; one that throws is logged and the rest still run.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate d in list.ToArray())
        {
            try
            {
                if (d != null) d.Execute();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
