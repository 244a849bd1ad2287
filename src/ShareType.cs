/*
 * Share kinds in declaration order: CAPTURE 0, FEVER 1 and ALBUM 2.
 */
using UnityEngine;

public enum ShareType
{
    CAPTURE,
    FEVER,
    ALBUM //アルバム共有
}
