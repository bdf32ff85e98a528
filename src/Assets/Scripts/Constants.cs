/// <summary>
/// Holds one shared integer constant, CRYSTALS_SOCIAL, which is 500.
/// </summary>
public static class Constants
{
	public const int CRYSTALS_SOCIAL = 500;
}
