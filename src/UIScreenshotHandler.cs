/*
 * Screenshot dialog that previews the captured texture and saves it to the album. Showing it sets
 * the static Instance, which the share dialog uses to flag a share, and resets both flags. Save
 * writes the image file first. It then records the file in the album or, when the album is full,
 * shows a message or the delete-image dialog. Close removes the file named by the last Save.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml.Serialization;

public class UIScreenshotHandler : GUIBaseDialogHandler
{
    private static UIScreenshotHandler instance;
    public static UIScreenshotHandler Instance
    {
        get { return UIScreenshotHandler.instance; }
        private set { UIScreenshotHandler.instance = value; }
    }

    public UITexture img;

    public bool share = false;
    public bool save = false;

    public override void OnBeginShow(object parameter)
    {
        instance = this;
        img.mainTexture = ScreenshotManager.screenShootResult;
        save = false;
        share = false;
    }

    //Save Image
    string fileName = string.Empty;
    public void Save()
    {
        save = true;

        // Fixed-width fields with a literal x between date and time, so the names sort
        // chronologically.
        fileName = DateTime.Now.ToString("yyyy-MM-ddxHH-mm-ss");

        AlbumItem newAlbumItem = TsukumonService.NewAlbumItem(fileName + ".jpg", DateTime.Now.ToString("yyyy-M-dd"));

        // The file is written before the capacity check, so it exists even when the album turns
        // out full.
        SingletonMono<ScreenshotManager>.Instance.SaveFileFromTexture(fileName, true);

        UserInfo userInfo = UserInfoService.GetUserInfo();

        // Each album page holds six photos: with AlbumPage 2 the album is full at 12 items.
        if (TsukumonService.GetAlbumItems().Count >= userInfo.AlbumPage * 6)
        {
            // In the festival room only a message appears; the new item is neither inserted nor
            // offered for replacement.
            if (Navigator.CurrentScene == Scene.RoomFestival)
            {
                string message = "写真がいっぱいで保存できないよ";
                UIManager.Instance.ShowDialog(DialogName.UIConversation, new ConversationContent(message, 0.25f));
            }
            else
                UIManager.Instance.ShowDialog(DialogName.UIConfirmDeleteImage, newAlbumItem);
        }
        else
        {
            string message = "アルバムに保存したよ";
            UIManager.Instance.ShowDialog(DialogName.UIConversation, new ConversationContent(message, 0.25f));

            TsukumonService.InsertNewAlbumItem(newAlbumItem);

            GAv3.getInstance ().LogEvent ( new EventHitBuilder ()
                                          .SetEventCategory ( "Photo" )
                                          .SetEventAction ( "Save to Albumn" )
                                          .SetEventLabel ( "image_" + newAlbumItem.Id.ToString() )
                                          .SetCustomDimension(1, Navigator.CurrentSceneName )
				                          .SetCustomDimension ( 4, UserInfoService.GetIdString () )
                                         );
            Hide();
        }
    }

    //Close
    public void Hide()
    {
        UIManager.Instance.HideDialog(DialogName.UIScreenshot);
    }

    //Close
    public void Close()
    {
        //Delete file created after taking picture
        string path = Path.Combine(Application.persistentDataPath, "album");
        path = Path.Combine(path, fileName + ".jpg");
        // Before a first save there is no file, and maybe no album folder.
        if (File.Exists(path))
            File.Delete(path);
    }
}
