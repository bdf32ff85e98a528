/// <summary>
/// Holds one shared, writable speed value that starts at 10.
/// </summary>
public static class Rain
{
	public static float speed = 10f;
}
