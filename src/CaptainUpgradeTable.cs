/// <summary>
/// Captain abilities 1..11 by level 0..20 (Resources/Tables/CaptainUpgradeTable.csv). valueX is the
/// ability's percent at that level (0 at level 0); the cost of reaching a level is upgradBlackPearl
/// (abilities 3-8, 10) or upgradDiamond (1, 2, 9, 11, whose upgradBlackPearl is 0). key is null
/// past level 20.
/// </summary>
public static class CaptainUpgradeTable
{
	private static TableData data
	{
		get { return TableData.Get("CaptainUpgradeTable", "idx", "level"); }
	}

	public static bool Load()
	{
		return TableData.Reload("CaptainUpgradeTable", "idx", "level") != null;
	}

	public static string key(int abilityIdx, int level)
	{
		return data.Text("key", abilityIdx, level);
	}

	public static int valueX(int abilityIdx, int level)
	{
		return data.Int("valueX", abilityIdx, level);
	}

	public static int upgradBlackPearl(int abilityIdx, int level)
	{
		return data.Int("upgradBlackPearl", abilityIdx, level);
	}

	public static int upgradDiamond(int abilityIdx, int level)
	{
		return data.Int("upgradDiamond", abilityIdx, level);
	}
}
