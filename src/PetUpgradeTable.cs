/// <summary>
/// Pets 1..4 by level 1..10 (Resources/Tables/PetUpgradeTable.csv). Every valueY minutes a pet
/// yields valueX: pet 1 material 1, pet 2 diamonds, pet 3 black pearls, pet 4 gold (scaled by
/// GoldIncreaseTable). upgradDiamond is the price of reaching the level (level 1 = buying the
/// pet); key is null past level 10.
/// </summary>
public static class PetUpgradeTable
{
	private static TableData data
	{
		get { return TableData.Get("PetUpgradeTable", "idx", "level"); }
	}

	public static bool Load()
	{
		return TableData.Reload("PetUpgradeTable", "idx", "level") != null;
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
