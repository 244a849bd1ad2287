/// <summary>
/// Three constants numbered by declaration order: ALL is 0 and therefore the default value, IOS is
/// 1 and ANDROID is 2.
/// </summary>
public enum Device
{
	ALL,
	IOS,
	ANDROID
}
