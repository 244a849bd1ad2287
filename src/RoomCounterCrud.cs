/// <summary>
/// Storage access for RoomCounter records; every write also queues a UserDataChange.
/// </summary>
public class RoomCounterCrud : UserBaseCrud<RoomCounter>
{
}
