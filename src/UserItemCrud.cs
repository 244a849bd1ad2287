/// <summary>
/// Storage access for UserItem records; every write also queues a UserDataChange.
/// </summary>
public class UserItemCrud : UserBaseCrud<UserItem>
{
}
