/// <summary>
/// Storage access for UserInfo records; every write also queues a UserDataChange.
/// </summary>
public class UserInfoCrud : UserBaseCrud<UserInfo>
{
}
