/*
 * Stores Resource rows by id string in the StorageManager table tableName, with the dict cache and
 * the inited flag from the base CRUD class. Reads check the cache first. Writes replace the cached
 * entry and the stored JSON.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResourceCrud : CRUD<Resource>
{
	public ResourceCrud ():base()
	{
		
	}

	/// <summary>
	/// A row loaded from storage is cached. Its id comes from the key, and long.Parse throws on a
	/// non-numeric id.
	/// </summary>
	public virtual Resource FindById (string id)
	{
		if (dict.ContainsKey (id)) {
			return dict [id];
		}
		string json = StorageManager.GetResourceContentString (tableName, id);
		if (string.IsNullOrEmpty (json)) {
			return null;
		}
		Resource t = new Resource ();
		t.Deserialize (json);
		t.id = long.Parse (id);
		dict.Add (id, t);
		return t;
	}

	/// <summary>
	/// Replacing the cache entry before writing keeps the cache and the storage on the same object.
	/// </summary>
	public virtual void Insert (Resource t)
	{
		string id = t.GetId ().ToString();
		string json = t.Serialize ();
		if (dict.ContainsKey (id)) {
			dict.Remove (id);
		}
		dict.Add (id, t);
		StorageManager.InsertResource (tableName, id, json);
	}

	/// <summary>
	/// Writes the raw string first, then caches a Resource parsed from it.
	/// </summary>
	public virtual void Insert (string id, string str)
	{
		StorageManager.InsertResource (tableName, id, str);
		Resource t = new Resource();
		t.Deserialize(str);
		t.id = long.Parse (id);

		if (dict.ContainsKey (id)) {
			dict.Remove (id);
		}
		dict.Add (id, t);
	}


	/// <summary>
	/// The first call loads every stored row and sets inited. Rows already cached are kept in place
	/// of the loaded copy. Later calls return only the cache, so rows written to storage by other
	/// code afterwards are not seen.
	/// </summary>
	public virtual List<Resource> GetAll ()
	{
		List<Resource> t = new List<Resource> ();
		if (!inited) {
			Dictionary<long, string> dict = StorageManager.GetAllResourcesStringDict (tableName);
			foreach (KeyValuePair<long, string> entry in dict) {
				Resource q = new Resource ();
				q.Deserialize (entry.Value);
				q.id = entry.Key;
				string id = q.GetId ().ToString ();
				// A row already cached (through FindById or Insert) is returned as cached.
				if (!this.dict.ContainsKey(id))
				{
					this.dict.Add (id, q);
				}
				t.Add (this.dict [id]);
			}
			inited = true;
		} else {
			foreach (Resource entry in dict.Values) {
				t.Add (entry);
			}
		}
		return t;
	}

	public List<Resource> GetAllNotDownloaded(){
		List<Resource> arr = GetAll ();		
		List<Resource> result = new List<Resource> ();
		foreach (Resource r in arr) {
			if (!r.isDownloaded) {
				result.Add (r);
			}
		}
		return result;
	}

	/// <summary>
	/// Returns this so the call can be chained.
	/// </summary>
	public ResourceCrud SetTableName(string tableName){
		this.tableName = tableName;
		return this;
	}
}
