/// <summary>
/// State of a ship in the ship list: locked, buyable, owned, in use.
/// </summary>
public enum ShipUseIndex
{
	NO = 0,
	HAVE = 1,
	STANBY = 2,
	USE = 3
}
