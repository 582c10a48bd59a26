/// <summary>
/// Ships by level 1..30 (Resources/Tables/ShipTable.csv). shipSpeed is distance units per hour,
/// fishingSpeed catches per minute (one catch every 60 / fishingSpeed seconds); buyGold, buyDiamond
/// and the required material are the price of buying that level; sellBlackPearl is the rebirth
/// reward at that level. key is null past the last ship.
/// </summary>
public static class ShipTable
{
	private static TableData data
	{
		get { return TableData.Get("ShipTable", "idx"); }
	}

	public static bool Load()
	{
		return TableData.Reload("ShipTable", "idx") != null;
	}

	public static string key(int shipLevel)
	{
		return data.Text("key", shipLevel);
	}

	public static int prefabsIdx(int shipLevel)
	{
		return data.Int("prefabsIdx", shipLevel);
	}

	public static string shipName(int shipLevel)
	{
		return data.Text("shipName", shipLevel);
	}

	public static int shipSpeed(int shipLevel)
	{
		return data.Int("shipSpeed", shipLevel);
	}

	public static int fishingSpeed(int shipLevel)
	{
		return data.Int("fishingSpeed", shipLevel);
	}

	public static long buyGold(int shipLevel)
	{
		return data.Long("buyGold", shipLevel);
	}

	public static int buyDiamond(int shipLevel)
	{
		return data.Int("buyDiamond", shipLevel);
	}

	public static int requireMaterialsIdx(int shipLevel)
	{
		return data.Int("requireMaterialsIdx", shipLevel);
	}

	public static int requireMaterialsValue(int shipLevel)
	{
		return data.Int("requireMaterialsValue", shipLevel);
	}

	public static int sellBlackPearl(int shipLevel)
	{
		return data.Int("sellBlackPearl", shipLevel);
	}
}
