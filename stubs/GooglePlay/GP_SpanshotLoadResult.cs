// Stand-in for the Google Play plug-in's GP_SpanshotLoadResult (the plug-in's own spelling): the
// answer to a snapshot load or save.
public class GP_SpanshotLoadResult
{
	public GP_SpanshotLoadResult(bool isSuccess, string message, GP_Snapshot snapshot)
	{
		this.isSuccess = isSuccess;
		this.message = message;
		Snapshot = snapshot;
	}

	public bool isSuccess { get; private set; }
	public string message { get; private set; }
	public GP_Snapshot Snapshot { get; private set; }
}
