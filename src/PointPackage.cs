/*
 * Shop package rows parsed from server JSON and written back to it; the constructors and both
 * Deserialize overloads all go through ParseObject, and Serialize goes through ToDict, whose keys
 * match the ones ParseObject reads.
 */
using System.Collections.Generic;

/// <summary>
/// Point package sold in the shop: PackageId is the store product id, PointNumber the points it gives,
/// Type the store's platform.
/// </summary>
public class PointPackage : JsonSerializer, JsonDeserializer
{
    public PointPackage()
    {
    }

    public PointPackage(Dictionary<string, object> dict)
    {
        ParseObject(dict);
    }

    public int Id { get; set; }
    public string PackageId { get; set; }
    public string PackageName { get; set; }
    public int PointNumber { get; set; }
    public int Price { get; set; }
    public PointPackageType Type { get; set; }

    public void ParseObject(Dictionary<string, object> dict)
    {
        Id = Parser.GetInt(dict, "id");
        PackageId = Parser.GetString(dict, "package_id");
        PackageName = Parser.GetString(dict, "package_name");
        PointNumber = Parser.GetInt(dict, "point_number");
        Price = Parser.GetInt(dict, "price");
        // The type comes as text and is matched by name regardless of case; a missing or unknown
        // name gives the enum's default value rather than an error.
        Type = Parser.ParseEnum<PointPackageType>(Parser.GetString(dict, "type"));
    }

    public Dictionary<string, object> ToDict()
    {
        return new Dictionary<string, object>()
        {
            {"id", Id},
            {"package_id", PackageId},
            {"package_name", PackageName},
            {"point_number", PointNumber},
            {"price", Price},
            {"type", Type},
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
        // Null text changes nothing; JSON that is not an object gives a null dictionary, so every
        // field falls to 0, null or the enum default.
        if (json != null)
        {
            ParseObject(MiniJSON.Json.Deserialize(json) as Dictionary<string, object>);
        }
    }
}
