// Stand-in for the Adfurikun ad SDK (AdfurikunUtility): no ad is ever available; each call is logged.
using UnityEngine;

public class AdfurikunUtility : MonoBehaviour
{
    private static AdfurikunUtility self;

    /// <summary>The one in the scene, or a new one kept across scene loads.</summary>
    public static AdfurikunUtility instance
    {
        get
        {
            if (self == null) self = FindObjectOfType<AdfurikunUtility>();
            if (self == null)
            {
                GameObject go = new GameObject("AdfurikunUtility");
                DontDestroyOnLoad(go);
                self = go.AddComponent<AdfurikunUtility>();
            }
            return self;
        }
    }

    private static void NoAd(string call) { Debug.Log("[Adfurikun] " + call + ": no ad available"); }

    public void ShowNormalInters() { NoAd("ShowNormalInters"); }
    public void ShowRareInters() { NoAd("ShowRareInters"); }
    public void HideBanner() { NoAd("HideBanner"); }
    public void ShowCustomSizeAdBanner() { NoAd("ShowCustomSizeAdBanner"); }
}
