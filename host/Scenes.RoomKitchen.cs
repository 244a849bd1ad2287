public static partial class Scenes
{
    /// <summary>
    /// The kitchen scene is the shared room setup for ROOM_KITCHEN.
    /// </summary>
    static partial void RoomKitchen()
    {
        Room(RoomType.ROOM_KITCHEN);
    }
}
