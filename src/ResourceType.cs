/*
 * Resource kinds, with SOUND as 0 and PREFAB as 1.
 */
using UnityEngine;

public enum ResourceType{
	SOUND,
	PREFAB
}
