using System;
using System.Collections.Generic;
using System.IO;
using MiniJSON;
using UnityEngine;

public class Resource : JsonSerializer,JsonDeserializer
{
	public const string IMAGE = "IMAGE";

	public long id;
	public SyncResourceType type;
	public List<ResourceFile> resourceFile;
	public ResourceAction action;
	public bool isDownloaded;
	public string checksum = string.Empty;
	public string url = string.Empty;
	/// <summary>
	/// Private. It is set through SetFilename, ParseFromAPI or Deserialize.
	/// </summary>
	string filename = string.Empty;

	static ResourceCrud crud = CRUDFactory.GetCRUDByType<ResourceCrud> ();

	public long GetId()
	{
		return this.id;
	}

	/// <summary>
	/// Writes neither action nor resourceFile, so rows loaded back from the store have neither. The
	/// keys must match Deserialize(Dictionary).
	/// </summary>
	public string Serialize()
	{
		Dictionary<string, object> dict = new Dictionary<string, object> ();
		dict.Add ("id",this.id);
		dict.Add ("type", this.type);
		dict.Add ("is_downloaded", this.isDownloaded);
		dict.Add ("checksum", this.checksum);
		dict.Add ("url", this.url);
		dict.Add ("filename", this.filename);
		return Json.Serialize (dict);
	}

	/// <summary>
	/// Input that does not parse to a non-empty JSON object is kept as a bare filename, marked
	/// downloaded and typed NONE.
	/// </summary>
	public void Deserialize(string input)
	{
		Dictionary<string, object> tmp = Json.Deserialize (input) as Dictionary<string, object>;
		if (tmp != null && tmp.Count > 0) {
			Deserialize (tmp);
		} else {
			this.type = SyncResourceType.NONE;
			this.isDownloaded = true;
			this.checksum = string.Empty;
			this.url = string.Empty;
			this.filename = input;
		}
	}

	/// <summary>
	/// Only INSERT entries carry files. The first resource_file gives url and checksum, and any
	/// error is only logged, which leaves the fields partly set.
	/// </summary>
	public void ParseFromAPI(Dictionary<string, object> dict){
		try {
			if (dict != null) {
				this.id =  Parser.GetLong (dict, "id");
				this.action =  Parser.ParseEnum<ResourceAction> (Parser.GetString (dict, "action"));
				if (this.action == ResourceAction.INSERT) {
					this.resourceFile = ResourceFile.GetAllResourceFileFromList (Parser.GetListDict (dict, "resource_file"));
					this.url = this.resourceFile [0].url;
					this.checksum = this.resourceFile [0].checksum;
					this.type = Parser.ParseEnum<SyncResourceType> (Parser.GetString (dict, "type"), SyncResourceType.NONE);
					// The filename is the first 8 hex digits of a new GUID plus the last segment
					// of the url. For example, url "/resource/a/b.png" gives 8 hex digits followed
					// by "b.png".
					string uuid = StorageHelper.GenerateUniqueId().Substring(0, 8);
					this.filename = string.Format("{0}{1}", uuid, Path.GetFileName(this.url));
				}
			}
		} catch (Exception e) {
			Debug.LogError (e.ToString ());
		}
	}

	public void Deserialize(Dictionary<string, object> dict)
	{
		// A null dict leaves every field unchanged.
		if (dict != null) {
			this.id = Parser.GetLong (dict, "id");
			this.type = Parser.ParseEnum<SyncResourceType> (Parser.GetString (dict, "type"), SyncResourceType.NONE);
			this.isDownloaded = Parser.GetBool (dict, "is_downloaded");
			this.checksum = Parser.GetString (dict, "checksum");
			this.url = Parser.GetString (dict, "url");
			this.filename = Parser.GetString (dict, "filename");
		}
	}

	public void SetFilename(string f)
	{
		this.filename = f;
	}

	public string GetFullFileName()
	{
		return filename;
	}

	public string GetFileName()
	{
		if (filename.StartsWith ("STAS://")) {
			return filename.Substring (filename.LastIndexOf ("/") + 1);
		} else {
			return filename;
		}
	}

	public static string GetLocalLinkOfResource(long id)
	{
		return GetLocalLinkOfResource (id.ToString ());
	}

	public static string GetLocalLinkOfResource(String id, bool ignoreIfMissing = false)
	{
		string path = string.Empty;
		Resource r = crud.FindById (id);
		string fileName = null;
		if (r != null) {
			fileName = r.filename;
			if (!string.IsNullOrEmpty (fileName)) {
				if (fileName.StartsWith ("jar:file:/")) {
					path = fileName;
				} else if (fileName.StartsWith ("STAS://")) {
					string ada = string.Format ("{0}/{1}", Application.streamingAssetsPath, "embedded_adr");
					path = fileName.Replace ("STAS://", ada);
				} else {
					path = Path.Combine (StorageManager.GetPersistentPath (), fileName);
					Logger.d ("onDelete GetLocalLinkOfResource: " + path);
				}
				return path;
			}

		}

		// The placeholder image in StreamingAssets.
		return Path.Combine (Application.streamingAssetsPath, "question.png");
	}

	/// <summary>
	/// An unknown id resolves to the .png placeholder, so it gives false.
	/// </summary>
	public static bool IsAssetBundleResource(long id){
		String path = GetLocalLinkOfResource (id);
		String extension = Path.GetExtension (path);
		return extension == ".ab";
	}


	/// <summary>
	/// Any read error gives an empty string.
	/// </summary>
	public static string GetContentOfStaticHTML (string id)
	{
		string path = GetLocalLinkOfResource (id);
		try {
			StreamReader reader = new StreamReader (path);
			string html =reader.ReadToEnd ();
			reader.Close ();
			return html;
		} catch {
			// Do nothing
		}
		return string.Empty;
	}

}
