/*
 * Blinks two tagged sets of lens flares in turn. Start collects every LensFlare tagged LightGroup1
 * or LightGroup2 in the scene. Every 0.75 seconds, UpdateLight enables one group and disables the
 * other.
 */
using UnityEngine;
using System.Collections.Generic;
public class FestivalLight : MonoBehaviour
{
    /// <summary>
    /// A tick counter whose parity picks the phase. On even ticks group 1 is switched off and group
    /// 2 on, and on odd ticks the reverse.
    /// </summary>
    long index = 0;
    public List<LensFlare> lightGroup1 = new List<LensFlare>();
    public List<LensFlare> lightGroup2 = new List<LensFlare>();
    void Start()
    {
        LensFlare[] lightFlares = FindObjectsOfType(typeof(LensFlare)) as LensFlare[];
        foreach (LensFlare light in lightFlares)
        {
            if (light.gameObject.tag == "LightGroup1")
            {
                lightGroup1.Add(light);
            }
            else if (light.gameObject.tag == "LightGroup2")
            {
                lightGroup2.Add(light);
            }
        }
        // The first switch happens 0.75 seconds after Start, so for that first interval every
        // flare keeps its scene state.
        InvokeRepeating("UpdateLight", 0.75f, 0.75f);
    }
    void UpdateLight()
    {
        List<LensFlare> lightActive = null;
        List<LensFlare> lightDeactive = null;
        if (index % 2 == 0)
        {
            lightActive = lightGroup1;
            lightDeactive = lightGroup2;
        }
        else
        {
            lightActive = lightGroup2;
            lightDeactive = lightGroup1;
        }
        foreach (LensFlare light in lightActive)
        {
            light.enabled = false;
        }
        foreach (LensFlare light in lightDeactive)
        {
            light.enabled = true;
        }

        index++;
    }
}
