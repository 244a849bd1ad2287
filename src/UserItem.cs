/*
 * Holds one item record and turns it into a dictionary or MiniJSON text and back. ToDict writes
 * the same three keys that ParseObject reads, so Serialize followed by Deserialize gives back the
 * same Id, uses left and last use time.
 */
using System.Collections.Generic;

/// <summary>
/// The player's item, by the item's Id, with the uses left today and the time (Java timestamp) of its
/// last use.
/// </summary>
public class UserItem : UserModel
{
    public UserItem()
    {
    }

    public UserItem(Dictionary<string, object> dict)
    {
        ParseObject(dict);
    }

    public int Id { get; set; }
    public int RemainUseTimes { get; set; }
    /// <summary>
    /// A long, because a Java timestamp counts milliseconds and soon outgrows an int.
    /// </summary>
    public long LastUseTime { get; set; }

    public void ParseObject(Dictionary<string, object> dict)
    {
        Id = Parser.GetInt(dict, "id");
        RemainUseTimes = Parser.GetInt(dict, "remain_use_times");
        LastUseTime = Parser.GetLong(dict, "last_use_time");
    }

    public Dictionary<string, object> ToDict()
    {
        return new Dictionary<string, object>()
        {
            {"id", Id},
            {"remain_use_times", RemainUseTimes},
            {"last_use_time", LastUseTime},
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
        // A null string leaves every field as it was.
        if (json != null)
        {
            ParseObject(MiniJSON.Json.Deserialize(json) as Dictionary<string, object>);
        }
    }
}
