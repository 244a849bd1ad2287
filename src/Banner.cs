/*
 * Maps a banner between a MiniJSON-style dictionary and typed properties, and pairs it with an
 * empty CRUD subclass. The dictionary constructor and both Deserialize overloads all end in
 * ParseObject, which also keeps a JSON copy of the whole input in RawData. ToDict and Serialize
 * write back only the five mapped keys.
 */
using System.Collections.Generic;

public class Banner : JsonSerializer, JsonDeserializer
{
    #region Constructors
    public Banner()
	{
        
	}

    public Banner(Dictionary<string, object> dict)
    {
        InitDataWithDict(dict);
    }
    #endregion
    #region Properties
    public int Id { get; set; }
    public string Title { get; set; }
    public Device Device { get; set; }
    public int Priority { get; set; }
    public List<int> ItemList { get; set; }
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
        Title = Parser.GetString(dict, "title");
        // The "devices" value is read as a string and handed to ParseEnum to become a Device
        // value.
        Device = Parser.ParseEnum<Device>(Parser.GetString(dict, "devices"));
        Priority = Parser.GetInt(dict, "priority");
        ItemList = Parser.GetListInt(dict, "item_list");
        RawData = MiniJSON.Json.Serialize(dict);
    }

    public Dictionary<string, object> ToDict()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>()
        {
            {"id", Id},
            {"title", Title},
            {"devices", Device},
            {"priority", Priority},
            {"item_list", ItemList},
        };
        return dict;
    }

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
/// <summary>
/// Empty subclass that binds the generic CRUD store to Banner.
/// </summary>
public class BannerCrud:CRUD<Banner>
{
}
