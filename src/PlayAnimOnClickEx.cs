/*
 * Each click plays the next clip in anims, wrapping to the first after the last.
 */
using UnityEngine;

public class PlayAnimOnClickEx : MonoBehaviour
{
    private Animation anim;

    public AnimationClip[] anims;

    private int curAnim;

    void OnMouseDown()
    {
        if (anim == null)
            anim = GetComponent<Animation>();

        anim.clip = anims[curAnim];

        anim.Play();

        // With three clips, clicks play 0, 1, 2, then 0 again.
        if (curAnim == anims.Length - 1)
            curAnim = 0;
        else
            curAnim++;
                    
    }
}
