/// <summary>
/// Achievements 1..18 (Resources/Tables/AchievementsTable.csv): 1-3 fish caught, 4-6 monsters,
/// 7-9 distance, 10-12 rebirths, 13-15 gold fish, 16 dolphin events, 17 roulette plays, 18 ports.
/// desc is a LocalTable key, googleID the Google Play achievement id.
/// </summary>
public static class AchievementsTable
{
	private static TableData data
	{
		get { return TableData.Get("AchievementsTable", "idx"); }
	}

	public static bool Load()
	{
		return TableData.Reload("AchievementsTable", "idx") != null;
	}

	public static long goal(int idx)
	{
		return data.Long("goal", idx);
	}

	public static string googleID(int idx)
	{
		return data.Text("googleID", idx);
	}

	public static string spriteName(int idx)
	{
		return data.Text("spriteName", idx);
	}

	public static string desc(int idx)
	{
		return data.Text("desc", idx);
	}
}
