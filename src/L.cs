/// <summary>
/// Integer text keys: the tests pass L.CHARACTER and L.STATSFOTOFACE to Localization.GetText. The
/// values are not consecutive, so a new key cannot be derived from its neighbours. As const fields,
/// they are copied into the calling code when that code is compiled.
/// </summary>
public static class L
{
	public const int CHARACTER = 1;
	public const int UPGRADETITLECOOKIE = 22;
	public const int UPGRADETITLEICE = 23;
	public const int UPGRADETITLECANDY = 24;
	public const int UPGRADETITLEPEPPER = 25;
	public const int UPGRADETITLEJELLY = 26;
	public const int UPGRADETITLELEMONLIME = 27;
	public const int UPGRADETITLECUPCAKE = 28;
	public const int UPGRADETITLDAILYSPINSKILL = 30;
	public const int UPGRADETITLSTARFRUIT = 31;
	public const int UPGRADETEXTCOOKIE = 118;
	public const int UPGRADETEXTICE = 119;
	public const int UPGRADETEXTCANDY = 120;
	public const int UPGRADETEXTCANDY_MULTI = 121;
	public const int UPGRADETEXTLEMONLIME = 122;
	public const int UPGRADETEXTCUPCAKE = 123;
	public const int UPGRADETEXTDAILYSPINSKILL = 124;
	public const int UPGRADETEXTSTARFRUIT = 125;
	public const int UNLOCK = 252;
	public const int HOMEFOTOFACE = 262;
	public const int MEEMOSHASMEEMO = 263;
	public const int PETFOTOFACE = 264;
	public const int STATSFOTOFACE = 265;
}
