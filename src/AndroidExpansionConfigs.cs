/// <summary>
/// Static, writable settings: a screen orientation, a license public-key string and a logging flag.
/// </summary>
public class AndroidExpansionConfigs
{
	public enum Orientation
	{
	   LANDSCAPE,
	   PORTRAIT
	}

	public static Orientation screenOrientation;
	public static string PUBLIC_KEY = @"YOUR_LICENSE_PUBLIC_KEY";
	public static bool SHOW_LOG = true;
}
