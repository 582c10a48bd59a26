// Stand-in for the iOS StoreKit plug-in's IOSStoreKitResult: shape only, the iOS path is never
// taken here.
public class IOSStoreKitResult
{
	public string Receipt { get; private set; }
	public string TransactionIdentifier { get; private set; }
}
