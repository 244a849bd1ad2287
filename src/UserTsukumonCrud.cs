/// <summary>
/// Storage access for UserTsukumon records; every write also queues a UserDataChange.
/// </summary>
public class UserTsukumonCrud : UserBaseCrud<UserTsukumon>
{
}
