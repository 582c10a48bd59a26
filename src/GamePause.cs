using UnityEngine;

/// <summary>
/// Pause screen shown when the game comes back to the foreground.
/// </summary>
public class GamePause : MonoBehaviour
{
	public void Pause()
	{
	}

	public void Play()
	{
	}
}
