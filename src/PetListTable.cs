/// <summary>
/// Pets 1..4 (Resources/Tables/PetListTable.csv); petName is a LocalTable key.
/// </summary>
public static class PetListTable
{
	private static TableData data
	{
		get { return TableData.Get("PetListTable", "idx"); }
	}

	public static bool Load()
	{
		return TableData.Reload("PetListTable", "idx") != null;
	}

	public static string petName(int petIdx)
	{
		return data.Text("petName", petIdx);
	}
}
