/*
 * Holds the player's state of one news item and turns it into a dictionary or MiniJSON text and
 * back, with ToDict writing the same keys ParseObject reads.
 */
using System.Collections.Generic;

/// <summary>
/// The player's state of one news item, by the news Id: new until viewed.
/// </summary>
public class UserNews : UserModel
{
    public UserNews()
    {
    }

    public UserNews(Dictionary<string, object> dict)
    {
        ParseObject(dict);
    }

    /// <summary>
    /// Made from a news Id alone, the record starts as new; the parameterless constructor leaves
    /// IsNew false until it is parsed.
    /// </summary>
    public UserNews(int newsId)
    {
        Id = newsId;
        IsNew = true;
    }

    public int Id { get; set; }
    public bool IsNew { get; set; }

    public void ParseObject(Dictionary<string, object> dict)
    {
        Id = Parser.GetInt(dict, "id");
        IsNew = Parser.GetBool(dict, "is_new");
    }

    public Dictionary<string, object> ToDict()
    {
        return new Dictionary<string, object>()
        {
            {"id", Id},
            {"is_new", IsNew},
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
        // Null text leaves the fields unchanged.
        if (json != null)
        {
            ParseObject(MiniJSON.Json.Deserialize(json) as Dictionary<string, object>);
        }
    }
}
