/// <summary>
/// Storage access for UserSouvenir records; every write also queues a UserDataChange.
/// </summary>
public class UserSouvenirCurd : UserBaseCrud<UserSouvenir>
{
}
