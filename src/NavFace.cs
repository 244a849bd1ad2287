/*
 * NavFace values with explicit numbers: NONE 0, and F1 to F4 as 1 to 4.
 */
using UnityEngine;

public enum NavFace{
	NONE = 0,
	F1 = 1,
	F2 = 2,
	F3 = 3,
	F4 = 4,
}
