/*
 * Room kinds with fixed values, from NONE 0 to FESTIVAL 4.
 */
using UnityEngine;

public enum RoomType
{
	NONE = 0,
	ROOM_MAIN = 1,
	ROOM_KITCHEN = 2,
	ROOM_ENTRANCE = 3,
	FESTIVAL = 4
}
