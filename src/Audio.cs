/// <summary>
/// The game's sounds: background music and effects. The numbers are stored in scenes
/// (PlaySoundOnClick.sound), so the order is fixed.
/// </summary>
public enum Audio
{
    BELL = 0,
    BIKKURI = 1,
    CAT = 2,
    COLLECTION = 3,
    ENDING1 = 4,
    ENDING2 = 5,
    GASA_GOSO = 6,
    GET_POINT = 7,
    HEYA_MIMAWASU = 8,
    HIT_OBSTACLE = 9,
    HUNTED = 10,
    HUNT_TAP = 11,
    JOUKA = 12,
    LOCKON = 13,
    MOVE_ROOM = 14,
    NANIKA_IRU = 15,
    OPEN_BOTTLE = 16,
    PROLOGUE_TITLE = 17,
    ROOM_MAIN_NIGHT = 18,
    SE_ENDING = 19,
    START_FEVER = 20,
    SUMMER_HILL = 21
}
