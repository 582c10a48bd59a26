// Stand-in for Stan's Assets' GooglePurchaseTemplate: one Google Play purchase.
public class GooglePurchaseTemplate
{
	public string SKU;
	public string orderId;
	public string originalJson;
	public string signature;
	public GooglePurchaseState state;
}
