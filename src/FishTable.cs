using System.Collections;

/// <summary>
/// Fish 1..27 (Resources/Tables/FishTable.csv), found by key. Type 1 sells for gold, type 3 (gold 0)
/// for diamonds; fishname is a LocalTable key.
/// </summary>
public static class FishTable
{
	private static TableData data
	{
		get { return TableData.Get("FishTable", "key"); }
	}

	public static bool Load()
	{
		return TableData.Reload("FishTable", "key") != null;
	}

	/// <summary>
	/// Every fish key in index order.
	/// </summary>
	public static ArrayList keylist()
	{
		return data.Column("key");
	}

	/// <summary>
	/// Null when no fish has this index.
	/// </summary>
	public static string key(int idx)
	{
		return data.TextWhere("key", "idx", idx);
	}

	public static int idx(string key)
	{
		return data.Int("idx", key);
	}

	public static int type(string key)
	{
		return data.Int("type", key);
	}

	public static long gold(string key)
	{
		return data.Long("gold", key);
	}

	public static long diamond(string key)
	{
		return data.Long("diamond", key);
	}

	public static string fishname(string key)
	{
		return data.Text("fishname", key);
	}

	public static string spriteFilename(string key)
	{
		return data.Text("spriteFilename", key);
	}
}
