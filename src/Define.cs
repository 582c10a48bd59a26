/// <summary>
/// Ids shared between the game's systems.
/// </summary>
public static class Define
{
	/// <summary>
	/// Captain abilities (CaptainUpgradeTable index).
	/// </summary>
	public static class CaptainType
	{
		public const int BlackPearl = 4;
	}

	/// <summary>
	/// First achievement of a group (AchievementsTable index).
	/// </summary>
	public static class AchievementsType
	{
		public const int REBIRTH = 10;
	}
}
