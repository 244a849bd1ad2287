// SKELETON
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public static class GameConst
{
    public static string[] Ending1Message;

    public static string[] Ending2Message;

    public static string[] firstTimesHelp;

    public static string[] firstTimesMessages;

    public static string[] firstTimesTips;
}
