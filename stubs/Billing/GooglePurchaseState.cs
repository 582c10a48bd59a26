// Stand-in for the Google Play plug-in's GooglePurchaseState: the state of a Google Play purchase.
public enum GooglePurchaseState
{
	PURCHASED
}
