/// <summary>
/// Storage access for UserDataChange records: a plain CRUD, so the change log does not log itself.
/// </summary>
public class UserDataChangeCrud : CRUD<UserDataChange>
{
}
