/// <summary>
/// Schedule kinds: none, a date range, or a day of the week.
/// </summary>
public enum ScheduleTypeEnum
	{
		NONE,
		DATE_RANGE,
		DATE_OF_WEEK
	}
