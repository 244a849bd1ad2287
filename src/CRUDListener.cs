/// <summary>
/// Subscribes the given handler to a CRUD's onChange event on construction, and detach removes that
/// same delegate, so each listener object owns one subscription.
/// </summary>
public class CRUDListener<T> where T : class, JsonSerializer, new()
{
	private CRUD<T> crud;
	private CRUDOnChange handler;
	public CRUDListener (CRUD<T> crud, CRUDOnChange crudOnChange){
		this.crud = crud;
		this.handler = crudOnChange;
		this.crud.onChange += handler;
	}

	public void detach(){
		this.crud.onChange -= handler;
	}
}
