/// <summary>
/// The game's texts (Resources/Tables/LocalTable.csv, columns key, english). Texts keep "\n" as a
/// literal backslash-n, which callers turn into line breaks, and {0}/{1} for string.Format.
/// </summary>
public static class LocalTable
{
	private static TableData data
	{
		get { return TableData.Get("LocalTable", "key"); }
	}

	public static bool Load()
	{
		return TableData.Reload("LocalTable", "key") != null;
	}

	/// <summary>
	/// Null for an unknown key.
	/// </summary>
	public static string text(string key)
	{
		return data.Text("english", key);
	}
}
