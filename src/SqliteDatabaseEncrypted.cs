/*
 * Wraps a SQLite C library linked into the app ("__Internal") that also accepts a key, and runs
 * SQL text against one database file. The constructor makes sure the file exists under the
 * persistent data path, copying it once from streaming assets. Each execute call opens the
 * connection if needed, applies the key, compiles the statement, steps it and finalizes it.
 * ExecuteQuery copies every result row into a DataTable whose rows are DataRow dictionaries keyed
 * by column name. Once opened, the connection is reused by all later calls.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Collections.Generic;

public class SqliteDatabaseEncrypted
{
    [DllImport("__Internal")]
    private static extern int _sqlite3_open(string filename, out IntPtr db);
    [DllImport("__Internal")]
    private static extern int _sqlite3_close(IntPtr db);
    [DllImport("__Internal")]
    private static extern int _sqlite3_prepare_v2(IntPtr db, string zSql, int nByte, out IntPtr ppStmpt, IntPtr pzTail);
    [DllImport("__Internal")]
    private static extern int _sqlite3_step(IntPtr stmHandle);
    [DllImport("__Internal")]
    private static extern int _sqlite3_finalize(IntPtr stmHandle);
    [DllImport("__Internal")]
    private static extern IntPtr _sqlite3_errmsg(IntPtr db);
    [DllImport("__Internal")]
    private static extern int _sqlite3_column_count(IntPtr stmHandle);
    [DllImport("__Internal")]
    private static extern IntPtr _sqlite3_column_name(IntPtr stmHandle, int iCol);
    [DllImport("__Internal")]
    private static extern int _sqlite3_column_type(IntPtr stmHandle, int iCol);
    [DllImport("__Internal")]
    private static extern long _sqlite3_column_int64(IntPtr stmHandle, int iCol);
    [DllImport("__Internal")]
    private static extern IntPtr _sqlite3_column_text(IntPtr stmHandle, int iCol);
    [DllImport("__Internal")]
    private static extern double _sqlite3_column_double(IntPtr stmHandle, int iCol);
    [DllImport("__Internal")]
    private static extern IntPtr _sqlite3_column_blob(IntPtr stmHandle, int iCol);
    [DllImport("__Internal")]
    private static extern int _sqlite3_column_bytes(IntPtr stmHandle, int iCol);
    [DllImport("__Internal")]
    private static extern int _sqlite3_key(IntPtr db, string key, int len);

    /// <summary>
    /// Passed with its char count to _sqlite3_key after opening, and again before each statement.
    /// </summary>
    private const string KEY = "YOUR_DATABASE_KEY";

    /// <summary>
    /// SQLite result codes and the fundamental column type codes that _sqlite3_column_type returns.
    /// </summary>
    const int SQLITE_OK = 0;
    const int SQLITE_ROW = 100;
    const int SQLITE_DONE = 101;
    const int SQLITE_INTEGER = 1;
    const int SQLITE_FLOAT = 2;
    const int SQLITE_TEXT = 3;
    const int SQLITE_BLOB = 4;
    const int SQLITE_NULL = 5;

    System.IntPtr _connection;


    private string pathDB;

    /// <summary>
    /// Cleared when no database file could be put in place; ExecuteNonQuery then returns silently
    /// and ExecuteQuery returns null.
    /// </summary>
    bool CanExQuery = true;

    /// <summary>
    /// Uses path as the full file path and neither checks nor copies it, so CanExQuery stays true.
    /// </summary>
    public SqliteDatabaseEncrypted(string path, int i)
    {
        this.pathDB = path;
    }

    public SqliteDatabaseEncrypted(string dbName)
    {
        this.pathDB = Path.Combine(Application.persistentDataPath, dbName);
        Logger.d("[PATH] " + pathDB);
        // An existing file is never overwritten, so the copy happens only when the file is absent,
        // normally on first run.
        if (!File.Exists(pathDB))
        {
            string srcDBPath = Path.Combine(Application.streamingAssetsPath, dbName);
            Logger.d("[SOURCE PATH] " + srcDBPath);
            // A path containing "://" is a URL, as streamingAssetsPath is on Android where assets
            // sit inside the package and File cannot read them, so WWW fetches it instead.
            if (srcDBPath.Contains("://"))
            {
                WWW www = new WWW(srcDBPath);
                // Spins until the download ends, blocking the calling thread for that time.
                while (!www.isDone) { }
                if (string.IsNullOrEmpty(www.error))
                {
                    File.WriteAllBytes(pathDB, www.bytes);
                }
                else
                {
                    CanExQuery = false;
                }
            }
            else if (File.Exists(srcDBPath))
            {
                File.Copy(srcDBPath, pathDB, true);

            }
            else
            {
                CanExQuery = false;
            }
        }

    }

    bool IsConnectionOpen { get; set; }

    public string GetDBPath()
    {
        return pathDB;
    }

    public void Open()
    {
        Open(pathDB);
    }

    /// <summary>
    /// Returns at once when already open. An open failure throws SqliteException and leaves
    /// IsConnectionOpen false, so the next call tries again.
    /// </summary>
    private void Open(string path)
    {

        if (this.IsConnectionOpen)
            return;

        Logger.d("[SQLCIPHER] Reading key ....");
        if (_sqlite3_open(path, out _connection) != SQLITE_OK)
        {
            throw new SqliteException("Could not open database file: " + path);
        }
        _sqlite3_key(this._connection, KEY, KEY.Length);
        Logger.d("[SQLCIPHER] End key ....");


        IsConnectionOpen = true;
    }

    private void Close()
    {

    }

    /// <summary>
    /// Any step result other than SQLITE_DONE counts as failure, so a SELECT that yields a row
    /// (SQLITE_ROW) throws here.
    /// </summary>
    public void ExecuteNonQuery(string query)
    {
        if (!CanExQuery)
        {
            return;
        }

        this.Open();

        if (!this.IsConnectionOpen)
        {
            throw new SqliteException("SQLite database is not open.");
        }
        _sqlite3_key(this._connection, KEY, KEY.Length);
        IntPtr stmHandle = this.Prepare(query);
        int executeResult = _sqlite3_step(stmHandle);

        if (executeResult != SQLITE_DONE)
        {
            IntPtr errMsg = _sqlite3_errmsg(this._connection);
            SqliteException error = new SqliteException("Could not execute SQL statement. error_code :" + executeResult +
                                      ". error_message :" + Marshal.PtrToStringAnsi(errMsg));
            // The failed statement is released before the error is raised.
            _sqlite3_finalize(stmHandle);
            throw error;
        }
        this.Finalize(stmHandle);
        this.Close();
    }

    public DataTable ExecuteQuery(string query)
    {

        if (!CanExQuery)
        {
            Debug.Log("ERROR: Can't execute the query, verify DB origin file");
            return null;
        }

        this.Open();

        if (!this.IsConnectionOpen)
        {
            throw new SqliteException("SQLite database is not open.");
        }
        _sqlite3_key(this._connection, KEY, KEY.Length);
        IntPtr stmHandle = this.Prepare(query);
        //-- get column header
        int columnCount = _sqlite3_column_count(stmHandle);
        DataTable table = new DataTable();
        for (int i = 0; i < columnCount; i++)
        {
            IntPtr colName = _sqlite3_column_name(stmHandle, i);
            string columnName = Marshal.PtrToStringAnsi(colName);
            // Names become DataRow keys. If two columns share a name, such as "id" from two joined
            // tables, the later column's value overwrites the earlier one in each row.
            table.Columns.Add(columnName);
        }

        // Stops at the first code other than SQLITE_ROW. SQLITE_DONE and errors both end the loop;
        // an error is then returned by finalize, and Finalize raises it.
        while (_sqlite3_step(stmHandle) == SQLITE_ROW)
        {
            object[] row = new object[columnCount];
            // -- get column row
            for (int i = 0; i < columnCount; i++)
            {
                int type = _sqlite3_column_type(stmHandle, i);

                // The type is read per cell, not per column; SQLite typing is dynamic, so one
                // column can yield a long in one row and a string in another. A type code with no
                // case leaves the cell null.
                switch (type)
                {
                    case SQLITE_INTEGER:
                        // Read as a 64-bit integer, so a timestamp in milliseconds keeps its value.
                        row[i] = _sqlite3_column_int64(stmHandle, i);
                        break;
                    case SQLITE_TEXT:
                        IntPtr text = _sqlite3_column_text(stmHandle, i);
                        row[i] = Marshal.PtrToStringAnsi(text);
                        break;
                    case SQLITE_FLOAT:
                        row[i] = _sqlite3_column_double(stmHandle, i);
                        break;
                    case SQLITE_BLOB:
                        IntPtr blobPtr = _sqlite3_column_blob(stmHandle, i);
                        int length = _sqlite3_column_bytes(stmHandle, i);
                        byte[] blob = new byte[length];
                        // A zero-length blob comes back as a null pointer, with nothing to copy.
                        if (length > 0) Marshal.Copy(blobPtr, blob, 0, length);
                        row[i] = blob;
                        break;
                    case SQLITE_NULL:
                        row[i] = null;
                        break;
                }
            }
            // row always has columnCount entries, so AddRow's length check holds.
            table.AddRow(row);
        }
        this.Finalize(stmHandle);
        this.Close();
        return table;
    }

    private IntPtr Prepare(string query)
    {
        IntPtr stmHandle;
        // Only the first statement is compiled. The tail is not collected, so any SQL after it is
        // ignored. The length -1 reads the marshalled UTF-8 text up to its end; query.Length counts
        // chars, fewer than the bytes of non-ASCII text, and cut such SQL short.
        if (_sqlite3_prepare_v2(_connection, query, -1, out stmHandle, IntPtr.Zero) != SQLITE_OK)
        {
            IntPtr errMsg = _sqlite3_errmsg(this._connection);
            throw new SqliteException(Marshal.PtrToStringAnsi(errMsg));
        }
        return stmHandle;
    }

    /// <summary>
    /// Raises SqliteException when finalize reports a failure, including an error left by the last
    /// step.
    /// </summary>
    private void Finalize(IntPtr stmHandle)
    {
        if (_sqlite3_finalize(stmHandle) != SQLITE_OK)
        {
            throw new SqliteException("Could not finalize SQL statement.");
        }
    }


}

/// <summary>
/// Thrown for open, prepare, step and finalize failures.
/// </summary>
public class SqliteException : Exception
{
    public SqliteException(string message)
        : base(message)
    {
    }
}

/// <summary>
/// A string-keyed row whose indexer is redeclared: reading a missing column returns null instead of
/// throwing KeyNotFoundException, and writing adds or overwrites. Only code that holds the value as
/// DataRow gets this behavior; through a Dictionary reference the base indexer applies.
/// </summary>
public class DataRow : Dictionary<string, object>
{
    public object this[string column]
    {
        get
        {
            if (ContainsKey(column))
            {
                return base[column];
            }
            return null;
        }
        set
        {
            if (ContainsKey(column))
            {
                base[column] = value;
            }
            else
            {
                Add(column, value);
            }
        }
    }

}

/// <summary>
/// Columns fixes the key order that AddRow uses: value i goes under Columns[i].
/// </summary>
public class DataTable
{
    public List<string> Columns { get; set; }
    public List<DataRow> Rows { get; set; }

    public DataTable()
    {
        Columns = new List<string>();
        Rows = new List<DataRow>();
    }

    /// <summary>
    /// An index outside Rows throws ArgumentOutOfRangeException from the list.
    /// </summary>
    public DataRow this[int row]
    {
        get { return Rows[row]; }
    }

    /// <summary>
    /// A row whose value count differs from Columns throws before anything is added.
    /// </summary>
    public void AddRow(object[] values)
    {
        if (values.Length != Columns.Count)
        {
            throw new IndexOutOfRangeException("The number of values in the row must match the number of column");
        }
        DataRow dataRow = new DataRow();
        for (int i = 0; i < values.Length; i++)
        {
            dataRow[Columns[i]] = values[i];
        }
        Rows.Add(dataRow);
    }
}
