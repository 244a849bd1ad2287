/*
 * Shows one saved album photo with its capture date and offers delete and share actions. Both
 * share actions pass the photo file's path to UISocialShareHandler and then close the dialog.
 */
using UnityEngine;

public class UIShareAlbumHandler : GUIBaseDialogHandler {

	public UITexture img;
	public UILabel lblDate;
	private int imgId;
	string file = string.Empty;
	
	public override void OnBeginShow (object parameter) {
		// The parameter must be a boxed int album id; the cast throws otherwise.
		imgId = (int) parameter;
		AlbumItem ai = TsukumonService.GetAlbumItem(imgId);
		file =  GameUtil.ToURL (GameUtil.ToURL(Application.persistentDataPath, "album"), ai.FileName);
		TextureLoader loader = TextureLoader.CreateLoader();
		StartCoroutine(loader.Load(file, res => {
			img.mainTexture = res;
		}));
		lblDate.text = ai.CapturedDate;
	}
	
	/// <summary>
	/// Deletes the album record, refreshes the album and closes both the confirm dialog and this
	/// one.
	/// </summary>
	public void DeleteImage () {
		TsukumonService.DeleteAlbumItem(imgId);
		SingletonMono<AlbumHandler>.Instance.Refresh();
		UIManager.Instance.HideDialog(DialogName.UIConfirmDeleteImage);
		Hide ();
	}
	
	public void Hide () {
		UIManager.Instance.HideDialog(DialogName.UIShareAlbum);
	}
	
	public void ShareLine () {
		UISocialShareHandler.SetImageFile (file);
		Hide ();
	}
	
	public void ShareTwitter () {
		UISocialShareHandler.SetImageFile (file);
		Hide ();
	}
}
