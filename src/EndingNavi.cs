/*
 * Routes a click to the souvenir ending while all souvenirs are unlocked and it has not yet been
 * played. Otherwise it goes to the normal ending.
 */
using UnityEngine;

public class EndingNavi : MonoBehaviour
{

    void OnMouseDown()
    {
        if (SouvenirService.IsUnlockedAllSouvenir() && !SingletonMono<GameConfig>.Instance.playedSouEnding)
        {
            Navigator.LoadScene(Scene.SouvenirEnding);
        }
        else
        {
            Navigator.LoadScene(Scene.Ending);
        }
    }
}
