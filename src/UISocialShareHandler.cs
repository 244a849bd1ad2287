/*
 * Share dialog that sends an image and a fixed message to Line or Twitter through the Android
 * interface. The type field picks the image: a fresh tmp file of the current screenshot, the album
 * path stored by SetImageFile, or a bundled image for the latest tsukumon. Each share adds to the
 * count in config, records the service name in sharedSNSName, and closes the share, screenshot and
 * fever dialogs.
 */
using UnityEngine;

public class UISocialShareHandler : GUIBaseDialogHandler
{
    /// <summary>
    /// Static, so SetImageFile must be called before an ALBUM share for the right file to be sent.
    /// </summary>
    static string filePath = string.Empty;

    public static string sharedSNSName;

    public ShareType type;

    //Image file
    public static void SetImageFile(string file)
    {
        filePath = file;
    }

    public override void OnBeginShow(object parameter)
    {
    }

    void OnEnable()
    {
        // Enabling the dialog sets the config's shareFever from the type, true only for FEVER.
        if (type == ShareType.FEVER)
        {
            SingletonMono<GameConfig>.Instance.shareFever = true;
        }
        else
            SingletonMono<GameConfig>.Instance.shareFever = false;
    }

    //Close
    public void Hide()
    {
        UIManager.Instance.HideDialog(DialogName.UISocialShare);
        UIManager.Instance.HideDialog(DialogName.UIScreenshot);
        UIManager.Instance.HideDialog(DialogName.UIFeverConfirm);
    }

    public void LineShare()
    {
        SingletonMono<GameConfig>.Instance.shareSNSTimes++;
        // The incremented count is saved right away.
        SingletonMono<GameConfig>.Instance.Save("share_sns_times", SingletonMono<GameConfig>.Instance.shareSNSTimes);

        sharedSNSName = "Line";
        string fileName = string.Empty;
        switch (type)
        {
            case ShareType.CAPTURE:
                // Needs the screenshot dialog to have been shown, since Instance is set only in
                // its OnBeginShow.
                UIScreenshotHandler.Instance.share = true;
                fileName = SingletonMono<ScreenshotManager>.Instance.SaveFileFromTexture("tmp", false);
                break;
            case ShareType.ALBUM:
                fileName = filePath;
                break;
            case ShareType.FEVER:
                Tsukumon t = TsukumonService.GetLastedTsukumon();
                // Bundled image path: the streaming assets folder, then ShareIMG, then the
                // tsukumon's ResourceId with .jpg.
                fileName = Application.streamingAssetsPath + "/ShareIMG/" + t.ResourceId.ToString() + ".jpg";
                break;
        }

        // deviceName is a constant, so the message always reads as the Android app.
        string sharedMessage = string.Format("「つくもん」ここにいた！【{0}アプリ つくも神探索ゲーム】{1}", deviceName, "http://share.example/tsukumon/r/1");

        AndroidInterface.Instance.ShareLine(
            sharedMessage,
            fileName,
            "CallbackReceiver",
            "ShareSuccess",
            "ShareFailed"
        );

        Hide();
    }


    const string deviceName = "Android";

    public void TwitterShare()
    {
        SingletonMono<GameConfig>.Instance.shareSNSTimes++;
        SingletonMono<GameConfig>.Instance.Save("share_sns_times", SingletonMono<GameConfig>.Instance.shareSNSTimes);

        sharedSNSName = "Twitter";
        string fileName = string.Empty;
        switch (type)
        {
            case ShareType.CAPTURE:
                UIScreenshotHandler.Instance.share = true;
                fileName = SingletonMono<ScreenshotManager>.Instance.SaveFileFromTexture("tmp", false);
                break;
            case ShareType.ALBUM:
                fileName = filePath;
                break;
            case ShareType.FEVER:
                Tsukumon t = TsukumonService.GetLastedTsukumon();
                fileName = Application.streamingAssetsPath + "/ShareIMG/" + t.ResourceId.ToString() + ".jpg";
                break;
        }

        // Same text as the Line message with hashtags appended.
        string sharedMessage = string.Format("「つくもん」ここにいた！【{0}アプリ つくも神探索ゲーム】{1} #つくもん#育成ゲーム#無料#育成アプリ",
            deviceName, "http://share.example/tsukumon/r/1");

        AndroidInterface.Instance.ShareTW(
            sharedMessage,
            fileName,
            "CallbackReceiver",
            "ShareSuccess",
            "ShareFailed"
        );

        Hide();
    }
}
