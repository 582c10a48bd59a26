using UnityEngine;

/// <summary>
/// Full-screen ad offer popup.
/// </summary>
public class FullPopupAds : MonoBehaviour
{
}
