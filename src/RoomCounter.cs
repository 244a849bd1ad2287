/*
 * Converts a room counter to and from the server and storage forms: ParseObject reads the
 * snake_case keys that ToDict writes, and Serialize and Deserialize wrap those dictionaries in
 * MiniJSON text. TimeManager keeps one counter per room, changes it every frame and saves it
 * through its CRUD.
 */
using System.Collections.Generic;

/// <summary>
/// The spawn counter of one room: how many creatures are out, the seconds to the next spawn
/// and whether the -10 s skip is still allowed.
/// </summary>
public class RoomCounter : UserModel
{
    public RoomCounter()
    {
    }

    public RoomCounter(Dictionary<string, object> dict)
    {
        ParseObject(dict);
    }

    public int Id { get; set; }
    public RoomType Room { get; set; }
    public bool CanMinus10s { get; set; }
    /// <summary>
    /// Souvenirs waiting for this room to load; TimeManager.FillRoom places them and resets this to
    /// 0.
    /// </summary>
    public int CurrentSouNum { get; set; }
    public int CurrentTsuNum { get; set; }
    /// <summary>
    /// Seconds left before the next creature; when it reaches 0, TimeManager restarts it at 60, or
    /// at 5 in the festival.
    /// </summary>
    public float CurrentTsuTime { get; set; }
    /// <summary>
    /// The countdown stops while CurrentTsuNum is at this cap.
    /// </summary>
    public int MaxTsuSpawnNum { get; set; }

    public void ParseObject(Dictionary<string, object> dict)
    {
        // TimeManager.AddCounter sets this to the room's number.
        Id = Parser.GetInt(dict, "id");
        Room = Parser.ParseEnum<RoomType>(Parser.GetString(dict, "room"));
        CanMinus10s = Parser.GetBool(dict, "can_minus10s");
        CurrentSouNum = Parser.GetInt(dict, "current_sou_num");
        CurrentTsuNum = Parser.GetInt(dict, "current_tsu_num");
        CurrentTsuTime = Parser.GetFloat(dict, "current_tsu_time");
        MaxTsuSpawnNum = Parser.GetInt(dict, "max_tsu_spawn_num");
    }

    public Dictionary<string, object> ToDict()
    {
        return new Dictionary<string, object>()
        {
            {"id", Id},
            {"room", Room},
            {"can_minus10s", CanMinus10s},
            {"current_sou_num", CurrentSouNum},
            {"current_tsu_num", CurrentTsuNum},
            {"current_tsu_time", CurrentTsuTime},
            {"max_tsu_spawn_num", MaxTsuSpawnNum},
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
