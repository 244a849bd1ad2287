using UnityEngine;
using System.Collections;

/// <summary>
/// Sends an analytics event after a delay, so it follows the hits of the moment that caused it.
/// </summary>
public static class GADelayTask
{
    public static void NewTask(EventHitBuilder builder, float delay)
    {
        SingletonMono<GAv3>.Instance.StartCoroutine(Send(builder, delay));
    }

    static IEnumerator Send(EventHitBuilder builder, float delay)
    {
        yield return new WaitForSeconds(delay);
        GAv3.getInstance().LogEvent(builder);
    }
}
