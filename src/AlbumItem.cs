/*
 * Maps an album entry between a string-keyed dictionary, as produced by MiniJSON, and typed
 * properties. The dictionary constructor and both Deserialize overloads all end in ParseObject,
 * which also stores the whole incoming dictionary back as JSON in RawData. ToDict and Serialize go
 * the other way but write only the three mapped keys.
 */
using System.Collections.Generic;

public class AlbumItem : JsonSerializer, JsonDeserializer, UserModel
{

	public AlbumItem()
	{

	}

	public AlbumItem(int id, string name, string date)
	{
        Id = id;
        FileName = name;
        CapturedDate = date;
    }

    public AlbumItem(Dictionary<string, object> dict)
    {
        InitDataWithDict(dict);
    }
    #region Properties
    public int Id { get; set; }
    public string FileName { get; set; }
    public string CapturedDate { get; set; }
    /// <summary>
    /// Holds the incoming dictionary re-serialized, including any keys ParseObject does not map;
    /// ToDict never writes it back.
    /// </summary>
    public string RawData { get; set; }
    #endregion
    #region JsonSerializer & JsonDeserializer implementation
    private void InitDataWithDict(Dictionary<string, object> dict)
    {
        ParseObject(dict);
    }

	public void ParseObject(Dictionary<string, object> dict)
    {
        Id = Parser.GetInt(dict, "id");
        FileName = Parser.GetString(dict, "file_name");
        CapturedDate = Parser.GetString(dict, "captured_date");
        RawData = MiniJSON.Json.Serialize(dict);
    }

    public Dictionary<string, object> ToDict()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>()
        {
            {"id", Id},
            {"file_name", FileName},
            {"captured_date", CapturedDate},
        };
        return dict;
    }

    /// <summary>
    /// Returns Id widened to long; the value itself is unchanged.
    /// </summary>
    public long GetId()
    {
        return Id;
    }
    #endregion

    #region Public APIs
    public string Serialize()
    {
        return MiniJSON.Json.Serialize(this.ToDict());
    }

    public void Deserialize(Dictionary<string, object> dict)
    {
        ParseObject(dict);
    }

    /// <summary>
    /// A null string is ignored and leaves the current values untouched.
    /// </summary>
    public void Deserialize(string json)
    {
        if (json != null)
        {
            Dictionary<string, object> dict = MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;
            ParseObject(dict);
        }
    }
    #endregion
}
