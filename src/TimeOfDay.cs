/// <summary>
/// Four times of day, numbered from MORNING 0 through NIGHT 3.
/// </summary>
public enum TimeOfDay {
	MORNING,
	NOON,
	EVENING,
	NIGHT }
