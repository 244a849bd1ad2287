/*
 * Magic rows are read from string-keyed dictionaries and written back to them. Both constructors
 * and both Deserialize overloads fill the properties through ParseObject. Serialize writes ToDict
 * as JSON text with MiniJSON, so the keys read and written are the same.
 */
using System.Collections.Generic;

/// <summary>
/// Magic master data: EffectTime in minutes, GenSouvenirNum souvenirs made at once, and the factors
/// on points, creature size and speed (0 means no change). TskumonSizeFactor keeps its spelling;
/// its key is "tsukumon_size_factor". SubType is the tier of magic card that draws it.
/// </summary>
public class Magic : JsonSerializer, JsonDeserializer
{
    public Magic()
    {
    }

    /// <summary>
    /// The empty constructor leaves every property at its type's default; this one fills them from
    /// the row at once.
    /// </summary>
    public Magic(Dictionary<string, object> dict)
    {
        ParseObject(dict);
    }

    public int Id { get; set; }
    public SubItemType SubType { get; set; }
    public string Description { get; set; }
    public int EffectTime { get; set; }
    public int GenSouvenirNum { get; set; }
    public float PointReceiveFactor { get; set; }
    public float TskumonSizeFactor { get; set; }
    public float TsukumonSpeedFactor { get; set; }

    public void ParseObject(Dictionary<string, object> dict)
    {
        Id = Parser.GetInt(dict, "id");
        // The tier arrives as a string and is matched against SubItemType by member name.
        SubType = Parser.ParseEnum<SubItemType>(Parser.GetString(dict, "sub_type"));
        Description = Parser.GetString(dict, "description");
        EffectTime = Parser.GetInt(dict, "effect_time");
        GenSouvenirNum = Parser.GetInt(dict, "gen_souvenir_num");
        PointReceiveFactor = Parser.GetFloat(dict, "point_receive_factor");
        TskumonSizeFactor = Parser.GetFloat(dict, "tsukumon_size_factor");
        TsukumonSpeedFactor = Parser.GetFloat(dict, "tsukumon_speed_factor");
    }

    public Dictionary<string, object> ToDict()
    {
        return new Dictionary<string, object>()
        {
            {"id", Id},
            {"sub_type", SubType},
            {"description", Description},
            {"effect_time", EffectTime},
            {"gen_souvenir_num", GenSouvenirNum},
            {"point_receive_factor", PointReceiveFactor},
            {"tsukumon_size_factor", TskumonSizeFactor},
            {"tsukumon_speed_factor", TsukumonSpeedFactor},
        };
    }

    /// <summary>
    /// The int Id is widened to long.
    /// </summary>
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
    /// A null string leaves every property as it was. JSON whose top level is not an object reaches
    /// ParseObject as a null dictionary.
    /// </summary>
    public void Deserialize(string json)
    {
        if (json != null)
        {
            ParseObject(MiniJSON.Json.Deserialize(json) as Dictionary<string, object>);
        }
    }
}
