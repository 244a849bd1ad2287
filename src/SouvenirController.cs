using UnityEngine;

/// <summary>
/// A souvenir a creature left in the room: it lies at a spawn point of the room, turned at random.
/// </summary>
public class SouvenirController : MonoBehaviour
{
    public void Init(Souvenir souvenir)
    {
        transform.position = RoomManager.Instance.GetRandomSpawnPoint();
        transform.rotation = Quaternion.Euler(0f, Random.Range(0f, 360f), 0f);
    }
}
