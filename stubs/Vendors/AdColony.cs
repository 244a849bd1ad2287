// Stand-in for the AdColony Unity plugin 2.x (V4VC video ads): no video is ever available; only a
// test's own WatchVideoForTest lets the next play of a zone run as a watched video.
using System.Collections.Generic;
using UnityEngine;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]

public static class AdColony
{
    public delegate void VideoFinishedDelegate(bool ad_was_shown);
    public delegate void V4VCResultDelegate(bool success, string name, int amount);

    public static VideoFinishedDelegate OnVideoFinished;
    public static V4VCResultDelegate OnV4VCResult;

    private class Reward { public string name; public int amount; }
    private static readonly Dictionary<string, Reward> watched = new Dictionary<string, Reward>();

    public static void Configure(string app_version, string app_id, params string[] zone_ids)
    {
        Debug.Log("[AdColony] Configure " + app_version + " " + app_id + " " + string.Join(",", zone_ids));
    }

    public static bool IsV4VCAvailable(string zone_id) { return watched.ContainsKey(zone_id); }

    public static void OfferV4VC(bool postPopup, string zone_id) { ShowV4VC(postPopup, zone_id); }

    /// <summary>Plays the zone's video if one is there and reports it; otherwise shows nothing.</summary>
    public static bool ShowV4VC(bool postPopup, string zone_id)
    {
        Reward r;
        if (!watched.TryGetValue(zone_id, out r))
        {
            Debug.Log("[AdColony] ShowV4VC " + zone_id + ": no video available");
            return false;
        }
        watched.Remove(zone_id);
        Debug.Log("[AdColony] ShowV4VC " + zone_id + ": watched, " + r.amount + " " + r.name);
        if (OnVideoFinished != null) OnVideoFinished(true);
        if (OnV4VCResult != null) OnV4VCResult(true, r.name, r.amount);
        return true;
    }

    /// <summary>
    /// Tests only: the zone answers available for one play, and that play reports a watched video
    /// with this reward (the game grants its festival item whatever the name and amount).
    /// </summary>
    internal static void WatchVideoForTest(string zoneId, string rewardName = "festival", int amount = 1)
    {
        watched[zoneId] = new Reward { name = rewardName, amount = amount };
    }
}
