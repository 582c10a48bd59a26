// Stand-in for the Google Play plug-in's AndroidInventory: the purchases Google Play reports for
// the player.
using System.Collections.Generic;

public class AndroidInventory
{
	public List<GooglePurchaseTemplate> purchases { get; private set; } = new List<GooglePurchaseTemplate>();
}
