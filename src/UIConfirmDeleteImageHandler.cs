/*
 * Confirms deleting an album photo in one of two modes chosen by the show parameter. With an
 * AlbumItem passed in, the album is full: Yes loads the Collection scene with that item, and No
 * closes this dialog and the screenshot dialog and deletes that item's file. With null, it
 * previews the selected photo: Yes replaces it with AlbumHandler.ReplaceQueue and No only closes.
 */
using UnityEngine;

public class UIConfirmDeleteImageHandler : GUIBaseDialogHandler {

	public UILabel lblMessage;
	public UITexture texture;
	public GameObject bg;
	
	bool replace = false;
	
	AlbumItem ai;
	
	public override void OnBeginShow (object parameter) {
		
		if (parameter != null) {
			ai = (AlbumItem) parameter;
			lblMessage.text = "アルバムがいっぱいだよ\n写真を削除する？";
			replace = false;
			bg.SetActive(false);
		} else {
			lblMessage.text ="この写真を削除して\n新しい写真を保存する？";
			replace = true;
			bg.SetActive(true);
			string path = GameUtil.ToURL(Application.persistentDataPath, "album");
			// This local ai is separate from the field; the field keeps its previous value in
			// replace mode.
			AlbumItem ai = TsukumonService.GetAlbumItem(SingletonMono<AlbumHandler>.Instance.SelectedItem.Id);
			
			TextureLoader loader = TextureLoader.CreateLoader();
			StartCoroutine(loader.Load(GameUtil.ToURL(path, ai.FileName), res => {
				texture.mainTexture = res;
			}));
		}
	}
	
	public void Yes () {
		if (!replace) {
			Navigator.LoadScene (Scene.Collection,new object[] {"album",ai});
		}else {
			TsukumonService.DeleteAlbumItem(SingletonMono<AlbumHandler>.Instance.SelectedItem.Id);
			TsukumonService.InsertNewAlbumItem(SingletonMono<AlbumHandler>.Instance.ReplaceQueue);
			SingletonMono<AlbumHandler>.Instance.Refresh();
			UIManager.Instance.HideDialog(DialogName.UIConfirmDeleteImage);
		}
		
		// Runs after either branch, so the queued replacement is cleared once Yes is pressed,
		// whether or not it was used.
		SingletonMono<AlbumHandler>.Instance.ReplaceQueue = null;
	}
	
	public void No () {
		if (!replace) {
			UIManager.Instance.HideDialog(DialogName.UIConfirmDeleteImage);
			UIManager.Instance.HideDialog(DialogName.UIScreenshot);
			// The file path is built the same way as the preview path: persistentDataPath, then
			// "album", then the item's file name.
			string p =  GameUtil.ToURL(Application.persistentDataPath, "album");
			p = GameUtil.ToURL(p, ai.FileName);
			System.IO.File.Delete(p);
		}else {
			UIManager.Instance.HideDialog(DialogName.UIConfirmDeleteImage);
		}
	}
}
