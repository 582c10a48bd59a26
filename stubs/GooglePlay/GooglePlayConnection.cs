// Stand-in for the Google Play plug-in's GooglePlayConnection (Google Play sign-in): Connect signs
// a local player in and Disconnect signs it out; the answers come on the next frame, as the
// plug-in's do.
using System;
using UnityEngine;

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
	public static event Action ActionPlayerConnected;
	public static event Action ActionPlayerDisconnected;
	public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;

	private static GPConnectionState _state = GPConnectionState.STATE_DISCONNECTED;

	public static GPConnectionState State
	{
		get { return _state; }
	}

	public void Connect()
	{
		if (_state != GPConnectionState.STATE_DISCONNECTED)
			return;

		Debug.Log("GooglePlayConnection: connecting");
		_state = GPConnectionState.STATE_CONNECTING;
		Engine.NextFrame(() =>
		{
			_state = GPConnectionState.STATE_CONNECTED;
			GooglePlayManager.Instance.SetLocalPlayer(true);
			ActionPlayerConnected?.Invoke();
			ActionConnectionResultReceived?.Invoke(new GooglePlayConnectionResult(GP_ConnectionResultCode.SUCCESS));
		});
	}

	// The sign-in lives with this object: when it is destroyed (Engine.Reset) the player is out.
	private void OnDestroy()
	{
		_state = GPConnectionState.STATE_DISCONNECTED;
	}

	public void Disconnect()
	{
		Debug.Log("GooglePlayConnection: disconnecting");
		Engine.NextFrame(() =>
		{
			_state = GPConnectionState.STATE_DISCONNECTED;
			GooglePlayManager.Instance.SetLocalPlayer(false);
			ActionPlayerDisconnected?.Invoke();
		});
	}
}
