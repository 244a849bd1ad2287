// SKELETON
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public static class ProportionValue
{
    public static ProportionValue<T> Create<T>(double proportion, T value)
    {
        throw new NotImplementedException();
    }

    public static T ChooseByRandom<T>(IEnumerable<ProportionValue<T>> collection)
    {
        throw new NotImplementedException();
    }
}
