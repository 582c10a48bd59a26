/// <summary>
/// Sailors 1..7 (Resources/Tables/SailorTable.csv); nickName is a LocalTable key.
/// </summary>
public static class SailorTable
{
	private static TableData data
	{
		get { return TableData.Get("SailorTable", "idx"); }
	}

	public static bool Load()
	{
		return TableData.Reload("SailorTable", "idx") != null;
	}

	public static string nickName(int sailorIdx)
	{
		return data.Text("nickName", sailorIdx);
	}
}
