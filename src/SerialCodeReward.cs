/*
 * Serial code reward rows read from server JSON and written back through MiniJSON; every
 * constructor and Deserialize overload leads to ParseObject, and ToDict uses the same three keys,
 * so a stored row reads back unchanged.
 */
using System.Collections.Generic;

/// <summary>
/// Serial code reward master data: the item ItemId, ItemNum of it, that a serial code gives.
/// </summary>
public class SerialCodeReward : JsonSerializer, JsonDeserializer
{
    public SerialCodeReward()
    {
    }

    public SerialCodeReward(Dictionary<string, object> dict)
    {
        ParseObject(dict);
    }

    public int Id { get; set; }
    public int ItemId { get; set; }
    public int ItemNum { get; set; }

    public void ParseObject(Dictionary<string, object> dict)
    {
        // A missing or non-numeric field reads as 0, so a row with no item_id still loads, with
        // ItemId 0.
        Id = Parser.GetInt(dict, "id");
        ItemId = Parser.GetInt(dict, "item_id");
        ItemNum = Parser.GetInt(dict, "item_num");
    }

    public Dictionary<string, object> ToDict()
    {
        return new Dictionary<string, object>()
        {
            {"id", Id},
            {"item_id", ItemId},
            {"item_num", ItemNum},
        };
    }

    public long GetId()
    {
        return Id;
    }

    public string Serialize()
    {
        return MiniJSON.Json.Serialize(ToDict());
    }

    public void Deserialize(Dictionary<string, object> dict)
    {
        ParseObject(dict);
    }

    public void Deserialize(string json)
    {
        // Null text is ignored.
        if (json != null)
        {
            ParseObject(MiniJSON.Json.Deserialize(json) as Dictionary<string, object>);
        }
    }
}
