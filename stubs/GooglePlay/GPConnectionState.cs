// Stand-in for Stan's Assets' GPConnectionState (Google Play sign-in state).
public enum GPConnectionState
{
	STATE_DISCONNECTED,
	STATE_CONNECTING,
	STATE_CONNECTED
}
