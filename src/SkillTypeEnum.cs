/*
 * Skill kinds in declaration order, from NONE 0 through LUCKY 5.
 */
using UnityEngine;

public enum SkillTypeEnum
	{
		NONE,
		PASSIVE,
		ACTIVE,
		ULTIMATE,
		SUPPORT,
		LUCKY
	}
