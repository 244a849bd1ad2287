/*
 * Sets frame rate and quality options at boot, then opens the Top scene.
 */
using UnityEngine;

public class GameStart : MonoBehaviour
{
    void Awake()
    {
		Application.runInBackground = false;
        Application.targetFrameRate = 40;
        // vSyncCount must be 0 for Unity to honour targetFrameRate, so the 40 fps cap takes
        // effect.
        QualitySettings.vSyncCount = 0;
        QualitySettings.antiAliasing = 0;
    }
    void Start()
    {
        Navigator.LoadScene(Scene.Top);
    }
}
