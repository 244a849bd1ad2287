/// <summary>
/// Hit kinds in declaration order: NONE 0, then ALL, NORMAL and SKILL.
/// </summary>
public enum HitTypeEnum
	{
		NONE,
		ALL,
		NORMAL,
		SKILL
	}
