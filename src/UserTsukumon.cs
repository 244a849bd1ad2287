/*
 * Holds one caught creature's record and turns it into a dictionary or MiniJSON text and back.
 * ToDict writes the same four keys ParseObject reads, so Serialize followed by Deserialize gives
 * back the same values.
 */
using System.Collections.Generic;

/// <summary>
/// A creature the player has caught, by the creature's Id.
/// </summary>
public class UserTsukumon : UserModel
{
    public UserTsukumon()
    {
    }

    public UserTsukumon(Dictionary<string, object> dict)
    {
        ParseObject(dict);
    }

    /// <summary>
    /// Made from a creature Id alone, the record starts with HuntedTimes 0, IsNew false and
    /// ShowInCollection false, the defaults of int and bool.
    /// </summary>
    public UserTsukumon(int tsukumonId)
    {
        Id = tsukumonId;
    }

    public int Id { get; set; }
    public int HuntedTimes { get; set; }
    public bool IsNew { get; set; }
    public bool ShowInCollection { get; set; }

    public void ParseObject(Dictionary<string, object> dict)
    {
        Id = Parser.GetInt(dict, "id");
        HuntedTimes = Parser.GetInt(dict, "hunted_times");
        IsNew = Parser.GetBool(dict, "is_new");
        ShowInCollection = Parser.GetBool(dict, "show_in_collection");
    }

    public Dictionary<string, object> ToDict()
    {
        return new Dictionary<string, object>()
        {
            {"id", Id},
            {"hunted_times", HuntedTimes},
            {"is_new", IsNew},
            {"show_in_collection", ShowInCollection},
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

    public void Deserialize(string json)
    {
        // Null text leaves every field as it was.
        if (json != null)
        {
            ParseObject(MiniJSON.Json.Deserialize(json) as Dictionary<string, object>);
        }
    }
}
