/*
 * Static helpers that store records as text in two-column tables, an id and a value, by building
 * SQL strings and running them on one shared SqliteDatabaseEncrypted opened on the file
 * "database". Ids and contents go inside quoted literals after FormatString doubles their quotes;
 * table names go in unquoted. Failures are caught inside each method: GetData then returns empty
 * text, GetAllData returns null, and writes leave the table unchanged.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// SQLite 데이터 베이스에 데이터 저장
/// </summary>
public class SqliteCommands : MonoBehaviour
{
    public const string TABLE_USER_INFO = "USER_INFO";
    public const string TABLE_ITEM = "ITEM";
    public const string TABLE_USER_DATA_CHANGE = "USER_DATA_CHANGE";
    public const string TABLE_BUYCOIN_RECEIPT = "BUY_COIN_DATA";    
    public const string TABLE_USER_ITEM = "USER_ITEM";
    public const string TABLE_PLAYER_LEVEL = "PLAYER_LEVEL";
    public const string TABLE_TSUKUMON = "TSUKUMON";
    public const string TABLE_USER_TSUKUMON = "USER_TSUKUMON";
    public const string TABLE_SOUVENIR = "SOUVENIR";
    public const string TABLE_USER_SOUVENIR = "USER_SOUVENIR";
    public const string TABLE_MAGIC = "MAGIC";
    public const string TABLE_ROOM_COUNTER = "ROOM_COUNTER";
    public const string TABLE_NEWS = "NEWS";
    public const string TABLE_USER_NEWS = "USER_NEWS";
    public const string TABLE_RESOURCE_NAME = "RESOURCE";
    public const string TABLE_ALBUM_ITEM = "ALBUM_ITEM";
    public const string TABLE_SERIAL_CODE_REWARD = "SERIAL_CODE_REWARD";

    public const string TABLE_POINT_PACKAGE = "POINT_PACKAGE";
    public const string TABLE_BANNER = "BANNER";
    public const string TABLE_BANNER_ITEM = "BANNER_ITEM";

    public const string RECEIPT_ID = "receipt";


    /// <summary>
    /// Created on the first SqlDB call and shared by every method here.
    /// </summary>
    static private SqliteDatabaseEncrypted sqlDBInsert;
    static private SqliteDatabaseEncrypted sqlDBReplace;

    /// <summary>
    /// The first call may copy the database file into place; see the SqliteDatabaseEncrypted
    /// constructor.
    /// </summary>
    public static SqliteDatabaseEncrypted SqlDB()
    {
        if (sqlDBInsert == null)
        {
            sqlDBInsert = new SqliteDatabaseEncrypted("database");
        }
        return sqlDBInsert;
    }

    public static void InsertDB(string table, string id, string content)
    {
        try
        {
            // An empty result covers no row, a row whose value is empty text, and a failed lookup;
            // all three take the INSERT branch.
            string existing = GetData(table, id);
            if (String.IsNullOrEmpty(existing))
            {
                // Positional VALUES assumes the table's columns are id then value, the names that
                // UPDATE and GetData use.
                string insert = string.Format("INSERT INTO {0} VALUES('{1}','{2}');",
                     table, FormatString(id), FormatString(content));
                SqlDB().ExecuteNonQuery(insert);
            }
            else
            {
                string update = string.Format("UPDATE {0} SET {1}='{2}' WHERE {3}='{4}';",
                    table, "value", FormatString(content), "id", FormatString(id));
                SqlDB().ExecuteNonQuery(update);
            }
        }
        catch (Exception ex)
        {
            UnityEngine.Debug.LogError(ex.ToString());
        }
    }

    /// <summary>
    /// Exceptions are swallowed here without logging.
    /// </summary>
    public static void ReplaceDB(string table, string id, string content)
    {
        try
        {
            string insert = string.Format("INSERT OR REPLACE INTO {0} VALUES('{1}','{2}');",
                     table, FormatString(id), FormatString(content));
            SqlDB().ExecuteNonQuery(insert);
        }
        catch (Exception)
        {
        }
    }


    public static void Delete(string table, string id)
    {
        try
        {
            string delete = string.Format("DELETE FROM {0} WHERE {1}='{2}';",
                      table, "id", FormatString(id));
            SqlDB().ExecuteNonQuery(delete);
        }
        catch (Exception ex)
        {
            Logger.d(ex.ToString());
        }
    }

    public static void DeleteAll(string table)
    {
        try
        {
            string delete = string.Format("DELETE FROM {0};",
                      table);
            SqlDB().ExecuteNonQuery(delete);
        }
        catch (Exception ex)
        {
            Logger.d(ex.ToString());
        }
    }

    /// <summary>
    /// Doubling a quote is how SQL escapes it inside a quoted literal, so it's becomes it''s; null
    /// becomes empty text.
    /// </summary>
    protected static string FormatString(string input)
    {
        if (input == null)
        {
            return string.Empty;
        }

        return (input.Replace("'", "''"));
    }

    public static string GetData(string table, string id)
    {
        try
        {
            string ask = string.Format("SELECT * FROM {0} WHERE {1}='{2}';",
                table, "id", FormatString(id));
            DataTable dt = SqlDB().ExecuteQuery(ask);
            if (dt.Rows.Count > 0)
            {
                // The cast throws when the stored value is not text, since an integer comes back
                // as long. A null table, returned when no database file was put in place, makes
                // dt.Rows throw. Both end in the catch and return empty text.
                return (String)(dt[0]["value"]);
            }
            else
            {
                return string.Empty;
            }
        }
        catch (Exception ex)
        {
            UnityEngine.Debug.LogError(ex.ToString());
            return string.Empty;
        }
    }

    public static List<string> GetAllData(string table)
    {
        try
        {
            string ask = string.Format("SELECT * FROM {0};", table);
            DataTable dt = SqlDB().ExecuteQuery(ask);
            List<string> ret = new List<string>();
            for (int i = 0; i < dt.Rows.Count; ++i)
            {
                string content = (String)(dt[i]["value"]);
                ret.Add(content);
            }
            return ret;
        }
        catch (Exception ex)
        {
            Logger.d(ex.ToString());
            // null rather than an empty list marks a failure; CRUD.SetTableName uses this to
            // decide whether its load finished.
            return null;
        }
    }
}
