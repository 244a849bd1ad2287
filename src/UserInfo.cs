/*
 * Holds the player's single record and converts it both ways between properties and a string-keyed
 * dictionary: ParseObject reads the snake_case keys and ToDict writes the same keys back, while
 * Serialize and Deserialize wrap them in MiniJSON text. Other code reads and saves it through
 * UserInfoService. TimeManager compares LastFeverTime with the clock, writes RemainFestivalTime
 * and clears IsBoughtFestival when a festival ends. TsukumonService treats the ids in
 * LastUnlockedTsukumon as unlocked whatever their Level.
 */
using System.Collections.Generic;

/// <summary>
/// The player: one row, so GetId is always 1. Times are Java timestamps (milliseconds).
/// </summary>
public class UserInfo : UserModel
{
    public UserInfo()
    {
    }

    public UserInfo(Dictionary<string, object> dict)
    {
        ParseObject(dict);
    }

    public string UserID { get; set; }
    public int Level { get; set; }
    public int Point { get; set; }
    public int AlbumPage { get; set; }
    /// <summary>
    /// TimeManager divides the gap from now by 1000f: with an interval of 600 and a factor of 1, a
    /// fever is due once now minus this is 600000 ms or more.
    /// </summary>
    public long LastFeverTime { get; set; }
    public long LastTimeBuyFestival { get; set; }
    /// <summary>
    /// TsukumonService calls Contains on this list directly, so it is expected to be non-null
    /// whenever creatures are listed.
    /// </summary>
    public List<int> LastUnlockedTsukumon { get; set; }
    /// <summary>
    /// Whole seconds. StartFestival resumes from it when it is above 0, so a saved 37 gives a 37 s
    /// festival; at 0 the festival takes UserInfoService.FESTIVAL_TIME.
    /// </summary>
    public int RemainFestivalTime { get; set; }
    public bool IsBoughtFestival { get; set; }
    public int MagicId { get; set; }
    public bool UseRadar { get; set; }
    public SubItemType RadarType { get; set; }

    public void ParseObject(Dictionary<string, object> dict)
    {
        UserID = Parser.GetString(dict, "user_id");
        Level = Parser.GetInt(dict, "level");
        Point = Parser.GetInt(dict, "point");
        AlbumPage = Parser.GetInt(dict, "album_page");
        LastFeverTime = Parser.GetLong(dict, "last_fever_time");
        LastTimeBuyFestival = Parser.GetLong(dict, "last_time_buy_festival");
        LastUnlockedTsukumon = Parser.GetListInt(dict, "last_unlocked_tsukumon");
        RemainFestivalTime = Parser.GetInt(dict, "remain_festival_time");
        IsBoughtFestival = Parser.GetBool(dict, "is_bought_festival");
        MagicId = Parser.GetInt(dict, "magic_id");
        UseRadar = Parser.GetBool(dict, "use_radar");
        RadarType = Parser.ParseEnum<SubItemType>(Parser.GetString(dict, "radar_type"));
    }

    public Dictionary<string, object> ToDict()
    {
        return new Dictionary<string, object>()
        {
            {"user_id", UserID},
            {"level", Level},
            {"point", Point},
            {"album_page", AlbumPage},
            {"last_fever_time", LastFeverTime},
            {"last_time_buy_festival", LastTimeBuyFestival},
            {"last_unlocked_tsukumon", LastUnlockedTsukumon},
            {"remain_festival_time", RemainFestivalTime},
            {"is_bought_festival", IsBoughtFestival},
            {"magic_id", MagicId},
            {"use_radar", UseRadar},
            {"radar_type", RadarType},
        };
    }

    public long GetId()
    {
        return 1;
    }

    public string Serialize()
    {
        return MiniJSON.Json.Serialize(ToDict());
    }

    public void Deserialize(string json)
    {
        if (json != null)
        {
            ParseObject(MiniJSON.Json.Deserialize(json) as Dictionary<string, object>);
        }
    }
}
