public static partial class Scenes
{
    static partial void RoomEntrance()
    {
        Room(RoomType.ROOM_ENTRANCE);
        // The entrance's door shortcut to the main room stays shown: MoveCamera shows and hides it
        // only in the kitchen.
        MoveCamera.Instance.moveRoomMain.SetActive(true);
    }
}
