/// <summary>
/// Target kinds: card, enemy or user, with NONE as 0.
/// </summary>
public enum TargetTypeEnum
	{
		NONE,
		CARD,
		ENEMY,
		USER
	}
