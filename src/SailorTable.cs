/// <summary>
/// Sailors 1..7 (Resources/Tables/SailorTable.csv); nickName is a LocalTable key.
/// </summary>
public static class SailorTable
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
		m_data = TableData.Load("SailorTable", "idx");
		return m_data != null;
	}

	public static string nickName(int sailorIdx)
	{
		return data.Text("nickName", sailorIdx);
	}
}
