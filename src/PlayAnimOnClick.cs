/*
 * On mouse down, fetches the Animation component once and plays its default clip.
 */
using UnityEngine;

public class PlayAnimOnClick : MonoBehaviour
{
    private Animation anim;

    void OnMouseDown()
    {
        if (anim == null)
            anim = GetComponent<Animation>();

        anim.Play();
    }
}
