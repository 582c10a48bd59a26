/// <summary>
/// Game-wide settings: the bottom-menu pages.
/// </summary>
public class GameConfig
{
	public enum UiPage
	{
		Fishsale,
		Materials,
		Sailor,
		Item,
		Captain,
		Ship
	}
}
