/// <summary>
/// Three constants numbered by declaration order: NAVIGATOR is 0 and therefore the default value,
/// ME is 1 and GRANMA is 2.
/// </summary>
public enum ConversationType
{
	NAVIGATOR,
	ME,
	GRANMA
}
