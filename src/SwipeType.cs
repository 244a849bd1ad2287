/*
 * Swipe directions left, right, up or down, with NONE as 0.
 */
using UnityEngine;

public enum SwipeType
{
    NONE,
    LEFT,
    RIGHT,
    UP,
    DOWN
}
