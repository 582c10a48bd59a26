/// <summary>
/// Gold packs 1..4 bought with diamonds (Resources/Tables/StockGoldTable.csv); goldValue is scaled
/// by GoldIncreaseTable when bought.
/// </summary>
public static class StockGoldTable
{
	private static TableData data
	{
		get { return TableData.Get("StockGoldTable", "idx"); }
	}

	public static bool Load()
	{
		return TableData.Reload("StockGoldTable", "idx") != null;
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
