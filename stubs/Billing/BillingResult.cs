// Stand-in for the Google Play plug-in's BillingResult: the answer of a billing call (response 0 is
// success, as Google Play Billing's BILLING_RESPONSE_RESULT_OK).
public class BillingResult
{
	public BillingResult(int response, string message, GooglePurchaseTemplate purchase = null)
	{
		this.response = response;
		this.message = message;
		this.purchase = purchase;
	}

	public int response { get; private set; }
	public string message { get; private set; }
	public GooglePurchaseTemplate purchase { get; private set; }

	public bool isSuccess
	{
		get { return response == 0; }
	}
}
