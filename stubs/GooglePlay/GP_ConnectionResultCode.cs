// Stand-in for Stan's Assets' GP_ConnectionResultCode: the stand-in sign-in always succeeds.
public enum GP_ConnectionResultCode
{
	SUCCESS
}
