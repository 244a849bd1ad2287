/*
 * Maps a banner entry between a MiniJSON-style dictionary and typed properties. The dictionary
 * constructor and both Deserialize overloads run ParseObject, which keeps a JSON copy of the whole
 * input in RawData, while ToDict and Serialize write only the five mapped keys. BannerService
 * fetches these by id through the companion CRUD subclass.
 */
using System.Collections.Generic;

public class BannerItem : JsonSerializer, JsonDeserializer
{
    #region Constructors
    public BannerItem()
	{

	}

    public BannerItem(Dictionary<string, object> dict)
    {
        InitDataWithDict(dict);
    }
    #endregion
    #region Properties
    public int Id { get; set; }
    public string Title { get; set; }
    public long Image { get; set; }
    public ActionType ActionType { get; set; }
    public List<object> ActionLink { get; set; }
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
        Image = Parser.GetLong(dict, "image");
        // "action_type" arrives as a string and ParseEnum turns it into an ActionType; ToDict
        // writes the enum value back.
        ActionType = Parser.ParseEnum<ActionType>(Parser.GetString(dict, "action_type"));
        // "action_link" is kept as a list of untyped objects, read through GetListDict.
        ActionLink = Parser.GetListDict(dict, "action_link");
        RawData = MiniJSON.Json.Serialize(dict);
    }

    public Dictionary<string, object> ToDict()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>()
        {
            { "id", Id },
            { "title", Title },
            { "image", Image },
            { "action_type", ActionType },
            { "action_link", ActionLink},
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
/// Empty subclass that binds the generic CRUD store to BannerItem.
/// </summary>
public class BannerItemCrud:CRUD<BannerItem>
{
}
