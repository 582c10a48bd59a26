// Stand-in for the Google Play plug-in's GooglePurchaseTemplate: one Google Play purchase.
public class GooglePurchaseTemplate
{
	public string SKU;
	public string orderId;
	public string originalJson;
	public string signature;
	public GooglePurchaseState state;
}
