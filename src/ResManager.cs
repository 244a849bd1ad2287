// SKELETON
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ResManager : SingletonMono<ResManager>
{
    public GameObject LoadCharacter(int resourceId)
    {
        throw new NotImplementedException();
    }

    public GameObject LoadCharacterORG(int resourceId)
    {
        throw new NotImplementedException();
    }

    public GameObject LoadSouvenir(int resourceId)
    {
        throw new NotImplementedException();
    }
}
