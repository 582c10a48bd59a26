/// <summary>
/// Sailors 1..7 by level 1..9 (Resources/Tables/SailorUpgradeTable.csv). materialsGain is the
/// material 1 a sailor of that level gathers per catch; upgradGold/upgradDiamond the price of
/// reaching the level (level 1 = hiring). key is null past level 9.
/// </summary>
public static class SailorUpgradeTable
{
	private static TableData data
	{
		get { return TableData.Get("SailorUpgradeTable", "idx", "level"); }
	}

	public static bool Load()
	{
		return TableData.Reload("SailorUpgradeTable", "idx", "level") != null;
	}

	public static string key(int sailorIdx, int level)
	{
		return data.Text("key", sailorIdx, level);
	}

	public static int materialsGain(int sailorIdx, int level)
	{
		return data.Int("materialsGain", sailorIdx, level);
	}

	public static long upgradGold(int sailorIdx, int level)
	{
		return data.Long("upgradGold", sailorIdx, level);
	}

	public static int upgradDiamond(int sailorIdx, int level)
	{
		return data.Int("upgradDiamond", sailorIdx, level);
	}
}
