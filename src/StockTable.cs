/// <summary>
/// Shop stocks 1..26 sold through billing (Resources/Tables/StockTable.csv), found by key: googleID
/// is the store SKU, diaAmount the diamonds granted, price what the player pays (in won). Stocks
/// 1..5 are diamond packs, 6..26 packages (heroes, pets).
/// </summary>
public static class StockTable
{
	/// <summary>
	/// Stock indices in the order StoreRoot lists them; NDIAMONDMAX is the last diamond pack.
	/// </summary>
	public enum Key
	{
		P_DIA_100 = 1,
		P_DIA_500,
		P_DIA_1100,
		P_DIA_2400,
		P_DIA_5600,
		NDIAMONDMAX = P_DIA_5600,
		P_DIA_H_LV,
		P_DIA_P_LV,
		P_DIA_H_SHA,
		P_DIA_H_KYO,
		P_DIA_H_CHAN,
		P_DIA_H_JAK,
		P_DIA_H_DORIM,
		P_DIA_P_MIM,
		P_DIA_P_PAMA,
		P_DIA_P_GONG,
		P_DIA_P_CHU,
		P_DIA_HP_LEVEL,
		P_DIA_H_COVERTCROW,
		P_DIA_H_SHARK,
		P_DIA_H_MERMAID,
		P_DIA_H_SEA_SPIRIT,
		P_DIA_H_GOLEM,
		P_DIA_P_SQUIRREL,
		P_DIA_P_OLDMASTER,
		P_DIA_P_LUCKYFROG,
		P_DIA_P_DEMON,
	}

	private static TableData data
	{
		get { return TableData.Get("StockTable", "key"); }
	}

	public static bool Load()
	{
		return TableData.Reload("StockTable", "key") != null;
	}

	/// <summary>
	/// Null when no stock has this index.
	/// </summary>
	public static string key(int stockIdx)
	{
		return data.TextWhere("key", "idx", stockIdx);
	}

	public static int idx(string key)
	{
		return data.Int("idx", key);
	}

	public static string googleID(string key)
	{
		return data.Text("googleID", key);
	}

	/// <summary>
	/// The key of the stock sold under this SKU, or null.
	/// </summary>
	public static string googleKey(string sku)
	{
		return data.TextWhere("key", "googleID", sku);
	}

	public static int diaAmount(string key)
	{
		return data.Int("diaAmount", key);
	}

	public static int price(string key)
	{
		return data.Int("price", key);
	}
}
