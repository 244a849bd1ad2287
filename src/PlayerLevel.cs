using System.Collections.Generic;

/// <summary>
/// Level master data: Id is the level, LvupPoint the points needed to reach it and MaxTsukumonNum how
/// many creatures a room holds at once at this level.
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
    public int MaxTsukumonNum { get; set; }

    public void ParseObject(Dictionary<string, object> dict)
    {
        Id = Parser.GetInt(dict, "id");
        LvupPoint = Parser.GetInt(dict, "lvup_point");
        MaxTsukumonNum = Parser.GetInt(dict, "max_tsukumon_num");
    }

    public Dictionary<string, object> ToDict()
    {
        return new Dictionary<string, object>()
        {
            {"id", Id},
            {"lvup_point", LvupPoint},
            {"max_tsukumon_num", MaxTsukumonNum},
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
