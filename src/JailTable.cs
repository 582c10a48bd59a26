/// <summary>
/// Prison cells 1..10 (Resources/Tables/JailTable.csv). buyDiamond is the price of the cell (cells
/// 1..3 come free with prisonLevel 3); key is null past the last cell.
/// </summary>
public static class JailTable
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
		m_data = TableData.Load("JailTable", "idx");
		return m_data != null;
	}

	public static string key(int cellIdx)
	{
		return data.Text("key", cellIdx);
	}

	public static int buyDiamond(int cellIdx)
	{
		return data.Int("buyDiamond", cellIdx);
	}
}
