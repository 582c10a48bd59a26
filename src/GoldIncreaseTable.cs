/// <summary>
/// Gold multiplier by upgrade level 0..400 (Resources/Tables/GoldIncreaseTable.csv), the level being
/// UserSaveData.GetGoldIncrease(); 1.0 at the starting level 5.
/// </summary>
public static class GoldIncreaseTable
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
		m_data = TableData.Load("GoldIncreaseTable", "level");
		return m_data != null;
	}

	public static float increase(int level)
	{
		return data.Float("increase", level);
	}
}
