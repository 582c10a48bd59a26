/// <summary>
/// Ship items by level (Resources/Tables/ItemUpgradeTable.csv): 1 fishery (fish storage limit),
/// 2 storage (material storage limit), 3 fishnet (number of fish species), 4 bait (fish per catch),
/// each from level 1. The cost columns are the price of reaching that level; key is null past the
/// last level.
/// </summary>
public static class ItemUpgradeTable
{
	private static TableData data
	{
		get { return TableData.Get("ItemUpgradeTable", "idx", "level"); }
	}

	public static bool Load()
	{
		return TableData.Reload("ItemUpgradeTable", "idx", "level") != null;
	}

	public static string key(int itemIdx, int level)
	{
		return data.Text("key", itemIdx, level);
	}

	public static int upgradeValueX(int itemIdx, int level)
	{
		return data.Int("upgradeValueX", itemIdx, level);
	}

	public static long upgradGold(int itemIdx, int level)
	{
		return data.Long("upgradGold", itemIdx, level);
	}

	public static int requireMaterialsIdx(int itemIdx, int level)
	{
		return data.Int("requireMaterialsIdx", itemIdx, level);
	}

	public static int requireMaterialsValue(int itemIdx, int level)
	{
		return data.Int("requireMaterialsValue", itemIdx, level);
	}

	public static int upgradDiamond(int itemIdx, int level)
	{
		return data.Int("upgradDiamond", itemIdx, level);
	}
}
