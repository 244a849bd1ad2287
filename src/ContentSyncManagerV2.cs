/*
 * Keeps resource files on the device in step with a server publish feed, and records each finished
 * file in the resource store. StartContentSync first runs PrepareData, which queues stored rows
 * not yet downloaded and then pages through the publish API from the stored publish id. It then
 * runs DownloadFiles, which keeps at most NUMBER_OF_THREAD ids with the Android asynchronous
 * downloader and stores each finished one as downloaded. OnCallbackDownloadSuccess and
 * OnCallbackDownloadError take an id message and move ids between the shared lists that
 * DownloadFiles polls. StartLocalContentSync seeds the store from bundled StreamingAssets index
 * files instead, and only when no publish id is stored.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;
using System.Collections;
using System.Collections.Generic;
public class ContentSyncManagerV2 : MonoBehaviour
{
	/// <summary>
	/// Passed to UserStatus as the prepare segment. Once DownloadFiles has opened its batch
	/// transaction, it yields only every fifth insert.
	/// </summary>
	private const int MAGIC_NUMBER = 5;
	/// <summary>
	/// Upper bound on ids in downloadingList at once. It is static, so SetNumberOfThread changes it
	/// for every instance.
	/// </summary>
	private static int NUMBER_OF_THREAD = 4;
	/// <summary>
	/// DownloadFilesLocal yields a frame after every 10 inserts.
	/// </summary>
	private static int NUMBER_OF_LOCAL_THREAD = 10;
	private static bool error = false;
	private static bool isFirstTime = true;
	/// <summary>
	/// Publish id cursor shared across instances. PrepareData reads and advances it, and
	/// DownloadFiles stores it when all files are done.
	/// </summary>
	private static long lastUpdate = 0;
	private static bool waiting = true;
	private static string hash = string.Empty;
	private long errorId;
	/// <summary>
	/// Id to metadata for every id held in the lists below. DownloadFiles indexes it for each id it
	/// takes, so any id put in a list needs an entry here.
	/// </summary>
	Dictionary<long,SimpleResource> downloadListResource;
	/// <summary>
	/// An id moves from downloadList to downloadingList, then to finishedList on success or to
	/// errorList on failure. From errorList it goes back to downloadList.
	/// </summary>
	List<long> errorList;
	List<long> downloadedList;
	List<long> downloadingList;
	List<long> downloadList;
	List<long> finishedList;
	int countAPI = 0;
	/// <summary>
	/// Insert counter for DownloadFilesLocal. DownloadFiles uses its own local count.
	/// </summary>
	int count;

	ResourceCrud crud = CRUDFactory.GetCRUDByType<ResourceCrud> ();

	void Awake()
	{
		// Keeps the object, and with it the running coroutines and the callback receiver, alive
		// across scene loads.
		DontDestroyOnLoad(this.gameObject);
	}
	void Start()
	{
	}

	/// <summary>
	/// Takes effect at the next refill loop in DownloadFiles. A value below 1 lets no download
	/// start.
	/// </summary>
	public static  void SetNumberOfThread(int num){
		NUMBER_OF_THREAD = num;
	}

	/// <summary>
	/// Replaces every list and the map, so any queue in progress is dropped. Both PrepareData and
	/// PrepareDataLocal call it first. count is not reset here.
	/// </summary>
	void Reset(){
		downloadListResource = new Dictionary<long,SimpleResource> ();
		errorList = new List<long> ();
		downloadingList = new List<long> ();
		downloadedList = new List<long> ();
		downloadList = new List<long> ();
		finishedList = new List<long> ();
		countAPI = 0;
	}
		
//--------------------------------------------------------------------------------------

	public IEnumerator StartContentSync()
	{
		// PrepareData must have filled downloadListResource before DownloadFiles reads its size
		// for the progress segment.
		yield return StartCoroutine(PrepareData());

		yield return StartCoroutine(DownloadFiles());
			
	}

	IEnumerator PrepareData()
	{
		// Shadows the static field. It is set by a failed page and cleared after the one-second
		// wait below.
		bool error = false;
		bool status = true;
		Reset ();
		//UI
		UserStatus.SetResourcePrepareSegment (MAGIC_NUMBER);

		// READ DATABASE
		List<Resource> listResource = crud.GetAllNotDownloaded();
		// Rows an earlier run left undownloaded are queued first, so an interrupted sync resumes
		// them.
		foreach (Resource r in listResource) {
			SimpleResource nr = new SimpleResource ();
			nr.id = r.id;
			nr.filename = r.GetFileName();
			nr.checksum = r.checksum;
			nr.url = r.url;
			// Dictionary.Add throws on a duplicate id. The map was just reset, and the rows come
			// from a cache keyed by id.
			downloadListResource.Add (nr.id, nr);
			downloadList.Add (nr.id);
		}

		// Paging starts from the stored publish id, which is 0 when none is stored.
		lastUpdate = StorageHelper.GetLastPublishId ();

		// status turns false only after an error-free page that has no next page.
		while (status) {
			APIHelperNewPublish newPublish = APIHelperNewPublish.newInstance ();
			APIResponseNewPublish response = new APIResponseNewPublish ();
			yield return StartCoroutine (
				newPublish.callAPI (lastUpdate, (value) => {
					response = value;
				})
			);
			// The callback replaces the preset response with whatever it passes, null included.
			if (response==null) {
				Logger.d ("Response null");
				error = true;
			} else if (response.isSuccess ()) {

				List<object> resourceList = Parser.GetListDict (response.responseDict, "resource_data");
				int length = resourceList.Count;
				if (length > 0) {
					for (int i = 0; i < length; i++) {
						Resource resource = new Resource ();
						resource.ParseFromAPI((Dictionary<string, object>)resourceList [i]);

						Resource resourceOld = crud.FindById (resource.id);

						// Skipped when the stored copy has the same checksum and is already
						// downloaded.
						if (resourceOld != null && resourceOld.checksum.Equals (resource.checksum) && resourceOld.isDownloaded) {
						} else {
							if (resource.action == ResourceAction.INSERT) {
								if (resource.resourceFile.Count > 0) {
									string fileName = resource.GetFileName();
									// A known resource keeps its existing filename, so the
									// download overwrites its file instead of using the new random
									// name made in ParseFromAPI.
									if (resourceOld != null) {
										fileName = resourceOld.GetFileName ();
										resource.SetFilename (fileName);
									}
									SimpleResource sr = new SimpleResource ();
									sr.id = resource.id;
									sr.filename = fileName;
									sr.checksum = resource.checksum;
									sr.url = resource.url;
									// Removing the earlier entry first keeps Add from throwing and
									// leaves the id in downloadList once.
									if (downloadListResource.ContainsKey (resource.id)) {
										downloadListResource.Remove (resource.id);
										downloadList.Remove (resource.id);
									}
									downloadListResource.Add (resource.id, sr);
									downloadList.Add (resource.id);
									// The row is stored with isDownloaded false, so an interrupted
									// run picks it up again through GetAllNotDownloaded.
									crud.Insert (resource);
								} else {
									Logger.d ("No resource link id=" + resource.id);
									error = true;
									// Stops the rest of this page. Because error is set,
									// lastUpdate is not advanced and the same page is asked for
									// again.
									break;
								}
							} else {
								if (resource.action == ResourceAction.DELETE) {
									long idr = resource.id;
									string localLink = Resource.GetLocalLinkOfResource (idr.ToString (), true);
									if (!localLink.StartsWith ("STAS://")) {
										// Delete failures are ignored, so the row and queue entry
										// are still removed.
										try {
											StorageManager.DeleteDataFromDisk (localLink);
										} catch {
											// Do nothing
										}
									}
									crud.Delete (idr);
									// Removing an id that is not queued returns false and does not
									// throw.
									downloadListResource.Remove (idr);
									downloadList.Remove (idr);
								} else {
									Logger.d ("Unknown action");
								}
							}
						}
					}
				}
				// Only an error-free page moves the cursor forward.
				if (!error) {
					lastUpdate = response.lastUpdate;
					if (response.hasNext) {
						
					} else {
						status = false;
					}
				}
				// Counts successful responses, including a page cut short by a missing file link.
				countAPI++;
			} else {
				Logger.d ("Response not success");
				error = true;
			}
			// After an error the same page is asked for again a second later.
			while (error) {
				Logger.d ("Wait in content sync manager");
				yield return new WaitForSeconds (1);
				error = false;
			}
		}
	}

	IEnumerator DownloadFiles()
	{
		// Set once nothing is queued, downloading or failed. The remaining inserts then run inside
		// one transaction that is committed after the loop.
		bool batched = false;
		int length = downloadListResource.Count;
		UserStatus.SetResourceSegment (length);
		int count = 0;
		// Ends only when all four lists are empty, so an id that keeps failing is retried about
		// every second without end.
		while (downloadList.Count + downloadingList.Count + errorList.Count + finishedList.Count > 0) {
			if (errorList.Count > 0) {
				// Wait until no error
				bool pause = true;
				// The pause lasts a second; then the failed files are queued again.
				while (pause) {
					yield return new WaitForSeconds(1);
					pause = false;
				}
				// Get to work !!
				while (errorList.Count > 0) {
					long ii = errorList [0];
					errorList.Remove (ii);
					downloadList.Add (ii);
				}
				// Doing while no error
				while (downloadingList.Count < NUMBER_OF_THREAD && downloadList.Count + errorList.Count > 0) {
					// downloading that file; get new instead
					long i = downloadList [0];
					downloadList.Remove (i);
					downloadingList.Add (i);
					SimpleResource sr = downloadListResource [i];
					DownloadInQueue (i, sr.filename, sr.url, sr.checksum);
				}
			} else {
				// Doing while no error
				while (downloadingList.Count < NUMBER_OF_THREAD && downloadList.Count + errorList.Count > 0) {
					// downloading that file; get new instead
					if (downloadList.Count > 0) {
						long i = downloadList [0];
						downloadList.Remove (i);
						downloadingList.Add (i);
						SimpleResource sr = downloadListResource [i];
						DownloadInQueue (i, sr.filename, sr.url, sr.checksum);
					}
				}
			}
			// Stores at most one finished id per pass.
			if (finishedList.Count > 0) {
				if(!batched && downloadList.Count + downloadingList.Count +errorList.Count == 0) {
					// batching :)
					StorageHelper.Begin ();
					batched = true;
				}

				// Rebuilds the row from the queued metadata with isDownloaded true. Insert
				// replaces the cached and stored copy.
				SimpleResource sr = downloadListResource [finishedList [0]];
				Resource resource = new Resource ();
				resource.id = sr.id;
				resource.SetFilename (sr.filename);
				resource.url = sr.url;
				resource.checksum = sr.checksum;
				resource.isDownloaded = true;
				crud.Insert (resource);
				finishedList.Remove (sr.id);
				count++;
			}

			// Once batched, yields only when count is a multiple of 5, for example at 5 and 10.
			// Before that, every pass yields a frame so callbacks and rendering can run.
			if (batched) {
				if (count % MAGIC_NUMBER == 0) {
					// let other thread do more things
					yield return new WaitForEndOfFrame ();
				}
			} else {
				// let other thread do more things
				yield return new WaitForEndOfFrame ();
			}

		}
		if (batched) {
			StorageHelper.Commit ();
		}
		// The publish id is stored only after every file is done, so an interrupted run asks for
		// the same pages again.
		StorageHelper.StorePublishId (lastUpdate);
		UserStatus.SetCurrentResourceSegment (lastUpdate);
		yield return null;
	}

	/// <summary>
	/// URLs starting with "http" lose their scheme and fixed host prefix, and other URLs pass
	/// unchanged. The file is written under the persistent path with the given filename.
	/// </summary>
	void DownloadInQueue(long id,string filename, string url, string checksum)
	{
		string stripURL = url;
		if (url.StartsWith ("http")) {
			stripURL = url.Replace (string.Format ("{0}://{1}", "http", "game-content.example"), string.Empty);
		}
		string destinationPath = Path.Combine (StorageManager.GetPersistentPath (), filename);
		// Returns before the download ends. The result comes back through the callbacks, keyed by
		// id.ToString().
		AndroidInterface.Instance.AsynchronousDownload (id.ToString (), filename, stripURL, checksum, destinationPath);
	}
		
	/// <summary>
	/// The message is the bare id, and long.Parse throws on non-numeric text. Ids of 0 or less, and
	/// ids not in the map, change nothing.
	/// </summary>
	public void OnCallbackDownloadSuccess(string message)
	{
		Logger.d ("OnCallbackDownloadSuccess : " + message);
		long id = long.Parse (message);
		if (id > 0) {
			if (downloadListResource.ContainsKey (id)) {
				downloadingList.Remove (id);
				downloadedList.Add (id);
				SimpleResource sr = downloadListResource [id];

				// break into subgroup
				DownloadSuccess (id);
			} else {
				Logger.d ("Callback download id error " + id);
			}
		}
	}

	/// <summary>
	/// The message must have at least one underscore, with the id before the first one. For
	/// example, "42_x" puts id 42 into errorList for a retry.
	/// </summary>
	public void OnCallbackDownloadError(string message)
	{
		Logger.d ("Callback download error " + message);
		string[] arr = message.Split ('_');
		if (arr.Length > 1) {
			long id = long.Parse (arr [0]);
			if (id > 0) {
				errorList.Add (id);
				downloadingList.Remove (id);
			}
		}
	}

	/// <summary>
	/// DownloadFiles takes the entries of finishedList one per pass.
	/// </summary>
	void DownloadSuccess(long id){
		finishedList.Add (id);
	}


	/// <summary>
	/// Fills the queue from the bundled "ri" index and returns its "version" field.
	/// </summary>
	long PrepareDataLocal(){
		Reset ();

		// Read through WWW: on Android the streaming assets lie inside the compressed package, where
		// a file reader cannot reach them.
		string rpath = Path.Combine (Application.streamingAssetsPath, "ri");
		WWW www = new WWW (rpath.Contains ("://") ? rpath : "file://" + rpath);
		// Blocks the caller until the request completes.
		while (!www.isDone) { }
		string riStr = www.text;
		Dictionary<string, object> riDict = MiniJSON.Json.Deserialize (riStr) as Dictionary<string, object>;

		List<object> resourceList = Parser.GetListDict (riDict, "resource_data");

		long version = Parser.GetLong (riDict, "version");

		foreach (object content in resourceList) {
			// Each element of resource_data holds its fields under "data".
			Dictionary<string, object> ii = (Dictionary<string, object>)content;
			Dictionary<string, object> tmp = Parser.GetDict (ii, "data");
			SimpleResource re = new SimpleResource();
			re.id = Parser.GetLong (tmp, "id");
			re.filename = Parser.GetString (tmp, "filename");
			re.checksum = Parser.GetString (tmp, "checksum");
			re.url = Parser.GetString (tmp, "url");
			// Add throws if the index lists an id twice.
			downloadListResource.Add (re.id, re);
			downloadList.Add (re.id);

		}
		return version;
	}

	IEnumerator DownloadFilesLocal(long version){
		
		int length = downloadListResource.Count;
		UserStatus.SetResourceSegment (length);
		count = 0;
		string rpath = Path.Combine (Application.streamingAssetsPath, "ci");
		WWW www = new WWW (rpath.Contains ("://") ? rpath : "file://" + rpath);
		yield return www;
		string ciStr = www.text;
		Dictionary<string, object> fileTable = MiniJSON.Json.Deserialize (ciStr) as Dictionary<string, object>;

		// One transaction covers every insert and the publish id, and it is committed at the end.
		StorageHelper.Begin ();
		foreach (long id in downloadList) {
			SimpleResource sr = downloadListResource [id];

			Resource resource = new Resource ();
			resource.id = sr.id;
			// Points the row at the "embedded" folder under StreamingAssets instead of a
			// downloaded copy.
			resource.SetFilename (Path.Combine (Path.Combine (Application.streamingAssetsPath, "embedded"), sr.filename));
			resource.checksum = sr.checksum;
			resource.url = sr.url;
			resource.isDownloaded = true;
			crud.Insert (resource);
			count++;
			if (count % NUMBER_OF_LOCAL_THREAD == 0) {
				// let other thread do more things
				yield return new WaitForEndOfFrame ();
			}
		}
		// Once the version is stored as the publish id, StartLocalContentSync does nothing on
		// later runs, as long as the version is non-zero.
		StorageHelper.StorePublishId (version);
		StorageHelper.Commit ();
		yield return null;
	}

	public IEnumerator StartLocalContentSync()
	{
		long segment = StorageHelper.GetLastPublishId ();
		// 0 means no publish id is stored, which is treated as the first start.
		if (segment == 0) {
			long version = PrepareDataLocal ();
			yield return StartCoroutine (DownloadFilesLocal (version));
		}
	}

}
