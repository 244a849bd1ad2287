/*
 * Holds one file entry of a publish API resource. Its url is the given path prefixed with
 * "/resource/", so "a/b.png" becomes "/resource/a/b.png". A null dict leaves both fields null.
 */
using System.Collections.Generic;
public class ResourceFile
{
	public readonly string checksum;
	public readonly string url;
	public ResourceFile(Dictionary<string, object> dict)
	{
		if (dict != null) {
			checksum = Parser.GetString (dict, "checksum");
			url = GenerateUrl(Parser.GetString(dict, "url"));
		}
	}

	public static List<ResourceFile> GetAllResourceFileFromList(List<object> list){
		List<ResourceFile> arrResourceFile = new List<ResourceFile> ();
		foreach (object content in list) {
			// The cast throws if an element is not a dictionary.
			arrResourceFile.Add(new ResourceFile((Dictionary<string, object>)content));
		}
		return arrResourceFile;
	}

	private string GenerateUrl(string path)
	{
		return string.Format("/{0}/{1}", "resource", path);

	}
}
