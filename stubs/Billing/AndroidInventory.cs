// Stand-in for Stan's Assets' AndroidInventory: the purchases Google Play reports for the player.
using System.Collections.Generic;

public class AndroidInventory
{
	public List<GooglePurchaseTemplate> purchases { get; private set; } = new List<GooglePurchaseTemplate>();
}
