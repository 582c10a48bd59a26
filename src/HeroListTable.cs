/// <summary>
/// Heroes 1..5 (Resources/Tables/HeroListTable.csv) and their price in diamonds.
/// </summary>
public static class HeroListTable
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
		m_data = TableData.Load("HeroListTable", "idx");
		return m_data != null;
	}

	public static int buyDiamond(int heroIdx)
	{
		return data.Int("buyDiamond", heroIdx);
	}
}
