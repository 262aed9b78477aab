public class NorvitiaPlatform
{
	/// <summary>
	/// Each value's int is its position, so inserting one shifts those after it.
	/// </summary>
	public enum PlatformType
	{
		PC,
		Web,
		iOS,
		AppStore,
		MacAppStore,
		GooglePlay,
		Amazon,
		WindowsUniversal
	}

	// This build is the PC one.
	public static PlatformType platformType = PlatformType.PC;
}
