// SKELETON
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class LoadingHandler : SingletonMono<LoadingHandler>
{
    public bool isLoading;
}
