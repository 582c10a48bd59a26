/// <summary>
/// Sea monsters 1..10 (Resources/Tables/MonsterTable.csv). area is the sea area 1..5 it appears in
/// (ports 1-10 are area 1, 11-20 area 2, ..., 41-51 area 5); hp its health; a jailed monster
/// yields blackPearl black pearls every productionTime seconds and sells for sellGold; name is a
/// LocalTable key.
/// </summary>
public static class MonsterTable
{
	private static TableData data
	{
		get { return TableData.Get("MonsterTable", "idx"); }
	}

	public static bool Load()
	{
		return TableData.Reload("MonsterTable", "idx") != null;
	}

	public static string name(int monsterIdx)
	{
		return data.Text("name", monsterIdx);
	}

	public static int rating(int monsterIdx)
	{
		return data.Int("rating", monsterIdx);
	}

	public static int hp(int monsterIdx)
	{
		return data.Int("hp", monsterIdx);
	}

	public static int area(int monsterIdx)
	{
		return data.Int("area", monsterIdx);
	}

	public static int blackPearl(int monsterIdx)
	{
		return data.Int("blackPearl", monsterIdx);
	}

	public static int productionTime(int monsterIdx)
	{
		return data.Int("productionTime", monsterIdx);
	}

	public static long sellGold(int monsterIdx)
	{
		return data.Long("sellGold", monsterIdx);
	}
}
