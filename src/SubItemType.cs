/*
 * Item grades with fixed values: NORMAL 0, DELUXE 1 and SUPER_DELUXE 2.
 */
using UnityEngine;

public enum SubItemType{
	NORMAL = 0,
	DELUXE = 1,
	SUPER_DELUXE = 2
}
