/*
 * Keeps an in-memory cache of records, keyed by the string form of each id, in front of one SQLite
 * table reached through SqliteCommands, where each record is stored as the text its Serialize
 * returns. Reads try the cache first and fall back to a single-row query that deserializes into a
 * new T and caches it. Writes go to both the table and the cache, and most of them raise onChange.
 * SetTableName has to run first, since it sets the table every query uses and bulk-loads its rows.
 */
using System.Collections.Generic;

public delegate void CRUDOnChange(object value);

public class CRUD<T> : GotTableName where T : class, JsonSerializer, new()
{
    private string ALL = "ALL";

    /// <summary>
    /// Every write removes any entry for the id before adding, because Dictionary.Add throws on a
    /// duplicate key.
    /// </summary>
    protected Dictionary<string, T> dict = new Dictionary<string, T>();
    protected string tableName;
    /// <summary>
    /// Set once all rows have been bulk-loaded, by SetTableName or GetAll; after that GetAll serves
    /// from the cache alone.
    /// </summary>
    protected bool inited = false;

    /// <summary>
    /// Raised by Insert, Update, InsertOrReplace and notifyChange; deletes do not raise it.
    /// </summary>
    public event CRUDOnChange onChange;

    /// <summary>
    /// A miss that finds no row, or whose query fails, returns null without caching anything, so
    /// the next call for that id queries again.
    /// </summary>
    public virtual T FindById(string id)
    {
        if (dict.ContainsKey(id))
        {
            return dict[id];
        }
        string contentOfData = SqliteCommands.GetData(tableName, id);
        if (string.IsNullOrEmpty(contentOfData))
        {
            return null;
        }
        else
        {
            T t = new T();
            t.Deserialize(contentOfData);
            dict.Add(id, t);
            return t;
        }
    }

    public virtual T FindById(long id)
    {
        return this.FindById(id.ToString());
    }

    /// <summary>
    /// The cache is updated before the table write and the event comes last; InsertDB catches and
    /// logs its own errors, so this does not throw for a failed write.
    /// </summary>
    public virtual void Insert(T t)
    {
        string id = t.GetId().ToString();
        string content = t.Serialize();
        // replace if it is
        if (dict.ContainsKey(id))
        {
            dict.Remove(id);
        }
        dict.Add(id, t);
        SqliteCommands.InsertDB(tableName, id, content);
        if (onChange != null)
        {
            onChange(t);
        }
    }

    /// <summary>
    /// Stores str exactly as given; unlike Insert(T), onChange fires before the cache entry is
    /// replaced, so a handler calling FindById still sees the previous object.
    /// </summary>
    public virtual void Insert(string id, string str)
    {
        SqliteCommands.InsertDB(tableName, id, str);
        T t = new T();
        t.Deserialize(str);
        if (onChange != null)
        {
            onChange(t);
        }
        // replace if it is
        if (dict.ContainsKey(id))
        {
            dict.Remove(id);
        }
        dict.Add(id, t);
    }

    /// <summary>
    /// A missing id is a no-op in both the cache and the table, and no event is raised.
    /// </summary>
    public virtual void Delete(string id)
    {
        if (dict.ContainsKey(id))
        {
            dict.Remove(id);
        }
        SqliteCommands.Delete(tableName, id);
    }

    public virtual void Delete(long id)
    {
        this.Delete(id.ToString());
    }

    public virtual void DeleteList(List<long> list)
    {
        foreach (long key in list)
        {
            this.Delete(key);
        }
    }

    public virtual void Delete(T t)
    {
        this.Delete(t.GetId().ToString());
    }

    /// <summary>
    /// inited is left as it was, so a later GetAll returns an empty list without reloading.
    /// </summary>
    public void DeleteAll()
    {
        dict.Clear();
        SqliteCommands.DeleteAll(tableName);
    }

    /// <summary>
    /// InsertDB looks the id up first and issues UPDATE when a row exists, otherwise INSERT.
    /// </summary>
    public virtual void Update(T t)
    {
        string id = t.GetId().ToString();
        string content = t.Serialize();

        SqliteCommands.InsertDB(tableName, id, content);
        if (onChange != null)
        {
            onChange(t);
        }
        if (dict.ContainsKey(id))
        {
            dict.Remove(id);
        }
        dict.Add(id, t);
    }

    public virtual void InsertOrReplace(T t)
    {
        string id = t.GetId().ToString();
        string content = t.Serialize();

        SqliteCommands.ReplaceDB(tableName, id, content);
        if (onChange != null)
        {
            onChange(t);
        }
        if (dict.ContainsKey(id))
        {
            dict.Remove(id);
        }
        dict.Add(id, t);
    }

    /// <summary>
    /// On the first load, the list holds only rows whose id was not already cached; later calls
    /// return every cached value.
    /// </summary>
    public virtual List<T> GetAll()
    {
        List<T> ts = new List<T>();
        if (!inited)
        {
            List<string> allData = SqliteCommands.GetAllData(tableName);
            if (allData != null)
            {
                foreach (string content in allData)
                {
                    T t = new T();
                    t.Deserialize(content);

                    string id = t.GetId().ToString();
                    if (!dict.ContainsKey(id))
                    {
                        dict.Add(id, t);
                        ts.Add(t);
                    }
                }
            }
            inited = true;
        }
        else
        {
            foreach (T val in dict.Values)
            {
                ts.Add(val);
            }
        }
        return ts;
    }

    public int Count()
    {
        return this.dict.Count;
    }


    /// <summary>
    /// Rows are read from the table named by the argument before the field is set. inited is set
    /// only when GetAllData returns a list, since it returns null on a failed query. Returns this
    /// so construction can chain into registration.
    /// </summary>
    public CRUD<T> SetTableName(string tableName)
    {
        if (!inited)
        {
            List<string> allData = SqliteCommands.GetAllData(tableName);

            if (allData != null)
            {
                foreach (string content in allData)
                {
                    T t = new T();
                    t.Deserialize(content);

                    string id = t.GetId().ToString();
                    if (!dict.ContainsKey(id))
                    {
                        dict.Add(id, t);
                    }
                }
                inited = true;
            }
        }
        this.tableName = tableName;
        return this;
    }

    public string GetTableName()
    {
        return tableName;
    }

    protected void notifyChange(T t)
    {
        if (onChange != null)
        {
            onChange(t);
        }
    }
}
