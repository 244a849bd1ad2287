using UnityEngine;

/// <summary>
/// The "!" effect over a creature the player has locked on. There is one, moved from creature to
/// creature; Detach takes it off before the creature goes away.
/// </summary>
public class SurpriseFX : SingletonMono<SurpriseFX>
{
    /// <summary>
    /// Height above the creature's feet, in the creature's own units.
    /// </summary>
    public float height = 1.2f;

    public void Attach(Transform target)
    {
        transform.parent = target;
        transform.localPosition = new Vector3(0f, height, 0f);
        transform.localRotation = Quaternion.identity;
        gameObject.SetActive(true);
    }

    public void Detach()
    {
        transform.parent = null;
        gameObject.SetActive(false);
    }
}
