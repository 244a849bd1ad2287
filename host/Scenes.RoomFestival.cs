using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// The festival room: a room whose counter is the festival's, and its lights in two groups
    /// (tags LightGroup1 and LightGroup2) that FestivalLight switches in turn.
    /// </summary>
    static partial void RoomFestival()
    {
        Room(RoomType.FESTIVAL);
        new GameObject("FestivalLight").AddComponent<FestivalLight>();
        for (int i = 0; i < 4; i++)
        {
            GameObject flare = new GameObject("Lantern" + i);
            flare.tag = "LightGroup" + (i % 2 + 1);
            flare.AddComponent<LensFlare>();
        }
    }
}
