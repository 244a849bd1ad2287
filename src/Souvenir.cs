/*
 * Souvenir rows parsed from server JSON and stored back as JSON: every entry point ends in
 * ParseObject, and ToDict writes the keys it reads, so the two must change together.
 */
using System.Collections.Generic;

/// <summary>
/// Souvenir master data: ConditionNum is how many catches of its creature unlock it; it spawns in
/// room Room.
/// </summary>
public class Souvenir : JsonSerializer, JsonDeserializer
{
    public Souvenir()
    {
    }

    public Souvenir(Dictionary<string, object> dict)
    {
        ParseObject(dict);
    }

    public int Id { get; set; }
    public string Name { get; set; }
    public int ConditionNum { get; set; }
    public int ResourceId { get; set; }
    public RoomType Room { get; set; }

    public void ParseObject(Dictionary<string, object> dict)
    {
        Id = Parser.GetInt(dict, "id");
        Name = Parser.GetString(dict, "name");
        // A missing condition_num gives 0, which SouvenirService counts as no catches needed.
        ConditionNum = Parser.GetInt(dict, "condition_num");
        ResourceId = Parser.GetInt(dict, "resource_id");
        // The room name is matched without regard to case; a missing or unknown one gives
        // RoomType's default, so the souvenir counts as that room's.
        Room = Parser.ParseEnum<RoomType>(Parser.GetString(dict, "room"));
    }

    public Dictionary<string, object> ToDict()
    {
        return new Dictionary<string, object>()
        {
            {"id", Id},
            {"name", Name},
            {"condition_num", ConditionNum},
            {"resource_id", ResourceId},
            {"room", Room},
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
        if (json != null)
        {
            ParseObject(MiniJSON.Json.Deserialize(json) as Dictionary<string, object>);
        }
    }
}
