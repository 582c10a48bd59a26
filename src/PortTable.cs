/// <summary>
/// Ports 1..51 (Resources/Tables/PortTable.csv). portName, scenarioTitle and scenarioText are
/// LocalTable keys; legLength is the distance of the leg that ends at the port (0 for port 1),
/// thema the sea's look (1 temperate, 2 snow, 3 tropical) and rain 1 when it rains there.
/// </summary>
public static class PortTable
{
	private static TableData data
	{
		get { return TableData.Get("PortTable", "idx"); }
	}

	public static bool Load()
	{
		return TableData.Reload("PortTable", "idx") != null;
	}

	public static string portName(int portIdx)
	{
		return data.Text("portName", portIdx);
	}

	public static string scenarioTitle(int portIdx)
	{
		return data.Text("scenarioTitle", portIdx);
	}

	public static string scenarioText(int portIdx)
	{
		return data.Text("scenarioText", portIdx);
	}

	public static int legLength(int portIdx)
	{
		return data.Int("legLength", portIdx);
	}

	public static int thema(int portIdx)
	{
		return data.Int("thema", portIdx);
	}

	public static int rain(int portIdx)
	{
		return data.Int("rain", portIdx);
	}
}
