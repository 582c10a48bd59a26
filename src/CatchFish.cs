using UnityEngine;

/// <summary>
/// Pooled effect of a caught fish or gathered material: shows its sprite. The pooled object's
/// animator calls HitsEffect.EndEvent when the effect ends, which hides it for reuse.
/// </summary>
public class CatchFish : MonoBehaviour
{
	[SerializeField] private UISprite m_fishSprite;

	public void FishSet(string spriteName)
	{
		m_fishSprite.spriteName = spriteName;
	}
}
