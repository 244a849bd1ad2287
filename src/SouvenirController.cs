// SKELETON
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SouvenirController : MonoBehaviour
{
    public void Init(Souvenir souvenir)
    {
        throw new NotImplementedException();
    }
}
