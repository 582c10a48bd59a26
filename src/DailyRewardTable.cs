/// <summary>
/// Daily rewards for days 1..7 (Resources/Tables/DailyRewardTable.csv): rewardType 1 gold,
/// 2 diamonds, 3 black pearls, and the amount. key is null past day 7.
/// </summary>
public static class DailyRewardTable
{
	private static TableData data
	{
		get { return TableData.Get("DailyRewardTable", "idx"); }
	}

	public static bool Load()
	{
		return TableData.Reload("DailyRewardTable", "idx") != null;
	}

	public static string key(int day)
	{
		return data.Text("key", day);
	}

	public static int rewardType(int day)
	{
		return data.Int("rewardType", day);
	}

	public static int amount(int day)
	{
		return data.Int("amount", day);
	}
}
