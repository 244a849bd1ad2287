using System.Collections.Generic;

/// <summary>
/// Serial code reward master data.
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

    public void ParseObject(Dictionary<string, object> dict)
    {
        Id = Parser.GetInt(dict, "id");
    }

    public Dictionary<string, object> ToDict()
    {
        return new Dictionary<string, object>()
        {
            {"id", Id},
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

    /// <summary>
    /// A null string leaves the object unchanged.
    /// </summary>
    public void Deserialize(string json)
    {
        if (json != null)
        {
            ParseObject(MiniJSON.Json.Deserialize(json) as Dictionary<string, object>);
        }
    }
}
