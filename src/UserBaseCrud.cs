/*
 * Base CRUD class for user models that logs each change. Every Delete, Insert and Update overload
 * funnels into Delete(string, bool) or Insert(T, bool). When record is true, these first store a
 * UserDataChange through UserDataChangeCrud and then run the base operation. The overrides pass
 * true, and Update is Insert.
 */
using UnityEngine;

// base class for Crud classes : UserXXXCrud
public class UserBaseCrud<T> : CRUD<T>, IUserCRUD where T : class,JsonSerializer, UserModel,
	new()
{

	public UserModel FindUserModelById (string id)
	{		
		return FindById (id);
	}

	public void Delete (T obj, bool record)
	{
		Delete (obj.GetId (), record);
	}

	public override void Delete (T obj)
	{
		this.Delete (obj, true);
	}

	public void Delete (long id, bool record)
	{
		Delete (id.ToString (), record);
	}

	public override void Delete (long id)
	{
		this.Delete (id, true);
	}
		
	public void Delete (string id,  bool record)
	{
		
		// Errors from recording or from the base call are logged and swallowed. If recording
		// succeeds and the base call throws, the change row stays.
		try {
			if (record) {
				UserDataChange change = new UserDataChange ();
				change.AppendDelete (id, typeof(T).ToString ());
				UserDataChangeCrud changeCrud = CRUDFactory.GetCRUDByType<UserDataChangeCrud> ();
				changeCrud.Insert (change);
			}
			// The base call is non-virtual, so it does not loop back into the Delete(string)
			// override.
			base.Delete (id);
		} catch (System.Exception e) {
			Debug.LogError(e.ToString());
		}
	}

	public override void Delete(string id)
	{
		this.Delete (id, true);
	}

	public void Insert (T obj, bool record)
	{
		try {
			if (record) {
				UserDataChange change = new UserDataChange();
				change.AppendOverwrite(obj);
				UserDataChangeCrud changeCrud = CRUDFactory.GetCRUDByType<UserDataChangeCrud> ();
				changeCrud.Insert (change);
			}
			base.Insert(obj);
		} catch (System.Exception e) {
			Debug.LogError(e.ToString());
		}
	}

	public override void Insert (T obj)
	{
		this.Insert (obj, true);
	}

	public void Update (T obj, bool record)
	{
		// An update is recorded as an overwrite, the same as an insert.
		this.Insert (obj, record);
	}

	public override void Update (T obj)
	{
		this.Update (obj, true);
	}
}
