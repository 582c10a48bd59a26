/// <summary>
/// The game's texts (Resources/Tables/LocalTable.csv, columns key, english). Texts keep "\n" as a
/// literal backslash-n, which callers turn into line breaks, and {0}/{1} for string.Format.
/// </summary>
public static class LocalTable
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
		m_data = TableData.Load("LocalTable", "key");
		return m_data != null;
	}

	/// <summary>
	/// Null for an unknown key.
	/// </summary>
	public static string text(string key)
	{
		return data.Text("english", key);
	}
}
