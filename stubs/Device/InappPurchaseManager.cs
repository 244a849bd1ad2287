// Stand-in for the phone's in-app billing (the Android plug-in's store side). The device is
// unpaid: it cannot make a purchase, so UICoinPackage.Buy shows no cover or indicator and the shop
// stays as it was, and a purchase asked for anyway is refused. Only a test's own call (PayForTest)
// makes it answer otherwise.
using System.Runtime.CompilerServices;
using UnityEngine;

[assembly: InternalsVisibleTo("Tests")]

public static class InappPurchaseManager
{
    private static bool paid;
    private static string session;
    private static int currentPoint;

    /// <summary>What the game hands to billing through AndroidInterface at start.</summary>
    internal static void SetUp(string session, int currentPoint)
    {
        InappPurchaseManager.session = session;
        InappPurchaseManager.currentPoint = currentPoint;
        Debug.Log("[InappPurchaseManager] set up: session " + session + ", points " + currentPoint);
    }

    /// <summary>For a test only: the store takes payment (or not) from now on.</summary>
    internal static void PayForTest(bool pay)
    {
        paid = pay;
    }

    public static bool CanMakePurchase()
    {
        Debug.Log("[InappPurchaseManager] CanMakePurchase: " + paid);
        return paid;
    }

    public static void InAppPurchase(string packageId)
    {
        if (!paid)
        {
            Debug.Log("[InappPurchaseManager] purchase of " + packageId + " refused: unpaid");
            return;
        }
        Debug.Log("[InappPurchaseManager] purchased " + packageId + " (session " + session + ", points " + currentPoint + ")");
    }
}
