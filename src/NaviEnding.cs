/*
 * Counts clicks on the ending navigator and advances the ending on the third click.
 */
using UnityEngine;
public class NaviEnding : MonoBehaviour
{
    int huntedTimes = 0;
    void OnMouseDown()
    {
        // The first click only counts. The hunted effect appears from the second click on.
        if (huntedTimes > 0)
        {
            RoomManager.Instance.ShowHuntedEffect(transform.position);
        }
        // The count stops at 4. From the third click onward, every click calls Next again.
        if (huntedTimes <= 3)
        {
            huntedTimes++;
        }
        EndingController.Instance.ShowHunted();
        SingletonMono<AudioManager>.Instance.PlaySFX(Audio.HUNT_TAP, false);

        if (huntedTimes >= 3)
        {
            EndingController.Instance.Next();
        }
    }
}
