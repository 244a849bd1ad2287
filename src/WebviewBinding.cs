/*
 * Routes web view requests to AndroidInterface.Instance, choosing a full-screen or a dialog view
 * by one static flag that InitWebView sets. The flag is read at each call, so changing it between
 * a show and a hide closes the other kind of view.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public class WebviewBinding
{

    /// <summary>
    /// Defaults to false, so calls made before InitWebView use the dialog view.
    /// </summary>
    static bool isFullWebview;

    [DllImport("__Internal")]
    private static extern void _initWebView(bool full);

    [DllImport("__Internal")]
    private static extern void _showWebView(string url);

    [DllImport("__Internal")]
    private static extern void _hideWebView();

    public static void InitWebView(bool full)
    {
        isFullWebview = full;
    }

    public static void showWebView(string url)
    {
        if (isFullWebview)
        {
            AndroidInterface.Instance.OpenFullWebview(url);
        }
        else
        {
            AndroidInterface.Instance.OpenDialogWebview(url);
        }
    }


    public static void hideWebView()
    {
        if (isFullWebview)
        {
            AndroidInterface.Instance.CloseFullWebview();
        }
        else
        {
            AndroidInterface.Instance.CloseDialogWebview();
        }
    }
}
