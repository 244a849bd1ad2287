using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Key-value tables (id, value) in the game's database, over SqliteCommands: PREF holds named
/// settings, RESOURCE is the same table that ResourceCrud and CRUD&lt;Resource&gt; use. Errors are
/// logged by SqliteCommands and not thrown.
/// </summary>
public class StorageManager
{
	public const string PREF_TABLE_NAME = "PREF";
	public const string RESOURCE_TABLE_NAME = SqliteCommands.TABLE_RESOURCE_NAME;
	public const string RESOURCE_FILE_TABLE_NAME = "RESOURCE_FILE";

	// Keys of the PREF table.
	public const string RECEIPT_ID = SqliteCommands.RECEIPT_ID;
	public const string LAST_UPDATE_MASTER_DATA = "last_update_master_data";
	public const string LAST_SYNC_TIME = "last_sync_time";
	public const string AKKO_VIEWED_ID_LIST = "akko_viewed_id_list";
	public const string UPDATE_DATE = "update_date";
	public const string PR_REWARD = "pr_reward";
	public const string VERSION_SERVER_DATA = "version_server_data";
	public const string VENDOR_ID = "vendor_id";
	public const string LAST_PUBLISH_ID = "last_publish_id";
	public const string FACEBOOK_TOKEN = "facebook_token";
	public const string EXPIRED_TIME = "expired_time";
	public const string AKKO21 = "akko21";
	private const string DATA_VERSION = "data_version";

	public static SqliteDatabaseEncrypted SqlDB()
	{
		return SqliteCommands.SqlDB();
	}

	public static void InsertResource(string table, string id, string content)
	{
		SqliteCommands.InsertDB(table, id, content);
	}

	/// <summary>
	/// An empty string means no row (or a failed read).
	/// </summary>
	public static string GetResourceContentString(string table, string id)
	{
		return SqliteCommands.GetData(table, id);
	}

	public static void DeleteResource(string table, string id)
	{
		SqliteCommands.Delete(table, id);
	}

	/// <summary>
	/// Null when the read fails.
	/// </summary>
	public static List<string> GetAllResourcesString(string table)
	{
		return SqliteCommands.GetAllData(table);
	}

	/// <summary>
	/// Every row keyed by its numeric id; empty when the read fails.
	/// </summary>
	public static Dictionary<long, string> GetAllResourcesStringDict(string table)
	{
		Dictionary<long, string> ret = new Dictionary<long, string>();
		try
		{
			DataTable dt = SqlDB().ExecuteQuery(string.Format("SELECT * FROM {0};", table));
			foreach (DataRow row in dt.Rows)
			{
				ret[long.Parse((string)row["id"])] = (string)row["value"];
			}
		}
		catch (Exception ex)
		{
			Logger.d(ex.ToString());
		}
		return ret;
	}

	public static void DeleteDataFromDisk(string path)
	{
		if (File.Exists(path))
		{
			File.Delete(path);
		}
	}

	public static string GetPersistentPath()
	{
		return Application.persistentDataPath;
	}

	/// <summary>
	/// The segment key of master data stored so far; 0 before the first sync.
	/// </summary>
	public static long GetDataVersion()
	{
		long version;
		return long.TryParse(GetResourceContentString(PREF_TABLE_NAME, DATA_VERSION), out version) ? version : 0;
	}

	public static void SetDataVersion(long version)
	{
		InsertResource(PREF_TABLE_NAME, DATA_VERSION, version.ToString());
	}

	/// <summary>
	/// Stores a master row from the server through its CRUD: UPDATE writes the row built from data,
	/// DELETE removes the row with data's "id".
	/// </summary>
	public static void DoAction<T>(ActionTypeEnum action, Dictionary<string, object> data) where T : class, JsonSerializer, JsonDeserializer, new()
	{
		CRUD<T> crud = CRUDFactory.GetCRUDByModel<T>();
		if (action == ActionTypeEnum.DELETE)
		{
			crud.Delete(Parser.GetLong(data, "id"));
		}
		else
		{
			T t = new T();
			t.Deserialize(data);
			crud.Insert(t);
		}
	}
}
