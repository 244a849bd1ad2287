/*
 * Resource type enum holding only NONE, which is value 0.
 */
using UnityEngine;

public enum ResourceTypeEnum
{
	NONE,
}
