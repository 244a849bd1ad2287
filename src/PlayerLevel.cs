using System.Collections.Generic;

/// <summary>
/// Level master data: Id is the level and LvupPoint the points needed to reach it.
/// </summary>
public class PlayerLevel : JsonSerializer, JsonDeserializer
{
    public PlayerLevel()
    {
    }

    public PlayerLevel(Dictionary<string, object> dict)
    {
        ParseObject(dict);
    }

    public int Id { get; set; }
    public int LvupPoint { get; set; }

    public void ParseObject(Dictionary<string, object> dict)
    {
        Id = Parser.GetInt(dict, "id");
        LvupPoint = Parser.GetInt(dict, "lvup_point");
    }

    public Dictionary<string, object> ToDict()
    {
        return new Dictionary<string, object>()
        {
            {"id", Id},
            {"lvup_point", LvupPoint},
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
