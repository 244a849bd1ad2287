/*
 * News rows parsed from server JSON and written back through MiniJSON; the constructors and both
 * Deserialize overloads end in ParseObject, and ToDict writes the same keys it reads.
 */
using System.Collections.Generic;

/// <summary>
/// News master data.
/// </summary>
public class News : JsonSerializer, JsonDeserializer
{
    public News()
    {
    }

    public News(Dictionary<string, object> dict)
    {
        ParseObject(dict);
    }

    public int Id { get; set; }
    public string Title { get; set; }

    public void ParseObject(Dictionary<string, object> dict)
    {
        Id = Parser.GetInt(dict, "id");
        // A missing title stays null, not an empty string.
        Title = Parser.GetString(dict, "title");
    }

    public Dictionary<string, object> ToDict()
    {
        return new Dictionary<string, object>()
        {
            {"id", Id},
            {"title", Title},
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
        // Null text leaves the item unchanged.
        if (json != null)
        {
            // Text that is not a JSON object gives a null dictionary, which Parser reads as Id 0
            // and a null Title.
            ParseObject(MiniJSON.Json.Deserialize(json) as Dictionary<string, object>);
        }
    }
}
