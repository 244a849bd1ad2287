/// <summary>
/// Two constants: OVERWRITE is 0 and therefore the default value of any unassigned field, and
/// DELETE is 1.
/// </summary>
public enum DataTypeAction
{
	OVERWRITE,
	DELETE
}
