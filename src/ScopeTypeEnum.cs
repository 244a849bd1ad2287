/// <summary>
/// Ten targeting scopes over enemies, allies, dead allies, self or everyone.
/// </summary>
public enum ScopeTypeEnum
	{
		NONE,
		ONE_ENEMY,
		ALL_ENEMY,
		ONE_ALLY,
		ALL_ALLIES,
		ONE_ALLY_DEAD,
		ALL_ALLIES_DEAD,
		SELF,
		ALL_ALLIES_AND_ENEMIES,
		ALL_ALLIES_AND_ENEMIES_DEAD
	}
