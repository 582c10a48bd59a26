/// <summary>
/// Pets 1..4 by level 1..10 (Resources/Tables/PetUpgradeTable.csv). Every valueY minutes a pet
/// yields valueX: pet 1 material 1, pet 2 diamonds, pet 3 black pearls, pet 4 gold (scaled by
/// GoldIncreaseTable). upgradDiamond is the price of reaching the level (level 1 = buying the
/// pet); key is null past level 10.
/// </summary>
public static class PetUpgradeTable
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
		m_data = TableData.Load("PetUpgradeTable", "idx", "level");
		return m_data != null;
	}

	public static string key(int petIdx, int level)
	{
		return data.Text("key", petIdx, level);
	}

	public static int valueX(int petIdx, int level)
	{
		return data.Int("valueX", petIdx, level);
	}

	public static int valueY(int petIdx, int level)
	{
		return data.Int("valueY", petIdx, level);
	}

	public static int upgradDiamond(int petIdx, int level)
	{
		return data.Int("upgradDiamond", petIdx, level);
	}
}
