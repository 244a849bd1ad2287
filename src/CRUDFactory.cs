/*
 * Builds one CRUD instance per model type on first use and hands them out by key. Every getter
 * runs Init first, which constructs each repository and calls its SetTableName, so the first
 * lookup reads every listed table into memory. regist files each instance under three keys: its
 * table name, "TYPE_" plus the model's full type name, and "IMPL_" plus the repository's own
 * runtime type name. An unknown key throws KeyNotFoundException from the dictionary indexer.
 */
using System;
using System.Collections.Generic;

public class CRUDFactory
{
    private static Dictionary<string, object> dic = new Dictionary<string, object>();

    private static bool hasInitialized = false;

    private static List<object> listAppDataTable = new List<object>();


    /// <summary>
    /// name is a table name such as SqliteCommands.TABLE_ITEM.
    /// </summary>
    public static object GetCRUD(String name)
    {
        Init();
        return dic[name];
    }
    /// <summary>
    /// name must match typeof(T).ToString(), which includes any namespace.
    /// </summary>
    public static object GetCRUDByModelName(String name)
    {
        Init();
        return dic["TYPE_" + name];
    }
    public static CRUD<T> GetCRUDByModel<T>() where T : class, JsonSerializer, new()
    {
        Init();
        return ((CRUD<T>)dic["TYPE_" + typeof(T).ToString()]);
    }

    /// <summary>
    /// T is the repository class itself; for example, GetCRUDByType&lt;ItemCrud&gt;() with no
    /// namespace reads "IMPL_ItemCrud". This works because SetTableName returns the same instance
    /// whose runtime type regist records.
    /// </summary>
    public static T GetCRUDByType<T>() where T : class
    {
        Init();
        return (T)dic["IMPL_" + typeof(T).ToString()];
    }

    public static void Init()
    {
        if (!hasInitialized)
        {
            regist<UserInfo>(new UserInfoCrud().SetTableName(SqliteCommands.TABLE_USER_INFO));
            regist<PlayerLevel>(new UserLevelCrud().SetTableName(SqliteCommands.TABLE_PLAYER_LEVEL));
            regist<Tsukumon>(new TsukumonCrud().SetTableName(SqliteCommands.TABLE_TSUKUMON));
            regist<UserTsukumon>(new UserTsukumonCrud().SetTableName(SqliteCommands.TABLE_USER_TSUKUMON));
            regist<Souvenir>(new SouvenirCrud().SetTableName(SqliteCommands.TABLE_SOUVENIR));
            regist<UserSouvenir>(new UserSouvenirCurd().SetTableName(SqliteCommands.TABLE_USER_SOUVENIR));
            regist<Item>(new ItemCrud().SetTableName(SqliteCommands.TABLE_ITEM));
            regist<Magic>(new MagicCrud().SetTableName(SqliteCommands.TABLE_MAGIC));
            regist<UserItem>(new UserItemCrud().SetTableName(SqliteCommands.TABLE_USER_ITEM));
            regist<UserDataChange>(new UserDataChangeCrud().SetTableName(SqliteCommands.TABLE_USER_DATA_CHANGE));
            regist<RoomCounter>(new RoomCounterCrud().SetTableName(SqliteCommands.TABLE_ROOM_COUNTER));
            regist<News>(new NewsCrud().SetTableName(SqliteCommands.TABLE_NEWS));
            regist<UserNews>(new UserNewsCrud().SetTableName(SqliteCommands.TABLE_USER_NEWS));
            regist<Resource>(new ResourceCrud().SetTableName(SqliteCommands.TABLE_RESOURCE_NAME));
            regist<AlbumItem>(new AlbumItemCrud().SetTableName(SqliteCommands.TABLE_ALBUM_ITEM));
            regist<SerialCodeReward>(new SerialCodeRewardCrud().SetTableName(SqliteCommands.TABLE_SERIAL_CODE_REWARD));

            regist<PointPackage>(new PointPackageCrud().SetTableName(SqliteCommands.TABLE_POINT_PACKAGE));
            regist<Banner>(new BannerCrud().SetTableName(SqliteCommands.TABLE_BANNER));
            regist<BannerItem>(new BannerItemCrud().SetTableName(SqliteCommands.TABLE_BANNER_ITEM));

            // Set only after every registration succeeds. A repeated table name or type makes
            // Dictionary.Add throw above and leaves the flag false, so the next call retries and
            // throws on the keys already added.
            hasInitialized = true;
        }
    }

    private static void regist<T>(GotTableName crudImplement) where T : class, JsonSerializer
    {
        dic.Add(crudImplement.GetTableName(), crudImplement);
        dic.Add("TYPE_" + typeof(T).ToString(), crudImplement);
        dic.Add("IMPL_" + crudImplement.GetType().ToString(), crudImplement);
    }
}
