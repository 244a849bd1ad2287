/// <summary>
/// Item kinds with fixed values, RADAR 0 and MAGIC_CARD 1.
/// </summary>
public enum ItemType{
	RADAR = 0,
	MAGIC_CARD = 1
}
