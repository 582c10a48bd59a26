/// <summary>
/// Captain abilities the crew and ship cells read (CaptainUpgradeTable index).
/// </summary>
public static class CaptainIndex
{
	public const int COLLECT = 3;
	public const int GOLD = 9;
}
