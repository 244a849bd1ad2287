// SKELETON
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SurpriseFX : SingletonMono<SurpriseFX>
{
    public void Attach(Transform target)
    {
        throw new NotImplementedException();
    }

    public void Detach()
    {
        throw new NotImplementedException();
    }
}
