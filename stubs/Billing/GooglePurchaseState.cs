// Stand-in for Stan's Assets' GooglePurchaseState: the state of a Google Play purchase.
public enum GooglePurchaseState
{
	PURCHASED
}
