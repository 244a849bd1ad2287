/*
 * Maps an item between a MiniJSON-style dictionary and typed properties, and pairs it with an
 * empty CRUD subclass. The dictionary constructor and both Deserialize overloads end in
 * ParseObject, which fills ten properties and stores a JSON copy of the whole input in RawData.
 * ToDict and Serialize write the same ten keys back but never RawData.
 */
using System;
using System.Collections.Generic;

public class Item : JsonSerializer, JsonDeserializer
{
    #region Constructors
    public Item()
	{
	}

    public Item(Dictionary<string, object> dict)
    {
        InitDataWithDict(dict);
    }
    #endregion
    #region Properties
    public int Id { get; set; }
    public string Name { get; set; }
    public ItemType Type { get; set; }
    public SubItemType SubType { get; set; }
    public int BuyPoint { get; set; }
    public int UsePoint { get; set; }
    public bool TimesCheck { get; set; }
    public int LimitTimes { get; set; }
    public string Description { get; set; }
    public string Message { get; set; }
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
        Name = Parser.GetString(dict, "name");
        // Type and SubType arrive as strings and go through ParseEnum; ToDict writes the enum
        // values back, not the original strings.
        Type = Parser.ParseEnum<ItemType>(Parser.GetString(dict, "type"));
        SubType = Parser.ParseEnum<SubItemType>(Parser.GetString(dict, "sub_type"));
        BuyPoint = Parser.GetInt(dict, "buy_point");
        UsePoint = Parser.GetInt(dict, "use_point");
        TimesCheck = Parser.GetBool(dict, "times_check");
        LimitTimes = Parser.GetInt(dict, "limit_times");
        Description = Parser.GetString(dict, "description");
        // The JSON key for Message is "msg", not "message"; ToDict uses the same key, so a round
        // trip keeps it.
        Message = Parser.GetString(dict, "msg");
        RawData = MiniJSON.Json.Serialize(dict);
    }

    public Dictionary<string, object> ToDict()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>()
        {
            { "id", Id},
            { "name", Name},
            { "type", Type},
            { "sub_type", SubType},
            { "buy_point", BuyPoint},
            { "use_point", UsePoint},
            { "times_check", TimesCheck},
            { "limit_times", LimitTimes},
            { "description", Description},
            { "msg", Message},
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

    /// <summary>
    /// A null string leaves every property as it was.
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
/// <summary>
/// Empty subclass that binds the generic CRUD store to Item.
/// </summary>
public class ItemCrud:CRUD<Item>
{
}
