/// <summary>
/// Materials 1..15 (Resources/Tables/MaterialsTable.csv). Material i is exchanged into
/// exchangMaterialsIdx = i + 1 at exchangingRate units for one, paying exchangingGold per exchange;
/// material 15 has no next (0). sellGold is the gold one unit sells for.
/// </summary>
public static class MaterialsTable
{
	private static TableData data
	{
		get { return TableData.Get("MaterialsTable", "idx"); }
	}

	public static bool Load()
	{
		return TableData.Reload("MaterialsTable", "idx") != null;
	}

	public static string spriteName(int matIdx)
	{
		return data.Text("spriteName", matIdx);
	}

	public static int exchangMaterialsIdx(int matIdx)
	{
		return data.Int("exchangMaterialsIdx", matIdx);
	}

	public static int exchangingRate(int matIdx)
	{
		return data.Int("exchangingRate", matIdx);
	}

	public static long exchangingGold(int matIdx)
	{
		return data.Long("exchangingGold", matIdx);
	}

	public static long sellGold(int matIdx)
	{
		return data.Long("sellGold", matIdx);
	}
}
