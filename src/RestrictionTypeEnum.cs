/// <summary>
/// Restriction kinds in declaration order, from NONE 0 up to CANNOT_MOVE 6.
/// </summary>
public enum RestrictionTypeEnum
	{
		NONE,
		ACTTACK_AN_ENENMY,
		ATTACK_ANYONE,
		ATTACK_AN_ALLY,
		CANNOT_ATTACK,
		CANNOT_USE_SKILL,
		CANNOT_MOVE
	}
