/*
 * Two JSON contracts: fill from a dictionary, or give an id and round-trip a JSON string.
 */
using LitJson;
using System.Collections.Generic;

public interface JsonDeserializer
{
	void Deserialize (Dictionary<string, object> dict);
}

public interface JsonSerializer
{
	long GetId ();

	string Serialize ();

	void Deserialize (string json);
}
