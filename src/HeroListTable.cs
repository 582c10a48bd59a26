/// <summary>
/// Heroes 1..5 (Resources/Tables/HeroListTable.csv) and their price in diamonds.
/// </summary>
public static class HeroListTable
{
	private static TableData data
	{
		get { return TableData.Get("HeroListTable", "idx"); }
	}

	public static bool Load()
	{
		return TableData.Reload("HeroListTable", "idx") != null;
	}

	public static int buyDiamond(int heroIdx)
	{
		return data.Int("buyDiamond", heroIdx);
	}
}
