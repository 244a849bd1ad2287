/*
 * Downloads one stored resource on demand and blocks until the download ends. It shows the
 * indicator while it runs, and on success marks the row as downloaded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;
using UnityEngine.UI;
using MiniJSON;
public static class DownloadContext
{
	public static void DownloadFileInTime(string id)
	{
		ResourceCrud crud = CRUDFactory.GetCRUDByType<ResourceCrud> ();
		// An unknown id only logs an error, and no indicator is shown.
		Resource currentResourceDownloaded = crud.FindById (id);
		if (currentResourceDownloaded != null) {
			UIIndicator.Show ();
			string url = currentResourceDownloaded.url;
			// Strips the same http scheme and host prefix as DownloadInQueue.
			if (url.StartsWith ("http")) {
				url = url.Replace (string.Format ("{0}://{1}", "http", "game-content.example"), string.Empty);
			}
			string destinationPath = Path.Combine (StorageManager.GetPersistentPath (), currentResourceDownloaded.GetFileName());
			AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
			var result = AndroidInterface.Instance.SynchronousDownload (id, currentResourceDownloaded.GetFileName(), url, currentResourceDownloaded.checksum, destinationPath);
			// On failure isDownloaded stays false, so the next content sync queues the file again.
			if (result) {
				currentResourceDownloaded.isDownloaded = true;
				crud.Update(currentResourceDownloaded);
			} else {
				Debug.LogError (string.Format ("Download in time failed, status id {0} filename {1} result {2}", id, currentResourceDownloaded.GetFileName(),result.ToString ()));
			}
			UIIndicator.Hide ();
		} else {
			Debug.LogError ("Resource meta data not found, id " + id);
		}
	}
}
