// Stand-in for the Google Play plug-in's GooglePlayConnectionResult: the outcome of a Google Play
// sign-in.
public class GooglePlayConnectionResult
{
	public GooglePlayConnectionResult(GP_ConnectionResultCode code)
	{
		this.code = code;
	}

	public GP_ConnectionResultCode code { get; private set; }

	public bool IsSuccess
	{
		get { return code == GP_ConnectionResultCode.SUCCESS; }
	}
}
