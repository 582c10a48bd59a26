// Stand-in for the Google Play plug-in's GPConnectionState (Google Play sign-in state).
public enum GPConnectionState
{
	STATE_DISCONNECTED,
	STATE_CONNECTING,
	STATE_CONNECTED
}
