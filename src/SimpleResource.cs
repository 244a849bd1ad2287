/*
 * Carries the id, filename, url and checksum that the download queue needs, defaulting to 0 and
 * empty strings. Serialize writes these four values as a JSON object.
 */
using System.Collections.Generic;
public class SimpleResource
{
	public  SimpleResource()
	{
		this.id = 0;
		this.filename = string.Empty;
		this.url = string.Empty;
		this.checksum = string.Empty;
	}

	public long id{ 		get; 		set; 	}
	public string filename{  		get; 		set; 	}
	public string url{ get; 		set; 	}
	public string checksum{ 		get; 		set; 	}

	public string Serialize()
	{
		Dictionary<string, object> dict = new Dictionary<string, object> ();
		dict.Add ("id", id);
		dict.Add ("filename", filename);
		dict.Add ("url", url);
		dict.Add ("checksum", checksum);
		return MiniJSON.Json.Serialize (dict);
	}
}
