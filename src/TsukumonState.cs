/// <summary>
/// States with fixed values: REST 0, WALK 1, STOP 2 and HUNTED 3.
/// </summary>
public enum TsukumonState
	{
		REST = 0,
		WALK = 1,
		STOP = 2,
		HUNTED = 3,
	}
