/// <summary>
/// What tapping a banner item on the TV does; parsed by name from the "action_type" string.
/// </summary>
public enum ActionType
{
	CHANGE_PAGE = 0,
	OPEN_WEB_PAGE = 1,
	OPEN_NEWS = 2
}
