/// <summary>
/// Damage kinds for HP and MP: damage, recovery or drain, with NONE at 0.
/// </summary>
public enum DamageTypeEnum
	{
		NONE,
		HP_DAMAGE,
		MP_DAMAGE,
		HP_RECOVER,
		MP_RECOVER,
		HP_DRAIN,
		MP_DRAIN
	}
