public static partial class Scenes
{
    /// <summary>
    /// The main room scene is the shared room setup for ROOM_MAIN.
    /// </summary>
    static partial void RoomMain()
    {
        Room(RoomType.ROOM_MAIN);
    }
}
