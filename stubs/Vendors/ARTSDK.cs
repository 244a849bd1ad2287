// Stand-in for the ART SDK (ad conversion tracking): nothing is sent; each call is logged.
using UnityEngine;

public static class ARTSDK
{
    public static void initART() { Debug.Log("[ART] initART"); }

    public static void sendLtv(int ltvId) { Debug.Log("[ART] sendLtv " + ltvId); }
}

namespace ARTSDKPlugin
{
    /// <summary>Nothing of the plug-in's namespace is used; this type makes it importable.</summary>
    public static class ARTPlugin { }
}
