using UnityEngine;

/// <summary>
/// Screen effect played after a rebirth.
/// </summary>
public class CameraEffect : MonoBehaviour
{
	public void StartEffect()
	{
	}
}
