/// <summary>
/// Menus whose badge GameManager.CheckConfirmIcon recomputes.
/// </summary>
public static class ConfirmIndex
{
	public const int SHIP = 4;
	public const int PORT = 5;
}
