/// <summary>
/// Prison cells 1..10 (Resources/Tables/JailTable.csv). buyDiamond is the price of the cell (cells
/// 1..3 come free with prisonLevel 3); key is null past the last cell.
/// </summary>
public static class JailTable
{
	private static TableData data
	{
		get { return TableData.Get("JailTable", "idx"); }
	}

	public static bool Load()
	{
		return TableData.Reload("JailTable", "idx") != null;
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
