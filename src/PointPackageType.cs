/// <summary>
/// Point package platforms, with IOS as 0 and ANDROID as 1.
/// </summary>
public enum PointPackageType{
	IOS,
	ANDROID
}
