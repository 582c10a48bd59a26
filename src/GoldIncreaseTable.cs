/// <summary>
/// Gold multiplier by upgrade level 0..400 (Resources/Tables/GoldIncreaseTable.csv), the level being
/// UserSaveData.GetGoldIncrease(); 1.0 at the starting level 5.
/// </summary>
public static class GoldIncreaseTable
{
	private static TableData data
	{
		get { return TableData.Get("GoldIncreaseTable", "level"); }
	}

	public static bool Load()
	{
		return TableData.Reload("GoldIncreaseTable", "level") != null;
	}

	public static float increase(int level)
	{
		return data.Float("increase", level);
	}
}
