/// <summary>
/// Pets 1..4 (Resources/Tables/PetListTable.csv); petName is a LocalTable key.
/// </summary>
public static class PetListTable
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
		m_data = TableData.Load("PetListTable", "idx");
		return m_data != null;
	}

	public static string petName(int petIdx)
	{
		return data.Text("petName", petIdx);
	}
}
