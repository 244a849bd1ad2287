using System;
using System.Collections.Generic;

/// <summary>
/// One change to the player's data, queued in USER_DATA_CHANGE until SyncDataManager uploads it:
/// an OVERWRITE carries the model's ToDict, a DELETE only the model's id. Each change gets its own
/// Id, rising with the clock, so queued rows never overwrite each other and a later change has a
/// larger Id.
/// </summary>
public class UserDataChange : JsonSerializer
{
    private static long lastId;

    public UserDataChange()
    {
        long now = DateTime.UtcNow.Ticks;
        lastId = now > lastId ? now : lastId + 1;
        Id = lastId;
    }

    public long Id { get; set; }
    public DataTypeAction Action { get; set; }
    public string ModelType { get; set; }
    public string ModelId { get; set; }
    public Dictionary<string, object> Data { get; set; }

    public void AppendOverwrite(UserModel model)
    {
        Action = DataTypeAction.OVERWRITE;
        ModelType = model.GetType().ToString();
        ModelId = model.GetId().ToString();
        Data = model.ToDict();
    }

    public void AppendDelete(string id, string modelTypeName)
    {
        Action = DataTypeAction.DELETE;
        ModelType = modelTypeName;
        ModelId = id;
        Data = null;
    }

    public void ParseObject(Dictionary<string, object> dict)
    {
        Id = Parser.GetLong(dict, "id");
        Action = Parser.ParseEnum<DataTypeAction>(Parser.GetString(dict, "action"));
        ModelType = Parser.GetString(dict, "model_type");
        ModelId = Parser.GetString(dict, "model_id");
        Data = Parser.GetDict(dict, "data");
    }

    public Dictionary<string, object> ToDict()
    {
        return new Dictionary<string, object>()
        {
            {"id", Id},
            {"action", Action},
            {"model_type", ModelType},
            {"model_id", ModelId},
            {"data", Data},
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
