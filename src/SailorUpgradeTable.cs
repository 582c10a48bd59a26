/// <summary>
/// Sailors 1..7 by level 1..9 (Resources/Tables/SailorUpgradeTable.csv). materialsGain is the
/// material 1 a sailor of that level gathers per catch; upgradGold/upgradDiamond the price of
/// reaching the level (level 1 = hiring). key is null past level 9.
/// </summary>
public static class SailorUpgradeTable
{
	private static TableData m_data;

	private static TableData data
	{
		get
		{
			if (m_data == null)
				Load();
			return m_data;
		}
	}

	public static bool Load()
	{
		m_data = TableData.Load("SailorUpgradeTable", "idx", "level");
		return m_data != null;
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
