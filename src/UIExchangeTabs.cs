// SKELETON
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class UIExchangeTabs : MonoBehaviour
{
    public void TabMagic()
    {
        throw new NotImplementedException();
    }

    public void TabRadar()
    {
        throw new NotImplementedException();
    }
}
