/// <summary>
/// Storage access for UserNews records; every write also queues a UserDataChange.
/// </summary>
public class UserNewsCrud : UserBaseCrud<UserNews>
{
}
