public static partial class Scenes
{
    static partial void RoomEntrance()
    {
        Room(RoomType.ROOM_ENTRANCE);
    }
}
