// Stand-in for the Google Play plug-in's GP_ConnectionResultCode: the stand-in sign-in always
// succeeds.
public enum GP_ConnectionResultCode
{
	SUCCESS
}
