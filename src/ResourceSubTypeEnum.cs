/*
 * Resource sub-types, with NONE as 0 and UNDEFINED as 1.
 */
using UnityEngine;

public enum ResourceSubTypeEnum
{
	NONE,
	UNDEFINED,
}
