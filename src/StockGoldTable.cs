/// <summary>
/// Gold packs 1..4 bought with diamonds (Resources/Tables/StockGoldTable.csv); goldValue is scaled
/// by GoldIncreaseTable when bought.
/// </summary>
public static class StockGoldTable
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
		m_data = TableData.Load("StockGoldTable", "idx");
		return m_data != null;
	}

	public static int buyDiamond(int stockIdx)
	{
		return data.Int("buyDiamond", stockIdx);
	}

	public static long goldValue(int stockIdx)
	{
		return data.Long("goldValue", stockIdx);
	}
}
