/// <summary>
/// What a master data row from the server asks for: UPDATE (0) writes the row, DELETE (1) removes
/// it by id.
/// </summary>
public enum ActionTypeEnum
{
	UPDATE = 0,
	DELETE = 1
}
