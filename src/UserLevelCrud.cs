/// <summary>
/// Storage access for PlayerLevel records.
/// </summary>
public class UserLevelCrud : CRUD<PlayerLevel>
{
}
