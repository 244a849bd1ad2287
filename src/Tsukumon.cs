/*
 * Maps one creature master row between a string-keyed dictionary and its properties: ParseObject
 * reads each key into its property, ToDict writes the same keys back, and Serialize and
 * Deserialize wrap those two in MiniJSON text. The dictionary constructor and both Deserialize
 * overloads end in ParseObject, so a renamed key has to be changed in ParseObject and ToDict
 * together.
 */
using System.Collections.Generic;

/// <summary>
/// Creature master data. Catching it gives Point; catching it often enough unlocks the souvenir
/// UnlockSouvenirId. It is met from player level Level on, in room Room. The property keeps its
/// spelling Desciption; its key is "description".
/// </summary>
public class Tsukumon : JsonSerializer, JsonDeserializer
{
    public Tsukumon()
    {
    }

    public Tsukumon(Dictionary<string, object> dict)
    {
        ParseObject(dict);
    }

    public int Id { get; set; }
    public string Name { get; set; }
    public string Desciption { get; set; }
    public int Point { get; set; }
    public int ResourceId { get; set; }
    public int UnlockSouvenirId { get; set; }
    public int Level { get; set; }
    public RoomType Room { get; set; }

    public void ParseObject(Dictionary<string, object> dict)
    {
        Id = Parser.GetInt(dict, "id");
        Name = Parser.GetString(dict, "name");
        Desciption = Parser.GetString(dict, "description");
        Point = Parser.GetInt(dict, "point");
        ResourceId = Parser.GetInt(dict, "resource_id");
        UnlockSouvenirId = Parser.GetInt(dict, "unlock_souvenir_id");
        Level = Parser.GetInt(dict, "level");
        // The room arrives as a string and becomes the enum by name through Parser.ParseEnum.
        Room = Parser.ParseEnum<RoomType>(Parser.GetString(dict, "room"));
    }

    public Dictionary<string, object> ToDict()
    {
        return new Dictionary<string, object>()
        {
            {"id", Id},
            {"name", Name},
            {"description", Desciption},
            {"point", Point},
            {"resource_id", ResourceId},
            {"unlock_souvenir_id", UnlockSouvenirId},
            {"level", Level},
            {"room", Room},
        };
    }

    /// <summary>
    /// The int Id is widened to long here.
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
    /// A null string leaves every property as it was.
    /// </summary>
    public void Deserialize(string json)
    {
        if (json != null)
        {
            ParseObject(MiniJSON.Json.Deserialize(json) as Dictionary<string, object>);
        }
    }
}
