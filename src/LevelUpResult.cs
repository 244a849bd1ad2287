/*
 * Level-up outcomes, with NONE at 0 and the three NEW_TSUKUMON cases after it.
 */
using UnityEngine;

public enum LevelUpResult {
	NONE,
	NEW_TSUKUMON,
	NEW_TSUKUMON_MAXNUM,
	NEW_TSUKUMON_ROOM_MAXNUM
}
