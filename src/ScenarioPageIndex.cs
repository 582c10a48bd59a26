/// <summary>
/// Logbook pages, ten ports each.
/// </summary>
public enum ScenarioPageIndex
{
	AREA01 = 1,
	AREA02 = 2,
	AREA03 = 3,
	AREA04 = 4,
	AREA05 = 5
}
